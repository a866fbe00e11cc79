using System;

namespace Quavovel
{
	/// <summary>
	/// Thrown when a configuration node does not have the expected format.
	/// </summary>
	internal class IncorrectFormatException : ApplicationException
	{
		public IncorrectFormatException() : base()
		{
		}

		public IncorrectFormatException(string message) : base(message)
		{
		}

		public IncorrectFormatException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
