using QuavovelDeviceInterface;

namespace EldeLia
{
    public delegate void VoidHandler();
    public delegate void ErrorHandler(string description);

    /// <summary>
    /// A printer of checks and reports.
    /// </summary>
    public interface IPrinter : IDevice
    {
        event VoidHandler Printed;
        event ErrorHandler NotSupported;
        event VoidHandler NoPaper;
        event VoidHandler LowPaper;
        event ErrorHandler UnavoidableError;

        void Print(ICheck check);
        void PrintReport();
        /// <summary>
        /// Opens a check on the printer; false when it cannot be opened.
        /// </summary>
        bool OpenCheck();
        void CloseCheck();
        /// <summary>
        /// A new empty check of the kind this printer prints.
        /// </summary>
        ICheck CreateCheck();
    }
}
