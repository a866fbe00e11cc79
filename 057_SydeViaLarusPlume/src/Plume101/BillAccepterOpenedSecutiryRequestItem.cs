using System;
using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс BillAccepterOpenedSecutiryRequestItem.
	/// </summary>
	[ComVisible( false )]
	public class BillAccepterOpenedSecutiryRequestItem : SecutiryRequestItem
	{
		/// <summary>
		/// Конструктор класса BillAccepterOpenedSecutiryRequestItem.
		/// </summary>
		public BillAccepterOpenedSecutiryRequestItem() : base( RequestType.BillAccepterOpenedSecutiry )
		{}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			return "Открыт купюро-приемник, время открытия купюро-приемника '" + this.DateTime.ToString( "F" ) + "'.";
		}
	}
}
