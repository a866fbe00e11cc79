// Test doubles, not part of the terminal: a printer and a bill acceptor that the tests name in the
// config's slots (assembly="Service.Tests"), loaded by the service like any adapter. They write the
// calls they get, and the lines of the checks they print, to TestPrinter.output and
// TestBillAcceptor.output in KIOSK_DEVICES; the tests raise the bill acceptor's device events inside
// the service's AppDomain (ServiceHarness.Run).
using System.Text;
using System.Xml;
using AlriNix;
using DeviceFiles;
using EldeLia;
using QuavovelDeviceInterface;

namespace Service.Tests
{
    /// <summary>
    /// A printer; its node's attributes: fail="true" fails its initialization, openCheck="false"
    /// refuses to open checks.
    /// </summary>
    public class TestPrinter : IPrinter
    {
        private bool canOpenCheck = true;

        public event EldeLia.VoidHandler Printed;
        public event EldeLia.ErrorHandler NotSupported;
        public event EldeLia.VoidHandler NoPaper;
        public event EldeLia.VoidHandler LowPaper;
        public event EldeLia.ErrorHandler UnavoidableError;
        public event QuavovelDeviceNotificationHandler OnResetRequest;
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;

        public DeviceType Type { get; set; }

        public void Initialize(XmlNode node)
        {
            if (node.Attributes["fail"] != null)
            {
                throw new PrinterInitializationException("no printer");
            }
            canOpenCheck = node.Attributes["openCheck"] == null;
        }

        public void PowerUp()
        {
        }

        public void Print(ICheck check)
        {
            DeviceFolder.Write("TestPrinter", "Print\n" + check);
            Printed();
        }

        public void PrintReport()
        {
            DeviceFolder.Write("TestPrinter", "PrintReport");
        }

        public bool OpenCheck()
        {
            DeviceFolder.Write("TestPrinter", "OpenCheck");
            return canOpenCheck;
        }

        public void CloseCheck()
        {
            DeviceFolder.Write("TestPrinter", "CloseCheck");
        }

        public ICheck CreateCheck()
        {
            return new TestCheck();
        }
    }

    /// <summary>The lines of a check as text, one a line.</summary>
    public class TestCheck : ICheck
    {
        private readonly StringBuilder text = new StringBuilder();

        public void AddTextLine(string line, Font font)
        {
            text.Append(line).Append(font.IsBold ? " [bold]" : "").Append('\n');
        }

        public void AddFeedLine()
        {
            text.Append('\n');
        }

        public void AddFeedLine(int height)
        {
            text.Append('\n');
        }

        public void AddBarcodeLine(string line, BarcodeType type, int height)
        {
            text.Append(type).Append(' ').Append(line).Append('\n');
        }

        public void AddSale(SaleInformation sale)
        {
            text.Append(sale.Name).Append(' ').Append(sale.Quantity).Append(" x ").Append(sale.Price).Append('\n');
        }

        public void AddImageLine(System.Drawing.Bitmap bitmap)
        {
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }

    /// <summary>
    /// A bill acceptor of the nominals 100, 500 and 1000 whose commands complete at once; Current is
    /// the one the service loaded, whose notes and stacker the tests work.
    /// </summary>
    public class TestBillAcceptor : IBillAcceptor
    {
        public static TestBillAcceptor Current;

        public TestBillAcceptor()
        {
            Current = this;
        }

        public event AlriNix.VoidHandler Enabled;
        public event AlriNix.VoidHandler StackDone;
        public event AlriNix.VoidHandler Disabled;
        public event AlriNix.VoidHandler ReturnDone;
        public event BillAcceptedHandler BillAccepted;
        public event AlriNix.ErrorHandler InitializationError;
        public event AlriNix.ErrorHandler DeviceUnavailableError;
        public event AlriNix.VoidHandler BillJamError;
        public event AlriNix.VoidHandler StackerOpenError;
        public event AlriNix.VoidHandler StackerFullError;
        public event AlriNix.ErrorHandler HardwareError;
        public event AlriNix.ErrorHandler FailureError;
        public event QuavovelDeviceNotificationHandler OnResetRequest;
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;

        public DeviceType Type { get; set; }

        public int[] SupportedNominals
        {
            get { return new int[] { 100, 500, 1000 }; }
        }

        public void Initialize(XmlNode node)
        {
        }

        public void PowerUp()
        {
        }

        public void Reset()
        {
            Command("Reset", Disabled);
        }

        public void AcceptBill()
        {
            Command("AcceptBill", Enabled);
        }

        public void Stack()
        {
            Command("Stack", StackDone);
        }

        public void Return()
        {
            Command("Return", ReturnDone);
        }

        public void Disable()
        {
            Command("Disable", Disabled);
        }

        /// <summary>A note is put in.</summary>
        public void Insert(int nominal)
        {
            BillAccepted(nominal);
        }

        /// <summary>The stacker is taken out for a collection.</summary>
        public void OpenStacker()
        {
            StackerOpenError();
        }

        /// <summary>The stacker is put back: the device reports itself disabled.</summary>
        public void CloseStacker()
        {
            Disabled();
        }

        /// <summary>The device asks for the system to be rebooted.</summary>
        public void RequestReboot()
        {
            OnSystemRebootRequest(this);
        }

        private static void Command(string name, AlriNix.VoidHandler done)
        {
            DeviceFolder.Write("TestBillAcceptor", name);
            done();
        }
    }
}
