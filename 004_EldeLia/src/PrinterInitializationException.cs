/*
 * A distinct ApplicationException subtype whose three constructors forward any message and inner
 * exception unchanged to the base.
 */
using System;

namespace EldeLia
{
    public class PrinterInitializationException : ApplicationException
    {
        public PrinterInitializationException() : base() { }
        public PrinterInitializationException(string message) : base(message) { }
        /// <summary>
        /// Keeps the wrapped exception as InnerException.
        /// </summary>
        public PrinterInitializationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
