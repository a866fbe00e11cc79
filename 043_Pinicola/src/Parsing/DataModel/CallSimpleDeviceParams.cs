/*
 * Holds the strings that describe a call to a simple device: its name, its parameters and the
 * success and failure events. Clear resets all four to empty, so an instance that is reused keeps
 * nothing from an earlier call.
 */
using System;

namespace Pinicola.Parsing.DataModel
{
    /// <summary>
    /// Параметры вызова простого устройства
    /// </summary>
    class CallSimpleDeviceParams
    {
        #region Constructor

        public CallSimpleDeviceParams()
        {
            // Calling Clear here means a new instance starts with empty strings in every field
            // rather than null.
            Clear();
        }

        public void Clear()
        {
            name = String.Empty;
            parameters = string.Empty;
            successEvent = string.Empty;
            failureEvent = string.Empty;
        }

        #endregion

        #region Private Members

        private string name;

        private string parameters;

        private string successEvent;

        private string failureEvent;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public string SuccessEvent
        {
            get { return successEvent; }
            set { successEvent = value; }
        }

        public string FailureEvent
        {
            get { return failureEvent; }
            set { failureEvent = value; }
        }
        #endregion
    }
}
