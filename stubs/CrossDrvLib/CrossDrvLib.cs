// Stand-in for the COM driver of the cross board (CrossDrvLib: CrossDrv, CrossDrvClass), the relay board
// on a serial port that powers the kiosk's devices and holds the door lock and the watchdog. It is not
// the maker's driver: it keeps the board's relays, tables and watchdog in memory and writes each relay
// toggle, door-lock and watchdog call as a line to CrossBoard.output (stubs/DeviceFiles). A person pulls
// or plugs the board's cable by appending "unplug" or "plug" to CrossBoard.input; while it is unplugged
// every call fails with ResultCode -1.
using System;
using System.Collections;
using System.Threading;
using DeviceFiles;

namespace CrossDrvLib
{
    /// <summary>The driver's interface: the members the watchdog controller calls.</summary>
    public interface CrossDrv
    {
        int TableNumber { set; }
        int RowNumber { set; }
        int FieldNumber { set; }
        string FieldValue { set; }
        void WriteTable();
        void EnableWatchDog();
        void DisableWatchDog();
        void ResetWatchDog();
    }

    public class CrossDrvClass : CrossDrv
    {
        private const string Device = "CrossBoard";
        /// <summary>Table 1, row 1, field 3: the watchdog's interval in ms.</summary>
        private const string WatchDogIntervalField = "1.1.3";

        private readonly DeviceLink link = new DeviceLink(Device);
        private readonly Hashtable tables = new Hashtable();
        private readonly Timer toggleTimer;
        private readonly Timer watchDogTimer;
        private bool watchDogEnabled;
        private int board;
        private int boardBeforeToggle;
        private int toggleTime;
        private int resultCode;
        private int tableNumber, rowNumber, fieldNumber;

        public CrossDrvClass()
        {
            toggleTimer = new Timer(ToggleBack);
            watchDogTimer = new Timer(WatchDogExpired);
        }

        public int PortNumber { private get; set; }
        public int RelayStatus { get; set; }
        public int ToggleTime { set { toggleTime = value; } }
        public bool DoorLockOpened { get; set; }
        public int TableNumber { set { tableNumber = value; } }
        public int RowNumber { set { rowNumber = value; } }
        public int FieldNumber { set { fieldNumber = value; } }
        public string FieldValue { get; set; }
        public int ResultCode { get { return resultCode; } }
        public string ResultDescription { get { return resultCode == 0 ? "No error" : "No link with the board"; } }

        public int Connect()
        {
            if (Linked())
                DeviceFolder.Write(Device, "connected on port " + PortNumber);
            return resultCode;
        }

        /// <summary>Copies the board's relay state into RelayStatus.</summary>
        public void ReadRelayStatus()
        {
            lock (this)
                if (Linked())
                    RelayStatus = board;
        }

        /// <summary>Puts the relays into RelayStatus until the next call.</summary>
        public void RelaySetStatus()
        {
            lock (this)
                if (Linked())
                {
                    board = RelayStatus;
                    DeviceFolder.Write(Device, "relays " + board.ToString("X2"));
                }
        }

        /// <summary>Puts the relays into RelayStatus for ToggleTime ms; then the board goes back by itself.</summary>
        public void ToggleRelayStatus()
        {
            lock (this)
                if (Linked())
                {
                    boardBeforeToggle = board;
                    board = RelayStatus;
                    DeviceFolder.Write(Device, "relays " + board.ToString("X2") + " for " + toggleTime + " ms");
                    toggleTimer.Change(toggleTime, Timeout.Infinite);
                }
        }

        public int OpenDoorLock()
        {
            if (Linked())
            {
                DoorLockOpened = true;
                DeviceFolder.Write(Device, "door lock opened");
            }
            return resultCode;
        }

        public void ReadTable()
        {
            lock (this)
                if (Linked())
                    FieldValue = (string)tables[FieldKey()] ?? "0";
        }

        public void WriteTable()
        {
            lock (this)
                if (Linked())
                {
                    tables[FieldKey()] = FieldValue;
                    DeviceFolder.Write(Device, "table " + FieldKey() + " = " + FieldValue);
                }
        }

        public void EnableWatchDog()
        {
            lock (this)
                if (Linked())
                {
                    watchDogEnabled = true;
                    DeviceFolder.Write(Device, "watchdog enabled, " + WatchDogInterval() + " ms");
                    watchDogTimer.Change(WatchDogInterval(), Timeout.Infinite);
                }
        }

        public void ResetWatchDog()
        {
            lock (this)
                if (Linked() && watchDogEnabled)
                {
                    DeviceFolder.Write(Device, "watchdog reset");
                    watchDogTimer.Change(WatchDogInterval(), Timeout.Infinite);
                }
        }

        public void DisableWatchDog()
        {
            lock (this)
                if (Linked() && watchDogEnabled)
                {
                    watchDogEnabled = false;
                    watchDogTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    DeviceFolder.Write(Device, "watchdog disabled");
                }
        }

        /// <summary>Sets ResultCode for the call: -1 while the board's cable is pulled.</summary>
        private bool Linked()
        {
            resultCode = link.Plugged ? 0 : -1;
            return resultCode == 0;
        }

        private string FieldKey()
        {
            return tableNumber + "." + rowNumber + "." + fieldNumber;
        }

        private int WatchDogInterval()
        {
            return int.Parse((string)tables[WatchDogIntervalField] ?? "60000");
        }

        private void ToggleBack(object state)
        {
            lock (this)
            {
                board = boardBeforeToggle;
                DeviceFolder.Write(Device, "relays " + board.ToString("X2"));
            }
        }

        private void WatchDogExpired(object state)
        {
            lock (this)
                if (watchDogEnabled)
                    DeviceFolder.Write(Device, "watchdog expired: the board resets the computer");
        }
    }
}
