using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml;
using DeviceFiles;
using GaldaVia;
using NordeZa;
using QuavovelDeviceInterface;
using TelraLio;
using TorraNor;
using Xunit;

// The device stand-ins find their files through the process-wide KIOSK_DEVICES.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Switcher.Tests
{
    /// <summary>A device that asks for a reset when the test says so and counts its power-ups.</summary>
    public class TestDevice : IDevice
    {
        public event QuavovelDeviceNotificationHandler OnResetRequest;
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;
        public DeviceType Type { get; set; }
        /// <summary>The name the switcher knows the device by.</summary>
        public string Name { get; protected set; }
        public int PowerUps;
        public virtual void Initialize(XmlNode node) { }
        public void PowerUp()
        {
            PowerUps++;
            DeviceFolder.Write(Name, "powered up");
        }
        public void AskReset() { OnResetRequest(this); }
    }

    /// <summary>
    /// Also the service's test device: named in SimpleDevices as
    /// &lt;SimpleDevice assembly="Switcher.Tests"/&gt;, it is "ResetTestDevice" and asks for a reset on
    /// each "reset" line appended to ResetTestDevice.input.
    /// </summary>
    public class TestSimpleDevice : TestDevice, ISimpleDevice
    {
        private DeviceInput input;
        public TestSimpleDevice() : this("ResetTestDevice") { }
        public TestSimpleDevice(string name) { Name = name; }
        public event SimpleDeviceResultHandler ExecutionSucceed;
        public event SimpleDeviceResultHandler ExecutionFailed;
        public void Execute(string parameters) { }

        public override void Initialize(XmlNode node)
        {
            input = new DeviceInput(Name);
            input.Line += delegate(string line) { if (line == "reset") AskReset(); };
            input.Start();
        }
    }

    internal class TestConnector : TestDevice, IConnector
    {
        public TestConnector() { Name = "Connector"; }
        public bool NetworkAvailable { get { return true; } }
        public void Connect() { }
    }

    /// <summary>
    /// A switcher under test with its own device folder: what it tells the terminal, by event, and
    /// what its board wrote.
    /// </summary>
    internal class SwitcherRun : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "switcher-" + Guid.NewGuid().ToString("N"));
        public readonly BlockingCollection<IDevice[]> EnableReset = new BlockingCollection<IDevice[]>();
        public readonly BlockingCollection<IDevice[]> ResetDone = new BlockingCollection<IDevice[]>();
        public readonly BlockingCollection<IDevice[]> ResetError = new BlockingCollection<IDevice[]>();
        public ISwitcher Switcher;

        public SwitcherRun()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("KIOSK_DEVICES", Folder);
        }

        public void Start(ISwitcher switcher, string config)
        {
            Switcher = switcher;
            switcher.OnEnableReset += delegate(IDevice[] devices) { EnableReset.Add(devices); };
            switcher.OnResetDone += delegate(IDevice[] devices) { ResetDone.Add(devices); };
            switcher.OnResetError += delegate(IDevice[] devices) { ResetError.Add(devices); };
            XmlDocument document = new XmlDocument();
            document.LoadXml(config);
            switcher.Initialize(document.DocumentElement);
        }

        public T Register<T>(T device) where T : IDevice
        {
            Switcher.RegisterDevice(device);
            return device;
        }

        /// <summary>
        /// Each device asks for a reset while its class is denied: the switcher asks the terminal to
        /// allow it and resets nothing.
        /// </summary>
        public void AskDenied(params TestDevice[] devices)
        {
            foreach (TestDevice device in devices)
            {
                device.AskReset();
                Assert.Equal(device.Name, Next(EnableReset, 1000));
            }
            Assert.Null(Next(ResetDone, 500));
        }

        /// <summary>The names of the devices of the next notification, or null when none comes in time.</summary>
        public static string Next(BlockingCollection<IDevice[]> notifications, int milliseconds)
        {
            IDevice[] devices;
            if (!notifications.TryTake(out devices, milliseconds))
                return null;
            string[] names = Array.ConvertAll(devices, delegate(IDevice d) { return ((DeviceDescriptor)d).Name; });
            Array.Sort(names);
            return string.Join(",", names);
        }

        public void Input(string device, string line)
        {
            File.AppendAllText(Path.Combine(Folder, device + ".input"), line + "\n");
        }

        public string[] Output(string device)
        {
            string file = Path.Combine(Folder, device + ".output");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
