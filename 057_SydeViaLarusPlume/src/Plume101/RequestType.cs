using System;
using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Типы защищеных запросов сервера. 
	/// </summary>
	[ComVisible( false )]
	[Flags]
	public enum RequestType : uint
	{
		/// <summary>
		/// Неопределенный тип запроса сервера.
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// Инкассация. 
		/// </summary>
		CashCollectionSecutiry = 0x00000001,

		/// <summary>
		/// Вскрытие терминала. 
		/// </summary>
		TerminalOpeningSecutiry = 0x00000002,

		/// <summary>
		/// Вскрытие сейфа. 
		/// </summary>
		SafeOpeningSecutiry = 0x00000004,

		/// <summary>
		/// Наклон терминала. 
		/// </summary>
		TerminalInclinationSecutiry = 0x00000008,

		/// <summary>
		/// Открыт купюро-приемник.
		/// </summary>
		BillAccepterOpenedSecutiry = 0x00000010,

		/// <summary>
		/// Информационный.
		/// </summary>
		Information = 0x00000020,
	}
}
