using System;
using System.Runtime.InteropServices;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Типы ответа сервера. 
	/// </summary>
	[ComVisible( false )]
	[Flags]
	public enum ResponseType : uint
	{
		/// <summary>
		/// Неопределенный тип ответа сервера.
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// Перезагрузка терминального устройства.
		/// </summary>
		Reboot = 0x00000001
	}
}
