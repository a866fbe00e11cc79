// Stand-in support, not part of the terminal: the device stand-ins under stubs/ take what a person does
// at a device as lines appended to "<device>.input" and write what the device did to "<device>.output",
// both in the folder named by the environment variable KIOSK_DEVICES (default: the program's own folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace DeviceFiles
{
    public delegate void DeviceLineHandler(string line);

    public static class DeviceFolder
    {
        private static readonly object writeLock = new object();

        public static string Path
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("KIOSK_DEVICES");
                return string.IsNullOrEmpty(folder) ? AppDomain.CurrentDomain.BaseDirectory : folder;
            }
        }

        public static string InputFile(string device)
        {
            return System.IO.Path.Combine(Path, device + ".input");
        }

        public static string OutputFile(string device)
        {
            return System.IO.Path.Combine(Path, device + ".output");
        }

        /// <summary>
        /// Appends one line of what the device did to its output file.
        /// </summary>
        public static void Write(string device, string line)
        {
            lock (writeLock)
            {
                Directory.CreateDirectory(Path);
                File.AppendAllText(OutputFile(device), line + "\n", Encoding.UTF8);
            }
        }
    }

    /// <summary>
    /// The lines appended to a device's input file after the device was opened, read in order.
    /// </summary>
    public class DeviceInput : IDisposable
    {
        private readonly string file;
        private long offset;
        private string partial = string.Empty;
        private Thread thread;
        private volatile bool running;

        /// <summary>Raised on the input's own thread for each new line, in order, once Start is called.</summary>
        public event DeviceLineHandler Line;

        public DeviceInput(string device)
        {
            file = DeviceFolder.InputFile(device);
            offset = File.Exists(file) ? new FileInfo(file).Length : 0;
        }

        public void Start()
        {
            running = true;
            thread = new Thread(Poll);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>The complete lines appended since the last read.</summary>
        public string[] ReadNew()
        {
            lock (this)
            {
                List<string> lines = new List<string>();
                if (!File.Exists(file))
                    return lines.ToArray();
                using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    if (stream.Length < offset)
                        offset = 0;
                    stream.Seek(offset, SeekOrigin.Begin);
                    byte[] buffer = new byte[stream.Length - offset];
                    int read = stream.Read(buffer, 0, buffer.Length);
                    offset += read;
                    partial += Encoding.UTF8.GetString(buffer, 0, read);
                }
                int end;
                while ((end = partial.IndexOf('\n')) >= 0)
                {
                    // A file written as UTF-8 by .NET (File.AppendAllText) begins with a byte order mark.
                    string line = partial.Substring(0, end).TrimEnd('\r').Trim().TrimStart('\uFEFF');
                    partial = partial.Substring(end + 1);
                    if (line.Length > 0)
                        lines.Add(line);
                }
                return lines.ToArray();
            }
        }

        private void Poll()
        {
            while (running)
            {
                foreach (string line in ReadNew())
                {
                    DeviceLineHandler handler = Line;
                    if (handler != null)
                        handler(line);
                }
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            running = false;
        }
    }
}
