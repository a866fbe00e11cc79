using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс PrinterErrorInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class PrinterErrorInformationItem : InformationItem
	{
		[OrderId( 0 )]
		private int errorCode = 0;
		
		/// <summary>
		/// Конструктор класса PrinterErrorInformationItem.
		/// </summary>
		public PrinterErrorInformationItem()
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
				return InformationType.PrinterError;
			}
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			return "Ошибка принтера, код ошибки '" + this.errorCode + "'.";
		}
	}
}
