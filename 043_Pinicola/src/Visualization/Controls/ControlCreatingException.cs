/*
 * Exception type offering the usual constructors: empty, with a message, or with a message and an
 * inner exception.
 */
using System;

namespace Pinicola.Visualization.Controls {
	public class ControlCreatingException : Exception {
		public ControlCreatingException() {}
		public ControlCreatingException(string message) : base(message) {}
		public ControlCreatingException(string message, Exception innerException) : base(message, innerException) {}
	}
}
