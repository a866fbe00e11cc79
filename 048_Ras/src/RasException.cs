using System;
using System.Text;

namespace Ras
{
    /// <summary>
    /// Ошибка функции RAS: код возврата и его описание.
    /// </summary>
    public class RasException : Exception
    {
        private readonly uint errorCode;

        public RasException(uint errorCode) : base(Code2RasErrorMessage(errorCode))
        {
            this.errorCode = errorCode;
        }

        public uint ErrorCode
        {
            get { return errorCode; }
        }

        /// <summary>
        /// Текст ошибки RAS по её коду (RasGetErrorString); если RAS его не знает - сам код.
        /// </summary>
        public static string Code2RasErrorMessage(uint errorCode)
        {
            StringBuilder message = new StringBuilder(512);
            if (RasAPI.RasGetErrorString(errorCode, message, message.Capacity) != 0)
            {
                return "Ошибка RAS " + errorCode;
            }
            return message.ToString();
        }
    }
}
