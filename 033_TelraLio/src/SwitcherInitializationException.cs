/*
 * An ApplicationException subclass; its constructors pass any given message and inner exception
 * straight to the base class.
 */
using System;

namespace TelraLio
{
    public class SwitcherInitializationException : System.ApplicationException
    {

        /// <summary>
        /// No message is passed, so the base class supplies its default text.
        /// </summary>
        public SwitcherInitializationException()
        {
       

        }

        public SwitcherInitializationException(string message)
            : base(message) { }

        public SwitcherInitializationException(string message, System.Exception innerException)
            : base(message, innerException) { }
 
    }
}
