// Stand-in for the ZT598 PIN pad at the far end of a port of the serial library stand-in (SerialPort.cs),
// device KeyPad (stubs/DeviceFiles). It reads the frames that the protocol layer sends (STX, then the
// length, the bytes and their XOR checksum, each byte split into two characters, one a half, then ETX
// while the trailing 03h is on) and answers each in the same framing, its status byte first: the
// version query ('0'), reset ('1') and the framing modes of SetMode ('E': split base 0x30 or 0x37,
// trailing 03h on 0x09 and off 0x08), and "invalid command" (224) to the key and encryption commands,
// which it does not do. A person's lines in KeyPad.input: "press <key>" (a key: one character, sent as
// its code, or enter, cancel, clear), "unplug" and "plug" (the cable: unplugged, the pad neither hears
// nor sends). KeyPad.output gets each command and its status ("command 0 status 4") and each key sent
// ("key 53").
using System.Collections.Generic;
using DeviceFiles;

namespace SerialPortLib
{
    internal class PinPad
    {
        public const string Device = "KeyPad";
        private const byte STX = 0x02, ETX = 0x03, Success = 4, InvalidCommand = 224;
        private const string Version = "ZT598 stand-in  ";

        private static readonly Dictionary<string, byte> keyNames = new Dictionary<string, byte>
        {
            { "enter", 0x0D }, { "cancel", 0x1B }, { "clear", 0x08 }
        };

        private readonly SerialPort port;
        private readonly DeviceInput input;
        private readonly List<byte> heard = new List<byte>();
        private int splitType = 0x30;
        private bool add03h = true;
        private bool plugged = true;

        public PinPad(SerialPort port)
        {
            this.port = port;
            input = new DeviceInput(Device);
            input.Line += OnLine;
            input.Start();
        }

        public void Close()
        {
            input.Dispose();
        }

        private void OnLine(string line)
        {
            lock (this)
            {
                if (line == "unplug" || line == "plug")
                {
                    plugged = line == "plug";
                    return;
                }
                string key = line.StartsWith("press ") ? line.Substring(6) : string.Empty;
                byte code;
                if (!keyNames.TryGetValue(key, out code) && key.Length == 1)
                    code = (byte)key[0];
                if (code == 0 || !plugged)
                    return;
                DeviceFolder.Write(Device, "key " + code);
                port.Deliver(new byte[] { code });
            }
        }

        public void Receive(byte[] buffer, int offset, int count)
        {
            lock (this)
            {
                if (!plugged)
                    return;
                for (int i = 0; i < count; i++)
                    heard.Add(buffer[offset + i]);
                int start;
                while ((start = heard.IndexOf(STX)) >= 0)
                {
                    heard.RemoveRange(0, start);
                    if (heard.Count < 3)
                        return;
                    int length = Join(1);
                    int size = 1 + 2 * (length + 2) + (add03h ? 1 : 0);
                    if (heard.Count < size)
                        return;
                    byte[] request = new byte[length];
                    byte sum = (byte)length;
                    for (int i = 0; i < length; i++)
                        sum ^= request[i] = (byte)Join(3 + 2 * i);
                    bool whole = sum == Join(3 + 2 * length) && (!add03h || heard[size - 1] == ETX);
                    heard.RemoveRange(0, size);
                    if (whole && length > 0)
                        Answer(request);
                }
                heard.Clear();
            }
        }

        private int Join(int at)
        {
            return Half(heard[at]) * 16 + Half(heard[at + 1]);
        }

        private int Half(byte b)
        {
            return b - (b >= splitType + 10 ? splitType : 0x30);
        }

        private void Answer(byte[] request)
        {
            List<byte> reply = new List<byte>();
            char command = (char)request[0];
            int mode = request.Length > 1 ? request[1] : -1;
            if (command == '0')
            {
                reply.Add(Success);
                reply.AddRange(System.Text.Encoding.ASCII.GetBytes(Version));
                reply.AddRange(new byte[] { 0x59, 0x80, 0x01, 0x23, 0, 0, 0, 0, 0 });
            }
            else if (command == '1' || command == 'E' && (mode == 0x30 || mode == 0x37 || mode == 0x08 || mode == 0x09))
                reply.Add(Success);
            else
                reply.Add(InvalidCommand);
            DeviceFolder.Write(Device, "command " + command + " status " + reply[0]);
            port.Deliver(Frame(reply));
            if (command == 'E' && reply[0] == Success)
            {
                if (mode == 0x30 || mode == 0x37)
                    splitType = mode;
                else
                    add03h = mode == 0x09;
            }
        }

        private byte[] Frame(List<byte> data)
        {
            List<byte> frame = new List<byte> { STX };
            byte sum = (byte)data.Count;
            Split(frame, sum);
            foreach (byte b in data)
            {
                Split(frame, b);
                sum ^= b;
            }
            Split(frame, sum);
            if (add03h)
                frame.Add(ETX);
            return frame.ToArray();
        }

        private void Split(List<byte> frame, byte b)
        {
            foreach (int half in new int[] { b >> 4, b & 0x0F })
                frame.Add((byte)(half < 10 ? 0x30 + half : splitType + half));
        }
    }
}
