/*
 * Holds the string and character constants shared by the settings reader, the check loader and the
 * date parameters added to checks.
 */
namespace Quavovel
{
    internal class Constants
    {
        public const string terminalParametersTagName = "TerminalParameters";
        public const string settingsTagName = "Settings";

        public const string quavovelTagName = "Quavovel";

        public const string frontEndExecutableTagName = "FrontEndExecutable";

        public const string adaptersTagName = "Adapters";
        public const string convertorsTagName = "Convertors";
        public const string requestConvertorTagName = "RequestConvertor";
        public const string billAcceptorTagName = "BillAcceptor";
        public const string printerTagName = "Printer";
        public const string switcherTagName = "Switcher";
        public const string paymentServerTagName = "PaymentServer";
        public const string technicalServerTagName = "TechnicalServer";
        public const string connectorTagName = "Connector";
        public const string frontEndTagName = "FrontEnd";
        public const string cardAcceptorTagName = "CardAcceptor";

        public const string assemblyAttributeName = "assembly";

        /// <summary>
        /// Token keys that CheckManager adds to every check's parameters, so templates can use
        /// ${CurrentDate} and ${CurrentTime}.
        /// </summary>
        public const string tokenCurrentDate = "CurrentDate";
        public const string tokenCurrentTime = "CurrentTime";

        public const string checksTagName = "Checks";
        /// <summary>
        /// Has the same value as CheckDescriptor's root element name, so every node CheckManager
        /// selects with it passes the descriptor's name check.
        /// </summary>
        public const string checkTagName = "Check";

        public const string cashBoxCapacityTagName = "CashBoxCapacity";

        public const string simpleDevicesTagName = "SimpleDevices";
        public const string simpleDeviceTagName = "SimpleDevice";

        public const string messageMappingTagName = "MessageMapping";

        /// <summary>
        /// Must stay equal to CheckDescriptor's item delimiter, because CheckManager uses it to
        /// build strings that the descriptor then splits.
        /// </summary>
        public const char separator = ';';

        /// <summary>
        /// The private constructor keeps this constants-only class from being instantiated.
        /// </summary>
        private Constants()
        {
        }
    }
}
