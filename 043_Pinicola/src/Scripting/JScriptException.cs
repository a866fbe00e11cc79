using System;

namespace Pinicola.Scripting
{
    /// <summary>
    /// Класс исключений системы javascript компилятора.
    /// </summary>
    public class JScriptException : ApplicationException
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public JScriptException()
            : base()
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public JScriptException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public JScriptException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
