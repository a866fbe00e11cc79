/*
 * Signals a full driver buffer; the wrapper throws it, rather than waiting and retrying, only for
 * calls flagged NoWaitBuffer.
 */
using System;

namespace FrPrinter
{
	/// <summary> 
	/// Ошибка: переполнен буфер.
	/// </summary>
	class BufferOverflowException : PrinterException
	{
		public BufferOverflowException()
		{
		}

		public BufferOverflowException(string message) : base(message)
		{
		}

		public BufferOverflowException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
