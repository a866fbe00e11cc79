/*
 * Exception type derived from ApplicationException, whose three constructors forward no message, a
 * message, or a message and inner exception straight to the base class.
 */
using System;

namespace GaldaVia
{
    public class SimpleDeviceInitializationException : ApplicationException
    {
        public SimpleDeviceInitializationException() : base() { }
        public SimpleDeviceInitializationException(String message) : base(message){ }
        public SimpleDeviceInitializationException(String message, Exception innerException) : base(message, innerException){ }
    }
}
