using System;
using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс SafeOpeningSecutiryRequestItem.
	/// </summary>
	[ComVisible( false )]
	public class SafeOpeningSecutiryRequestItem : SecutiryRequestItem
	{
		/// <summary>
		/// Конструктор класса SafeOpeningSecutiryRequestItem.
		/// </summary>
		public SafeOpeningSecutiryRequestItem() : base( RequestType.SafeOpeningSecutiry )
		{}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			// DateTime comes from the SecutiryRequestItem base. The "F" pattern depends on the
			// current culture.
			return "Вскрытие сейфа, время вскрытие сейфа '" + this.DateTime.ToString( "F" ) + "'.";
		}
	}
}
