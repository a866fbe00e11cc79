using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using SerialPorts;
using SerialPortLib;

namespace KeyPadDevice
{
    /// <summary>
    /// The serial protocol of the ZT598 PIN pad. A request (the command char and its parameters) goes
    /// out as STX, its length, its bytes and their checksum (the length and the bytes XORed), each of
    /// these split into two characters, one a half, and ETX while FAdd03h is on. The pad answers in the
    /// same framing with its status byte first. A byte that the pad sends outside a frame is a key
    /// pressed on it.
    /// </summary>
    public class ZT598Prot
    {
        public delegate void OnRxKeyDelegate(short key);

        /// <summary>
        /// Raised on the port's reading thread for each key pressed.
        /// </summary>
        public event OnRxKeyDelegate OnRxKeyEvent;

        private const byte STX = 0x02;
        private const byte ETX = 0x03;
        /// <summary>
        /// The status that Exchange puts in buf[0] when no answer comes in time.
        /// </summary>
        private const byte ST_TIMEOUT_ERROR = 128;
        private const int ReplyTimeout = 2000;

        /// <summary>
        /// The base of the split halves: a half below 10 is sent as 0x30 + half, a half from 10 up as
        /// FSplitType + half, so 0x30 gives 0x30..0x3F and 0x37 gives '0'..'9', 'A'..'F'.
        /// </summary>
        public int FSplitType = 0x30;

        /// <summary>
        /// Each frame ends with 03h (ETX).
        /// </summary>
        public bool FAdd03h = true;

        private string portName;
        private SerialCnfg config = new SerialCnfg();
        private SerialPort port;

        private List<byte> frame;
        private int high = -1;
        private bool frameRead;

        private readonly object replyLock = new object();
        private byte[] reply;

        /// <summary>
        /// Reads the serial settings of the KeypadDriver element; false when it is missing or a value
        /// is not understood.
        /// </summary>
        public bool Init(XmlNode node)
        {
            XmlNode settings = node.SelectSingleNode("KeypadDriver");
            if (settings == null)
                return false;
            try
            {
                portName = "COM" + Convert.ToInt32(settings["PortNumber"].InnerText);
                config.BaudRate = (LineSpeed)Enum.Parse(typeof(LineSpeed), "Baud_" + settings["BaudRate"].InnerText);
                config.DataBits = (ByteSize)Convert.ToInt32(settings["DataBits"].InnerText);
                config.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), settings["Parity"].InnerText, true);
                config.StopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), settings["StopBits"].InnerText, true);
                config.FlowCtrl = (Handshake)Enum.Parse(typeof(Handshake), settings["Handshaking"].InnerText, true);
                config.ReceiveMode = Convert.ToBoolean(settings["ReceiveMode"].InnerText);
                config.NullDiscard = Convert.ToBoolean(settings["NullDiscard"].InnerText);
                config.ErrReplace = Convert.ToBoolean(settings["ErrorReplace"].InnerText);
            }
            catch (Exception)
            {
                return false;
            }
            config.SetFlowControl();
            return true;
        }

        public bool Open()
        {
            if (port != null)
                return true;
            port = new SerialPort(portName, config);
            port.Open();
            Thread reader = new Thread(new ParameterizedThreadStart(ReadPort));
            reader.IsBackground = true;
            reader.Start(port);
            return true;
        }

        public void Close()
        {
            if (port != null)
                port.Close();
            port = null;
        }

        /// <summary>
        /// Sends the len bytes of buf and writes the answer back into buf, its status at [0]; with no
        /// answer in time the status is ST_TIMEOUT_ERROR.
        /// </summary>
        public void Exchange(byte[] buf, byte len)
        {
            List<byte> request = new List<byte>();
            request.Add(STX);
            byte sum = len;
            Split(request, len);
            for (int i = 0; i < len; i++)
            {
                Split(request, buf[i]);
                sum ^= buf[i];
            }
            Split(request, sum);
            if (FAdd03h)
                request.Add(ETX);

            lock (replyLock)
            {
                reply = null;
                SerialPort open = port;
                if (open != null)
                {
                    open.Write(request.ToArray(), 0, request.Count);
                    Monitor.Wait(replyLock, ReplyTimeout);
                }
                if (reply == null)
                    buf[0] = ST_TIMEOUT_ERROR;
                else
                    reply.CopyTo(buf, 0);
            }
        }

        private void Split(List<byte> bytes, byte b)
        {
            bytes.Add((byte)((b >> 4) < 10 ? 0x30 + (b >> 4) : FSplitType + (b >> 4)));
            bytes.Add((byte)((b & 0x0F) < 10 ? 0x30 + (b & 0x0F) : FSplitType + (b & 0x0F)));
        }

        private void ReadPort(object state)
        {
            SerialPort open = (SerialPort)state;
            byte[] chunk = new byte[64];
            while (open.IsOpen)
            {
                int count = open.Read(chunk, 0, chunk.Length);
                for (int i = 0; i < count; i++)
                    Take(chunk[i]);
            }
        }

        /// <summary>
        /// One byte from the pad: a key outside a frame, else the next half of the frame, whose
        /// length byte tells where it ends.
        /// </summary>
        private void Take(byte b)
        {
            if (b == STX)
            {
                frame = new List<byte>();
                high = -1;
                frameRead = false;
            }
            else if (frame == null)
            {
                OnRxKeyDelegate handler = OnRxKeyEvent;
                if (handler != null)
                    handler(b);
            }
            else if (frameRead)
            {
                if (b == ETX)
                    FrameRead();
                frame = null;
            }
            else
            {
                int half = b - (b >= FSplitType + 10 ? FSplitType : 0x30);
                if (high < 0)
                {
                    high = half;
                    return;
                }
                frame.Add((byte)(high * 16 + half));
                high = -1;
                frameRead = frame.Count == frame[0] + 2;
                if (frameRead && !FAdd03h)
                {
                    FrameRead();
                    frame = null;
                }
            }
        }

        /// <summary>
        /// A whole frame (length, bytes, checksum): its bytes are the answer when the checksum holds.
        /// </summary>
        private void FrameRead()
        {
            byte sum = 0;
            foreach (byte b in frame)
                sum ^= b;
            if (sum != 0)
                return;
            lock (replyLock)
            {
                reply = frame.GetRange(1, frame[0]).ToArray();
                Monitor.PulseAll(replyLock);
            }
        }
    }
}
