/*
 * Exception for invalid print settings, with the three usual constructors: none, a message, or a
 * message and an inner exception.
 */
using System;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Некорректные настройки печати.
    /// </summary>
    [ComVisible(false)]
    public class SettingsException : ApplicationException
    {
        public SettingsException() : base() { }
        public SettingsException(string message) : base(message) { }
        public SettingsException(string message, Exception innerException) : base(message, innerException) { }
    }
}
