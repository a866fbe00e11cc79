/*
 * Holds the event data for one dial progress report: a handler delegate, and an argument class
 * whose connection state and error code are fixed at construction.
 */
using System;

namespace Ras
{
    public delegate void RasDialNotify1EventHandler(object sender, RasDialNotify1EventArgs e);

    /// <summary>
    /// Состояние дозвона, о котором сообщил RAS; Message - его описание, которое обработчик может заменить.
    /// </summary>
    public class RasDialNotify1EventArgs : EventArgs
    {
        private readonly RASCONNSTATE connectionState;
        private readonly uint error;

        public RasDialNotify1EventArgs(IntPtr handle, uint unMsg, RASCONNSTATE connectionState, uint error, uint extendedError, string message)
        {
            this.connectionState = connectionState;
            this.error = error;
            Message = message;
        }

        public RASCONNSTATE ConnectionState
        {
            get { return connectionState; }
        }

        public uint Error
        {
            get { return error; }
        }

        /// <summary>
        /// Starts as the message passed to the constructor; a handler may set it, and anyone
        /// reading it afterwards sees the new text.
        /// </summary>
        public string Message { get; set; }
    }
}
