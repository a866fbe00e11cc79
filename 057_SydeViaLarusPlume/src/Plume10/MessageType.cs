using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume10
{
	/// <summary>
	/// Типы сообщения сервера. 
	/// </summary>
	[ComVisible( false )]
	public enum MessageType : byte
	{
		/// <summary>
		/// Неопределенный тип сообщения.
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// Информационное сообщение.
		/// </summary>
		Information = 1,
		
		/// <summary>
		/// Сообщение безопасности.
		/// </summary>
		Security = 2
	}
}
