using System;
using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume10
{
	/// <summary>
	/// Состояние терминала. 
	/// </summary>
	[ComVisible( false )]
	[Flags]
	public enum TerminalInformationMessageState : ushort
	{
		/// <summary>
		/// Неопределенное состоние сервера.
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// Ошибка купюро-приемника.
		/// </summary>
		BillAccepterError = 0x0001,
		
		/// <summary>
		/// Ошибка принтера (кончилась бумага).
		/// </summary>
		PrinterPaperEnded = 0x0002,

		/// <summary>
		/// Предупреждение принтера (скоро кончиться бумага).
		/// </summary>
		PrinterPaperLow = 0x0004,
		
		/// <summary>
		/// Заполнение стекера (стекер полностью заполнен купюрами). 
		/// </summary>
		StackFull = 0x0008,
		
		/// <summary>
		/// Ошибка принтера.
		/// </summary>
		PrinterError = 0x0010,
		
		/// <summary>
		/// Состояние терминала (заблокирован/разблокирован).
		/// </summary>
		TerminalEnabled = 0x0020,
		
		/// <summary>
		/// Открыт купюро-приемник.
		/// </summary>
		BillAccepterOpened = 0x0040
	}
}
