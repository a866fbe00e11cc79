using System;

namespace AlriNix
{
	/// <summary>
	/// Исключение, сигнализирующее об ошибке в инициализации купюроприемника.
	/// </summary>
	public class BillAcceptorInitializationException : ApplicationException
	{
		/// <summary>
		/// Standard exception constructor set; the inner-exception overload preserves the
		/// underlying device failure.
		/// </summary>
		public BillAcceptorInitializationException() {}
		public BillAcceptorInitializationException(string message) : base(message) {}
		public BillAcceptorInitializationException(string message, Exception innerException) : base(message,  innerException) {}
	}
}
