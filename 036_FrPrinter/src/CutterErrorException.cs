/*
 * Signals a failed cut; Firmware.Cut catches it, retries cutting up to CutAttemptCount minus one
 * times, then rethrows it.
 */
using System;

namespace FrPrinter
{
	/// <summary> 
	/// Ошибка: не удалось отрезать чек.
	/// </summary>
	class CutterErrorException : PrinterException
	{
		public CutterErrorException()
		{
		}

		public CutterErrorException(string message) : base(message)
		{
		}

		public CutterErrorException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
