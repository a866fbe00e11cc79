using System;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Исчерпан счетчик попыток отправки пакета.
	/// </summary>
	public class AttemptException : ApplicationException
	{
		public AttemptException(string message)
			: base(message)
		{
		}
	}
}
