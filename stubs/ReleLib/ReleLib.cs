// Stand-in for the COM driver of the plain relay board (ReleLib: ReleDrvClass) on a serial port, whose
// relays power the kiosk's devices. It is not the maker's driver: it keeps the relay state in memory and
// writes each setting and toggle as a line to ReleBoard.output (stubs/DeviceFiles). A person pulls or
// plugs the board's cable by appending "unplug" or "plug" to ReleBoard.input; while it is unplugged every
// call fails with ResultCode -1.
using System.Threading;
using DeviceFiles;

namespace ReleLib
{
    public class ReleDrvClass
    {
        private const string Device = "ReleBoard";

        private readonly DeviceLink link = new DeviceLink(Device);
        private int board;
        private int releStatus;
        private int toggleTime;
        private int resultCode;

        public int PortNumber { private get; set; }
        public int ReleStatus { set { releStatus = value; } }
        public int ToggleTime { set { toggleTime = value; } }
        public int ResultCode { get { return resultCode; } }
        public string ResultDescription { get { return resultCode == 0 ? "No error" : "No link with the board"; } }

        public int Connect()
        {
            if (Linked())
                DeviceFolder.Write(Device, "connected on port " + PortNumber);
            return resultCode;
        }

        /// <summary>Puts the relays into ReleStatus.</summary>
        public void SetStatus()
        {
            if (Linked())
            {
                board = releStatus;
                DeviceFolder.Write(Device, "relays " + board.ToString("X2"));
            }
        }

        /// <summary>Switches the relays of the ReleStatus mask over for ToggleTime ms and back.</summary>
        public void ToggleStatus()
        {
            if (!Linked())
                return;
            board ^= releStatus;
            DeviceFolder.Write(Device, "relays " + board.ToString("X2") + " for " + toggleTime + " ms");
            Thread.Sleep(toggleTime);
            board ^= releStatus;
            DeviceFolder.Write(Device, "relays " + board.ToString("X2"));
        }

        /// <summary>Sets ResultCode for the call: -1 while the board's cable is pulled.</summary>
        private bool Linked()
        {
            resultCode = link.Plugged ? 0 : -1;
            return resultCode == 0;
        }
    }
}
