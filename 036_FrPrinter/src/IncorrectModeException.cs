using System;

namespace FrPrinter
{
	/// <summary>
	/// Ошибка: команда не поддерживается в данном режиме.
	/// </summary>
	internal class IncorrectModeException : PrinterException
	{
		/// <summary>
		/// Raised only for critical commands. OpenCheck retries after it, and PrintSale absorbs it.
		/// </summary>
		public IncorrectModeException()
		{
		}

		public IncorrectModeException(string message) : base(message)
		{
		}

		public IncorrectModeException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
