using System;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Ответ сервера не удалось разобрать или он не подходит к запросу: такой пакет повторять бесполезно.
	/// </summary>
	public class BadPacketException : ApplicationException
	{
		public BadPacketException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
