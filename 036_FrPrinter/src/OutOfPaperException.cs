/*
 * Signals missing paper: thrown for that driver result under any operation flags, or when the
 * printer submode is 1 or 2.
 */
using System;

namespace FrPrinter
{
	/// <summary> 
	/// Ошибка: закончилась бумага.
	/// </summary>
	class OutOfPaperException : PrinterException
	{
		public OutOfPaperException()
		{
		}

		public OutOfPaperException(string message) : base(message)
		{
		}

		public OutOfPaperException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
