using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс PrinterPaperEndedInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class PrinterPaperEndedInformationItem : InformationItem
	{		
		/// <summary>
		/// Конструктор класса PrinterPaperEndedInformationItem.
		/// </summary>
		public PrinterPaperEndedInformationItem()
		{}

		/// <summary>
		/// Получает тип информационного сообщения.
		/// </summary>
		public override InformationType InformationType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return InformationType.PrinterPaperEnded;
			}
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			return "Ошибка принтера (кончилась бумага).";
		}
	}
}
