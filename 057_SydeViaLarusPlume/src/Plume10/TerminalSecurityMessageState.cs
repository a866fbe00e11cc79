using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume10
{
	/// <summary>
	/// Состояние терминала. 
	/// </summary>
	[ComVisible( false )]
	public enum TerminalSecurityMessageState : byte
	{
		/// <summary>
		/// Неопределенный тип сервера.
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// Инкассация. 
		/// </summary>
		CashCollection = 1,

		/// <summary>
		/// Вскрытие терминала. 
		/// </summary>
		TerminalOpening = 2,

		/// <summary>
		/// Вскрытие сейфа. 
		/// </summary>
		SafeOpening = 3,

		/// <summary>
		/// Наклон терминала. 
		/// </summary>
		TerminalInclination = 4,

		/// <summary>
		/// Открыт купюро-приемник.
		/// </summary>
		BillAccepterOpened = 5,
	}
}
