/*
 * Defines how a host drives a technical server: Initialize takes an XML configuration node and a
 * network indicator, InitializeParameters sets the printer, cash box and enabled state in one
 * call, and the other methods report single device and money events as they occur. Requests come
 * back only through three parameterless events.
 */
namespace FendeTor
{
    using System.Xml;
    using NordeZa;

    public interface ITechnicalServer
    {
        /// <summary>
        /// Initializes the technical server.
        /// </summary>
        /// <param name="node">XML node containing configuration data</param>
        void Initialize(XmlNode node, INetworkIndicator networkIndicator);

        /// <summary>
        /// Initializes the components status.
        /// </summary>
        void InitializeParameters(
            bool isLowPaper,
            bool isNoPaper,
            bool isPrinterError,
            bool isCashBoxOpened,
            bool isCashBoxError,
            bool isCashBoxFull,
            byte cashBoxFullness,
            uint cashBoxSum,
            uint cashBoxBillCount,
            bool isEnabled);

        /// <summary>
        /// Device status update.
        /// </summary>
        void LowPaper();
        void NoPaper();
        void PrinterError();

        void CashBoxOpened();
        void CashBoxClosed();
        void CashBoxError();
        void CashBoxFull();

        /// <summary>
        /// Reports the cash box fill level, sum and bill count together, the same three values
        /// InitializeParameters takes for the cash box.
        /// </summary>
        void CashBoxState(byte percentFilling, uint sum, uint billCount);

        void DoorOpen();
        void SafeOpen();

        void Payment(uint sum);

        void Collection(int sum, int billCount);

        void Tilt();

        void Enabled();
        void Disabled();

        /// <summary>
        /// These events are raised toward the host with no arguments, so a handler can tell the
        /// requests apart only by which event fired.
        /// </summary>
        event VoidHandler PauseRequest;
        event VoidHandler ResumeRequest;
        event VoidHandler RebootRequest;
    }

    public delegate void VoidHandler();
}
