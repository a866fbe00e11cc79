/*
 * ApplicationException subclass with the usual empty, message and message-plus-inner-exception
 * constructors, each passing its arguments to the base.
 */
using System;

namespace Quavovel
{
    public class DeploymentException : ApplicationException
    {
        public DeploymentException()
        {
        }

        public DeploymentException(string message) : base(message)
        {
        }

        public DeploymentException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
