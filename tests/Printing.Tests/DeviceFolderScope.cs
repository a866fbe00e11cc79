using System;
using System.IO;
using System.Text;
using System.Xml;
using Xunit;

// The device files are found through the process-wide KIOSK_DEVICES variable: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Printing.Tests
{
    /// <summary>
    /// A temporary device folder (KIOSK_DEVICES) for one test: what the person does at a device goes
    /// into its input file, what the device did is read from its output file.
    /// </summary>
    internal sealed class DeviceFolderScope : IDisposable
    {
        public readonly string Folder;

        public DeviceFolderScope()
        {
            Folder = Path.Combine(Path.GetTempPath(), "printing-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("KIOSK_DEVICES", Folder);
        }

        public string[] Output(string device)
        {
            string file = Path.Combine(Folder, device + ".output");
            return File.Exists(file) ? File.ReadAllLines(file, Encoding.UTF8) : new string[0];
        }

        public void Input(string device, string line)
        {
            File.AppendAllText(Path.Combine(Folder, device + ".input"), line + "\n");
        }

        public static XmlNode Node(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("KIOSK_DEVICES", null);
            Directory.Delete(Folder, true);
        }
    }
}
