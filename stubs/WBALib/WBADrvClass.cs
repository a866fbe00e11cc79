// Stand-in for the bill validator's COM driver (WBALib: IWBA003, WBADrv, WBADrvClass), which has no COM
// activation on Mono. It keeps the validator in memory: what a person does at it comes in as lines of
// BillValidator.input, and every status it takes is written as a line to BillValidator.output
// (stubs/DeviceFiles). Lines: "insert <code>" (a note that the validator reads as denomination code
// <code>), "open" and "close" (the stacker taken out and put back), "jam" and "clear" (a note stuck in
// the path, then taken out), "full" (the stacker's full sensor).
using System.Collections;
using DeviceFiles;

namespace WBALib
{
    /// <summary>
    /// The driver members that DraroVan calls. Commands return false when the exchange fails; the
    /// properties hold the state after the last call.
    /// </summary>
    public interface IWBA003
    {
        bool ReadStatus();
        bool OpenPort();
        bool ClosePort();
        bool Reset();
        bool Stack1();
        bool Return();
        bool Ack();
        bool WriteInhibitStatus();
        int ResultCode { get; }
        string ResultDescription { get; }
        bool PortOpened { get; }
        int StatusCode { get; }
        string StatusDescription { get; }
        int Denomination { get; }
        int InhibitStatus { get; set; }
    }

    public interface WBADrv : IWBA003
    {
    }

    /// <summary>
    /// The validator: idle (disabled or enabled by the inhibit setting), a note in escrow until it is
    /// stacked or returned, stacking until the vend-valid status is acknowledged, and the stacker-open,
    /// stacker-full and jam faults. ReadStatus reports the status the validator is in and then moves a
    /// passing one (stacking, stacked, returning, initializing) on, so each is reported once.
    /// </summary>
    public class WBADrvClass : IWBA003, WBADrv
    {
        private const string Device = "BillValidator";
        private const int Enabled = 0x11, Escrow = 0x13, Stacking = 0x14, VendValid = 0x15, Stacked = 0x16,
            Returning = 0x18, Disabled = 0x1A, Initializing = 0x1B, PowerUp = 0x40, StackerFull = 0x43,
            StackerOpen = 0x44, JamInAcceptor = 0x45, JamInStacker = 0x46;

        private static readonly Hashtable names = new Hashtable();

        static WBADrvClass()
        {
            names[Enabled] = "enabled";
            names[Escrow] = "escrow";
            names[Stacking] = "stacking";
            names[VendValid] = "vend valid";
            names[Stacked] = "stacked";
            names[Returning] = "returning";
            names[Disabled] = "disabled";
            names[Initializing] = "initializing";
            names[PowerUp] = "power up";
            names[StackerFull] = "stacker full";
            names[StackerOpen] = "stacker open";
            names[JamInAcceptor] = "jam in acceptor";
            names[JamInStacker] = "jam in stacker";
        }

        private DeviceInput input;
        private int status;
        private int statusCode;
        private int denomination;
        private int inhibit = 1;
        private int resultCode;
        private string resultDescription = "OK";

        public bool OpenPort()
        {
            lock (this)
            {
                if (input == null)
                {
                    input = new DeviceInput(Device);
                    Set(PowerUp);
                }
                return Ok();
            }
        }

        public bool ClosePort()
        {
            lock (this)
            {
                if (input != null)
                    input.Dispose();
                input = null;
                return Ok();
            }
        }

        public bool ReadStatus()
        {
            lock (this)
            {
                if (input == null)
                    return Fail(-4, "Port closed");
                // A person acts on the status already shown, so a new status is reported first.
                if (statusCode == status)
                    foreach (string line in input.ReadNew())
                        Act(line.Split(' '));
                statusCode = status;
                if (status == Stacking)
                    Set(VendValid);
                else if (status == Stacked || status == Returning || status == Initializing)
                    Set(inhibit != 0 ? Disabled : Enabled);
                return Ok();
            }
        }

        /// <summary>
        /// A reset leaves a fault standing (the stacker out, a stuck note) and otherwise restarts the
        /// validator inhibited.
        /// </summary>
        public bool Reset()
        {
            lock (this)
            {
                if (input == null)
                    return Fail(-4, "Port closed");
                if (status < StackerFull)
                {
                    inhibit = 1;
                    Set(Initializing);
                }
                return Ok();
            }
        }

        public bool WriteInhibitStatus()
        {
            lock (this)
            {
                if (input == null)
                    return Fail(-4, "Port closed");
                if (status == Enabled || status == Disabled)
                    Set(inhibit != 0 ? Disabled : Enabled);
                return Ok();
            }
        }

        public bool Stack1()
        {
            return Command(Escrow, Stacking);
        }

        public bool Return()
        {
            return Command(Escrow, Returning);
        }

        public bool Ack()
        {
            return Command(VendValid, Stacked);
        }

        public int ResultCode { get { return resultCode; } }

        public string ResultDescription { get { return resultDescription; } }

        public bool PortOpened { get { return input != null; } }

        public int StatusCode { get { return statusCode; } }

        public string StatusDescription { get { return (string) names[statusCode]; } }

        public int Denomination { get { return denomination; } }

        public int InhibitStatus { get { return inhibit; } set { inhibit = value; } }

        /// <summary>
        /// A command that the validator takes only in one status; in any other it answers that the
        /// command is invalid.
        /// </summary>
        private bool Command(int from, int to)
        {
            lock (this)
            {
                if (input == null)
                    return Fail(-4, "Port closed");
                if (status != from)
                    return Fail(-7, "Invalid command in status " + names[status]);
                Set(to);
                return Ok();
            }
        }

        /// <summary>
        /// What a person does at the validator.
        /// </summary>
        private void Act(string[] words)
        {
            switch (words[0])
            {
                case "insert":
                    int code;
                    if (status != Enabled || words.Length < 2 || !int.TryParse(words[1], out code))
                    {
                        DeviceFolder.Write(Device, "refused " + string.Join(" ", words));
                        return;
                    }
                    denomination = code;
                    Set(Escrow);
                    break;
                case "open":
                    Set(StackerOpen);
                    break;
                case "close":
                    if (status == StackerOpen)
                        Set(PowerUp);
                    break;
                case "full":
                    if (status != StackerOpen)
                        Set(StackerFull);
                    break;
                case "jam":
                    Set(status == Stacking || status == VendValid ? JamInStacker : JamInAcceptor);
                    break;
                case "clear":
                    if (status == JamInAcceptor || status == JamInStacker)
                        Set(PowerUp);
                    break;
                default:
                    DeviceFolder.Write(Device, "unknown: " + string.Join(" ", words));
                    break;
            }
        }

        private void Set(int code)
        {
            status = code;
            string line = (string) names[code];
            if (code >= Escrow && code <= Returning)
                line += " " + denomination;
            DeviceFolder.Write(Device, line);
        }

        private bool Ok()
        {
            resultCode = 0;
            resultDescription = "OK";
            return true;
        }

        private bool Fail(int code, string description)
        {
            resultCode = code;
            resultDescription = description;
            return false;
        }
    }
}
