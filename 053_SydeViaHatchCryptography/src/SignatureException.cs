/*
 * Defines an exception type that only passes its message, and optionally an inner cause, to
 * Exception.
 */
namespace SydeVia.Hatch.Cryptography
{
    using System;
    
    public class SignatureException : Exception
    {
        public SignatureException(String message) :
            base(message)
        {
        }

        /// <summary>
        /// The cause becomes InnerException, so the original error and its stack trace stay
        /// reachable.
        /// </summary>
        public SignatureException(String message, Exception ex) :
            base(message, ex)
        {
        }
    }
}
