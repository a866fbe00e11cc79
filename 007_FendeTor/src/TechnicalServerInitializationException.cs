namespace FendeTor
{
    using System;
    
    /// <summary>
    /// Thrown on an exception during the Technical Server initialization 
    /// </summary>
    public class TechnicalServerInitializationException : ApplicationException
    {
        public TechnicalServerInitializationException()
        {
        }

        public TechnicalServerInitializationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure reachable through InnerException, so callers see what
        /// stopped setup and not only this wrapper.
        /// </summary>
        public TechnicalServerInitializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
