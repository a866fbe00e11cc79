using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс BillAccepterErrorInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class BillAccepterErrorInformationItem : InformationItem
	{
		/// <summary>
		/// This code is the only field of the item, at OrderId 0. By the property remarks, 0 means
		/// no error, yet any int value is stored and sent unchanged.
		/// </summary>
		[OrderId( 0 )]
		private int errorCode = 0;
		
		/// <summary>
		/// Конструктор класса BillAccepterErrorInformationItem.
		/// </summary>
		public BillAccepterErrorInformationItem()
		{}
		
		/// <summary>
		/// Получает/устанавливает код ошибки.
		/// <remarks>
		/// Код ошибки отличен от 0. Если код ошибки равен 0, то ошибки нет.
		/// </remarks>
		/// </summary>
		public int ErrorCode
		{
			get
			{
				return this.errorCode;
			}
			set
			{
				this.errorCode = value;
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
				// This fixed flag identifies the item, so a subclass or copy must not reuse
				// another InformationType value.
				return InformationType.BillAccepterError;
			}
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			// The code is printed as a plain decimal integer.
			return "Ошибка купюро-приемника, код ошибки '" + this.errorCode + "'.";
		}
	}
}
