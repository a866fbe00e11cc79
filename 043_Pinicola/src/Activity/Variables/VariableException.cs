using System;

namespace Pinicola.Activity.Variables
{
	/// <summary>
	/// Ошибка преобразования значения переменной.
	/// </summary>
	public class VariableException : Exception
	{
		public VariableException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
