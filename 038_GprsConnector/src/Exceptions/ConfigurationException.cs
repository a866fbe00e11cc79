using System;

namespace GprsConnector.Exceptions
{
	/// <summary>
	/// Ошибка конфигурации коннектора: нет параметра или его значение неверно.
	/// </summary>
	public class ConfigurationException : GprsException
	{
		public ConfigurationException(string message) : base(message) {}
		public ConfigurationException(string message, Exception innerException) : base(message, innerException) {}
	}
}
