// Stand-in for the serial port library (SerialPortLib) through which the PIN pad's protocol layer
// (041, ZT598Prot) talks to the pad. There is no pad nor serial line here: a port opened through this
// library has the pad's stand-in (PinPad.cs) at its other end, in the same process, so the bytes
// written are the pad's input and what the pad sends is read back. Opening the port is a line in
// KeyPad.output (stubs/DeviceFiles).
using System;
using System.Collections.Generic;
using System.Threading;
using DeviceFiles;
using SerialPorts;

namespace SerialPortLib
{
    public class SerialPort
    {
        private readonly string portName;
        private readonly SerialCnfg config;
        private readonly Queue<byte> incoming = new Queue<byte>();
        private PinPad pad;

        /// <summary>How long Read waits for a byte, in milliseconds.</summary>
        public int ReadTimeout = 500;

        public SerialPort(string portName, SerialCnfg config)
        {
            this.portName = portName;
            this.config = config;
        }

        public bool IsOpen
        {
            get { return pad != null; }
        }

        public void Open()
        {
            if (pad != null)
                throw new InvalidOperationException("The port " + portName + " is open already.");
            DeviceFolder.Write(PinPad.Device, "open " + portName + " " + (int)config.BaudRate + " " + config.DataBits + " "
                + config.Parity + " " + config.StopBits + " " + config.PortHandshake);
            pad = new PinPad(this);
        }

        public void Close()
        {
            if (pad == null)
                return;
            pad.Close();
            pad = null;
            lock (incoming)
                Monitor.PulseAll(incoming);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            PinPad far = pad;
            if (far == null)
                throw new InvalidOperationException("The port " + portName + " is closed.");
            far.Receive(buffer, offset, count);
        }

        /// <summary>
        /// The bytes received, up to count; 0 when none came within ReadTimeout or the port is closed.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (incoming)
            {
                if (incoming.Count == 0 && IsOpen)
                    Monitor.Wait(incoming, ReadTimeout);
                int read = 0;
                while (read < count && incoming.Count > 0)
                    buffer[offset + read++] = incoming.Dequeue();
                return read;
            }
        }

        /// <summary>What the pad sends down the line.</summary>
        internal void Deliver(byte[] bytes)
        {
            lock (incoming)
            {
                foreach (byte b in bytes)
                    incoming.Enqueue(b);
                Monitor.PulseAll(incoming);
            }
        }
    }
}
