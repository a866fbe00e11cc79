/*
 * Public Exception subclass with the usual parameterless, message, and
 * message-plus-inner-exception constructors, each passing its arguments straight to
 * System.Exception without adding any state.
 */
using System;

namespace Pinicola
{
    /// <summary>
    /// Summary description for PinicolaConfigurationException.
    /// </summary>
    public class PinicolaConfigurationException : Exception
    {
        public PinicolaConfigurationException()
        {
        }

        public PinicolaConfigurationException(string message) : base(message)
        {
        }

        public PinicolaConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
