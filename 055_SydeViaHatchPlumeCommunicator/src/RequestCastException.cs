using System;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Запрос не выполнен: нет сети, сбой связи, испорченный ответ или ошибка, сообщенная сервером.
	/// </summary>
	public class RequestCastException : ApplicationException
	{
		public RequestCastException(string message)
			: base(message)
		{
		}

		public RequestCastException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
