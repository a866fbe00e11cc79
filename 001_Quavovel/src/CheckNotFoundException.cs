/*
 * Exception for a check type that cannot be found; its message is the fixed prefix, the check type
 * and a period, optionally wrapping an inner exception.
 */
using System;

namespace Quavovel
{
	internal class CheckNotFoundException : ApplicationException
	{
		private const string message = "Не найден чек ";

		public CheckNotFoundException() : base()
		{
		}

		public CheckNotFoundException(string checkType) : base(message + checkType + ".")
		{
		}

		public CheckNotFoundException(string checkType, Exception innerException) : base(message + checkType + ".", innerException)
		{
		}
	}
}
