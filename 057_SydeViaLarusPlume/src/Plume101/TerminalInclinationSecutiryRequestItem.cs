using System;
using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс TerminalInclinationSecutiryRequestItem.
	/// </summary>
	[ComVisible( false )]
	public class TerminalInclinationSecutiryRequestItem : SecutiryRequestItem
	{
		/// <summary>
		/// Конструктор класса TerminalInclinationSecutiryRequestItem.
		/// </summary>
		public TerminalInclinationSecutiryRequestItem() : base( RequestType.TerminalInclinationSecutiry )
		{}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			return "Наклон терминала, время наклон терминала '" + this.DateTime.ToString( "F" ) + "'.";
		}
	}
}
