using System;

namespace FrPrinter
{
	/// <summary>
	/// Исключительная ситуация при работе с прошивкой.
	/// </summary>
	class FirmwareException : ApplicationException
	{
		/// <summary>
		/// Thrown by firmware constructors when the version does not fit; FirmwareFactory then
		/// tries the next firmware.
		/// </summary>
		public FirmwareException()
		{
		}

		public FirmwareException(string message)
			: base(message)
		{
		}

		public FirmwareException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
