/*
 * Exception type derived from ApplicationException, offering the three usual constructors: empty,
 * message only, and message with a causing exception.
 */
using System;

namespace NordeZa
{
    public class ConnectorInitializationException : ApplicationException
    {
        public ConnectorInitializationException()
        {
        }

        public ConnectorInitializationException(string message)
            : base(message) { }

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public ConnectorInitializationException(string message, Exception innerException)
            : base(message, innerException)
        { 
        }
    }
}
