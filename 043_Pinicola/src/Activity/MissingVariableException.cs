/*
 * Exception type with the three usual constructors: no arguments, a message, or a message plus an
 * inner exception.
 */
using System;

namespace Pinicola.Activity {
	public class MissingVariableException : Exception {
		public MissingVariableException() {}

		public MissingVariableException(string message) : base(message) {}

		public MissingVariableException(string message, Exception innerException) : base(message, innerException) {}
	}
}
