/*
 * Raised for critical calls when the shift exceeds 24 hours; OpenCheck catches it, saves a
 * Z-report to the buffer, then reopens.
 */
using System;

namespace FrPrinter
{
	/// <summary> 
	/// Ошибка: смена превысила 24 часа.
	/// </summary>
	internal class SessionExpiredException : PrinterException
	{
		public SessionExpiredException()
		{
		}

		public SessionExpiredException(string message) : base(message)
		{
		}

		public SessionExpiredException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
