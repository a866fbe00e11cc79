/*
 * Defines a serializable exception type for GPRS connector errors, built only on the
 * ApplicationException base constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace GprsConnector.Exceptions
{
    /// <summary>
    /// Represents the errors that occur during GPRS connector.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class GprsException : ApplicationException
    {
        public GprsException() : base() {}
        public GprsException(string message) : base(message) {}
        /// <summary>
        /// Keeps the causing exception as InnerException, so the original failure stays visible
        /// when it is rethrown as a GprsException.
        /// </summary>
        public GprsException(string message, Exception innerException) : base(message, innerException) {}

        #region Serialization

        /// <summary>
        /// Rebuilds the message and inner exception from serialized data during deserialization.
        /// </summary>
        protected GprsException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        #endregion
    }
}
