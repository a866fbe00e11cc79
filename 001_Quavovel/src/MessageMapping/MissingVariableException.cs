/*
 * Exception for a missing Message Mapping environment variable; the message puts the name between
 * the prefix and a closing quote and period.
 */
using System;

namespace Quavovel.MessageMapping
{
	public class MissingVariableException : ApplicationException
	{
		private const string prefix = "Невозможно найти переменную окружения Message Mapping '";
		private const string postfix = "'.";

		public MissingVariableException() : base()
		{
		}

		public MissingVariableException(string name) : base(prefix + name + postfix)
		{
		}

		public MissingVariableException(string name, Exception innerException) : base(prefix + name + postfix, innerException)
		{
		}
	}
}
