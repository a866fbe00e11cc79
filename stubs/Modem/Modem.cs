// Stand-in for the GSM modem (an MC35-type modem with a SIM) at the far end of the GPRS connector's
// serial port, device Modem (stubs/DeviceFiles). It opens a pseudo-terminal and links its line to the
// port's name in the current folder ("COM3"): Mono opens a port named COM3 as that file, in the service's
// current folder. It answers the AT commands that the connector sends (model MC35i, SIM PIN, PIN
// attempts, operator, signal, GPRS attach, IMEI, SIM id, restart), with +CME ERROR codes once AT+CMEE=1.
// The modem control lines of the port, which a pseudo-terminal lacks, are libModemLines.so's (modemlines.c).
//   mono Modem.exe COM3=1234 [COM4 ...]     one modem a port; =PIN: the SIM asks for that PIN; quit stops
// A person's lines in Modem.input, for every modem or, after a port name, for one ("COM4 sim out"):
// "sim out", "sim in" (pull the SIM, put it back), "network lost", "network back" (no GSM network),
// "gprs lost", "gprs back" (the operator refuses GPRS). Modem.output gets each command with its answer
// ("COM3 AT+CPIN=1234: OK") and each of those lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using DeviceFiles;

namespace ModemStandIn
{
    public class Modem : IDisposable
    {
        public const string Device = "Modem";
        private const string Imei = "490154203237518", SimId = "89701010000000000001";

        private readonly string port, link, pin;
        private readonly DeviceInput input;
        private int master = -1, slave = -1;
        private volatile bool running;
        private Thread thread;

        private bool simIn = true, network = true, gprs = true, cmee, pinLocked;
        private int pinAttempts = 3;

        /// <summary>A modem on port (e.g. "COM3"), linked as folder/port; pin: the SIM's PIN, or null for none.</summary>
        public Modem(string folder, string port, string pin)
        {
            this.port = port;
            this.pin = pin;
            link = Path.Combine(folder, port);
            input = new DeviceInput(Device);
            Restart();
        }

        public static void Main(string[] args)
        {
            List<Modem> modems = new List<Modem>();
            foreach (string arg in args.Length > 0 ? args : new[] { "COM3" })
            {
                string[] parts = arg.Split('=');
                Modem modem = new Modem(".", parts[0], parts.Length > 1 ? parts[1] : null);
                modem.Start();
                modems.Add(modem);
                Console.WriteLine(modem.port + ": " + modem.link + " -> " + modem.Line);
            }
            Console.WriteLine("Type quit to stop.");
            string line;
            while ((line = Console.ReadLine()) != "quit")
            {
                // At the end of its input it keeps answering, so it can also run in the background.
                if (line == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            foreach (Modem modem in modems)
                modem.Dispose();
        }

        /// <summary>The pseudo-terminal's line that the port's link names.</summary>
        public string Line { get; private set; }

        public void Start()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new IOException("No pseudo-terminal for the modem: " + Marshal.GetLastWin32Error());
            Line = Marshal.PtrToStringAnsi(ptsname(master));
            // Held open here as well, so the line stays up while the connector has the port closed.
            slave = open(Line, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[64];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            unlink(link);
            if (symlink(Line, link) != 0)
                throw new IOException("Cannot link " + link + " to " + Line);
            running = true;
            input.Line += OnPerson;
            input.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            running = false;
            input.Dispose();
            if (thread != null)
                thread.Join();
            unlink(link);
            close(slave);
            close(master);
        }

        private void OnPerson(string line)
        {
            if (line.StartsWith("COM"))
            {
                int space = line.IndexOf(' ');
                if (space < 0 || line.Substring(0, space) != port)
                    return;
                line = line.Substring(space + 1).Trim();
            }
            lock (this)
            {
                switch (line)
                {
                    case "sim out": simIn = false; break;
                    case "sim in": simIn = true; pinLocked = pin != null; break;
                    case "network lost": network = false; break;
                    case "network back": network = true; break;
                    case "gprs lost": gprs = false; break;
                    case "gprs back": gprs = true; break;
                    default: DeviceFolder.Write(Device, port + " unknown: " + line); return;
                }
            }
            DeviceFolder.Write(Device, port + " " + line);
        }

        /// <summary>Reads the commands (each ended by CR) and writes the echo and the answer.</summary>
        private void Serve()
        {
            StringBuilder command = new StringBuilder();
            byte[] buffer = new byte[256];
            while (running)
            {
                PollFd[] fds = { new PollFd { fd = master, events = POLLIN } };
                if (poll(fds, 1, 100) <= 0 || (fds[0].revents & POLLIN) == 0)
                    continue;
                int count = (int)read(master, buffer, (IntPtr)buffer.Length);
                for (int i = 0; i < count; i++)
                {
                    char c = (char)buffer[i];
                    if (c == '\r')
                    {
                        string text = command.ToString().Trim();
                        command.Length = 0;
                        if (text.Length > 0)
                            Answer(text);
                    }
                    else if (c != '\n')
                        command.Append(c);
                }
            }
        }

        private void Answer(string command)
        {
            List<string> lines;
            lock (this)
            {
                lines = Execute(command.ToUpperInvariant().StartsWith("AT") ? command.Substring(2) : null);
            }
            StringBuilder reply = new StringBuilder(command + "\r");
            foreach (string line in lines)
                reply.Append("\r\n" + line + "\r\n");
            byte[] bytes = Encoding.ASCII.GetBytes(reply.ToString());
            write(master, bytes, (IntPtr)bytes.Length);
            DeviceFolder.Write(Device, port + " " + command + ": " + string.Join("; ", lines.ToArray()));
        }

        /// <summary>The answer's lines to the command after "AT", the final result last.</summary>
        private List<string> Execute(string command)
        {
            List<string> lines = new List<string>();
            string upper = command == null ? null : command.ToUpperInvariant();
            if (upper == null)
                return Error(lines, 100);
            if (upper == "" || upper == "\\Q3")
            {
            }
            else if (upper == "+CMEE=0" || upper == "+CMEE=1")
                cmee = upper == "+CMEE=1";
            else if (upper == "+GMM")
                lines.Add("MC35i");
            else if (upper == "I")
                lines.AddRange(new[] { "SIEMENS", "MC35i", "REVISION 02.00" });
            else if (upper == "+GSN")
                lines.Add(Imei);
            else if (upper == "+CFUN=1,1")
            {
                lines.Add("OK");
                Restart();
                DeviceFolder.Write(Device, port + " restart");
                return lines;
            }
            else if (!simIn && (upper.StartsWith("+CPIN") || upper == "^SCID" || upper == "^SPIC"))
                return Error(lines, 10);
            else if (upper == "+CPIN?")
                lines.Add("+CPIN: " + (pinAttempts == 0 ? "SIM PUK" : pinLocked ? "SIM PIN" : "READY"));
            else if (upper.StartsWith("+CPIN="))
            {
                if (!pinLocked || pinAttempts == 0)
                    return Error(lines, pinAttempts == 0 ? 12 : 3);
                if (command.Substring(6).Trim('"') != pin)
                {
                    pinAttempts--;
                    return Error(lines, 16);
                }
                pinLocked = false;
                pinAttempts = 3;
            }
            else if (upper == "^SPIC")
                lines.Add("^SPIC: " + pinAttempts);
            else if (upper == "^SCID")
                lines.Add("^SCID: " + SimId);
            else if (upper == "+COPS?")
                lines.Add(Registered ? "+COPS: 0,0,\"Operator\"" : "+COPS: 0");
            else if (upper == "+CSQ")
                lines.Add(Registered ? "+CSQ: 20,99" : "+CSQ: 99,99");
            else if (upper == "+CGATT=1")
            {
                if (!Registered || !gprs)
                    return Error(lines, Registered ? 148 : 30);
            }
            else
                return Error(lines, 100);
            lines.Add("OK");
            return lines;
        }

        private bool Registered
        {
            get { return simIn && network && !pinLocked; }
        }

        private List<string> Error(List<string> lines, int code)
        {
            lines.Add(cmee ? "+CME ERROR: " + code : "ERROR");
            return lines;
        }

        /// <summary>Power up: the SIM asks for its PIN again, errors are plain.</summary>
        private void Restart()
        {
            pinLocked = simIn && pin != null && pinAttempts > 0;
            cmee = false;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd { public int fd; public short events, revents; }

        private const int O_RDWR = 2, O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern int open(string path, int flags);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int poll([In, Out] PollFd[] fds, int count, int timeout);
        [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] private static extern int symlink(string target, string link);
        [DllImport("libc")] private static extern int unlink(string path);
    }
}
