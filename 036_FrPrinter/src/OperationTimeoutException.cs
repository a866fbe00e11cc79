using System;

namespace FrPrinter
{
	/// <summary> 
	/// Ошибка: истекло допустимое время ожидания принтера.
	/// </summary>
	class OperationTimeoutException : PrinterException
	{
		/// <summary>
		/// Thrown when InvokeMethod's retries run past 5000 ms. By then the command may have been
		/// sent several times.
		/// </summary>
		public OperationTimeoutException()
		{
		}

		public OperationTimeoutException(string message) : base(message)
		{
		}

		public OperationTimeoutException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
