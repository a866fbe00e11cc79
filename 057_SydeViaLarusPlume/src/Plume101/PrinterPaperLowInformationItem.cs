using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс PrinterPaperLowInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class PrinterPaperLowInformationItem : InformationItem
	{		
		/// <summary>
		/// Конструктор класса PrinterPaperLowInformationItem.
		/// </summary>
		public PrinterPaperLowInformationItem()
		{}

		/// <summary>
		/// Получает тип информационного сообщения.
		/// </summary>
		public override InformationType InformationType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return InformationType.PrinterPaperLow;
			}
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			return "Предупреждение принтера (скоро кончиться бумага).";
		}
	}
}
