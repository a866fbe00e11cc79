using System;

namespace FrPrinter
{
	/// <summary>
	/// Исключительная ситуация при работе с принтером.
	/// </summary>
	class PrinterException : ApplicationException
	{
		/// <summary>
		/// Base class for all printer errors; COM failures from the driver are wrapped in it.
		/// </summary>
		public PrinterException()
		{
		}

		public PrinterException(string message)
			: base(message)
		{
		}

		public PrinterException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
