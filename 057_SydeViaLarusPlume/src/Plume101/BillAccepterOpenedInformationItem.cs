using System;
using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс BillAccepterOpenedInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class BillAccepterOpenedInformationItem : InformationItem
	{
		/// <summary>
		/// OrderId 0 places this timestamp first in the item's wire layout. Until it is set, it
		/// stays DateTime.MinValue.
		/// </summary>
		[OrderId( 0 )]
		private DateTime dateTime = DateTime.MinValue;
		
		/// <summary>
		/// Конструктор класса BillAccepterOpenedInformationItem.
		/// </summary>
		public BillAccepterOpenedInformationItem()
		{}
		
		/// <summary>
		/// Получает/устанавливает время открытия купюро-приемника.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				return this.dateTime;
			}
			set
			{
				this.dateTime = value;
			}
		}
		
		/// <summary>
		/// Получает тип информационного сообщения.
		/// </summary>
		public override InformationType InformationType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value must stay equal to the InformationType.BillAccepterOpened flag,
				// because the item type is identified by it rather than by the class.
				return InformationType.BillAccepterOpened;
			}
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			// The "F" full date/time pattern follows the current culture, so this text is for
			// display only and cannot be parsed back reliably.
			return "Открыт купюро-приемник, время открытия купюро-приемника '" + this.dateTime.ToString( "F" ) + "'.";
		}
	}
}
