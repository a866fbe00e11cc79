/*
 * Holds a RAS error code and its text for an event handler; both are fixed at construction and can
 * only be read.
 */
using System;

namespace Ras
{
    public class RasErrorEventArgs : EventArgs
    {
        private readonly uint errorCode;
        private readonly string errorMessage;

        public RasErrorEventArgs(uint errorCode, string errorMessage)
        {
            this.errorCode = errorCode;
            this.errorMessage = errorMessage;
        }

        public uint ErrorCode
        {
            get { return errorCode; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }
    }
}
