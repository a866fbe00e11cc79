using System;
using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Типы информационных сообщений сервера. 
	/// </summary>
	[ComVisible( false )]
	[Flags]
	public enum InformationType : uint
	{
		/// <summary>
		/// Неопределенный тип сообщения.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Ошибка купюро-приемника (BillAccepter). 
		/// </summary>
		BillAccepterError = 0x00000001,
			
		/// <summary>
		/// Ошибка принтера (кончилась бумага).
		/// </summary>
		PrinterPaperEnded = 0x00000002,
		
		/// <summary>
		/// Предупреждение принтера (скоро кончиться бумага).
		/// </summary>
		PrinterPaperLow = 0x00000004,
		
		/// <summary>
		/// Заполнение стекера (стекер полностью заполнен купюрами). 
		/// </summary>
		StackFull = 0x00000008,
		
		/// <summary>
		/// Ошибка принтера.
		/// </summary>
		PrinterError = 0x00000010,
		
		/// <summary>
		/// Состояние терминала (заблокирован/разблокирован).
		/// </summary>
		TerminalEnabled = 0x00000020,
		
		/// <summary>
		/// Открыт купюро-приемник.
		/// </summary>
		BillAccepterOpened = 0x00000040,

		/// <summary>
		/// Перезагрузка терминального устройства подверждена.
		/// </summary>
		RebootCompleted = 0x00000080,

		/// <summary>
		/// Статистика по платежам.
		/// </summary>
		PaymentsResume = 0x00000100
	}
}
