/*
 * Fixes one process-wide front end for the tests and records what it sends to the service. The
 * static constructor of Front runs once, the first time Front is used: it makes a temporary device
 * folder for this process, points KIOSK_DEVICES at it and initializes the InterfaceManager. The
 * helpers then parse interface XML into that shared Manager, select a screen and click it, and
 * read variables and the active screen. RecordingTransport keeps a log of the commands the front
 * end gives, and its Raise methods fire the service's events into the front end.
 * DeviceFolderCleanup deletes the folder once the whole collection has run.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Pinicola;
using Pinicola.Parsing;
using Pinicola.Scripting;
using PinicolaInterface;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The front end is one Manager per process: the tests share it, in one collection, one after
    /// another. The device folder goes when they are done.
    /// </summary>
    [CollectionDefinition("Front end")]
    public class FrontEndCollection : ICollectionFixture<DeviceFolderCleanup>
    {
    }

    /// <summary>
    /// xUnit creates this as the collection fixture and disposes of it after the last test of the
    /// "Front end" collection.
    /// </summary>
    public class DeviceFolderCleanup : System.IDisposable
    {
        public void Dispose()
        {
            // The recursive delete also removes Sound.output and anything else the devices wrote
            // into the folder.
            if (Directory.Exists(Front.DeviceFolder))
                Directory.Delete(Front.DeviceFolder, true);
        }
    }

    /// <summary>
    /// Drives the front end as PinicolaGui's Main joins it, without a window: parse an interface,
    /// show a screen, click or type on it, read the variables.
    /// </summary>
    internal static class Front
    {
        /// <summary>
        /// Runs once, before the first use of any member of Front, so every test finds the folder,
        /// the variable and an initialized InterfaceManager.
        /// </summary>
        static Front()
        {
            // The sound stand-in writes its Sound.output here, not into the program's folder.
            DeviceFolder = Path.Combine(Path.GetTempPath(), "FrontEnd.Tests." + System.Diagnostics.Process.GetCurrentProcess().Id);
            // The process id in the folder name keeps separate test processes from writing into
            // one another's folder.
            Directory.CreateDirectory(DeviceFolder);
            // The variable is set before InterfaceManager.Initialize runs, so anything that reads
            // it from then on sees this folder.
            System.Environment.SetEnvironmentVariable("KIOSK_DEVICES", DeviceFolder);
            Manager.Instance.InterfaceManager.Initialize(null, null);
        }

        public static readonly string DeviceFolder;

        /// <summary>
        /// Each call adds the parsed interface to the same Manager, so tests give their screens and
        /// variables distinct prefixes.
        /// </summary>
        public static void Parse(TextReader xml)
        {
            XmlAdapter.XmlReaderAdapter adapter = new XmlAdapter.XmlReaderAdapter(xml);
            // The listener subscribes before Parse so that it receives every element the adapter
            // reads.
            new StateMachineListener().Subscribe(adapter);
            adapter.Parse();
        }

        public static void Parse(string xml)
        {
            Parse(new StringReader(xml));
        }

        /// <summary>
        /// The screen is made active first, so the point is checked against that screen's controls;
        /// a down and an up at the same point make one click.
        /// </summary>
        public static void Click(string screen, int x, int y)
        {
            Manager.Instance.InterfaceManager.SetActiveScreen(screen);
            Manager.Instance.InterfaceManager.ClickDown(x, y);
            Manager.Instance.InterfaceManager.ClickUp(x, y);
        }

        public static string Value(string variable)
        {
            // Each call makes a new VariablesWrapper; ToString gives the value as text, so an int
            // reads back as, for example, "600".
            return new VariablesWrapper()[variable].ToString();
        }

        public static string ActiveScreen
        {
            get { return new Interface().Screens.ActiveScreen.Name; }
        }

        public static RecordingTransport Transport
        {
            // Null until the front end calls Initialize on the configured transport.
            get { return RecordingTransport.Instance; }
        }
    }

    /// <summary>
    /// The transport that the tests' configuration names: it records the commands and raises the
    /// service's events on demand.
    /// </summary>
    public class RecordingTransport : IPinicolaInterface
    {
        /// <summary>
        /// Set by Initialize, so it holds the last instance the front end created.
        /// </summary>
        public static RecordingTransport Instance;
        /// <summary>
        /// Each entry is the command name followed by its arguments, each after a single space;
        /// EnableBillAcceptor("") gives "EnableBillAcceptor " with a trailing space.
        /// </summary>
        public readonly List<string> Commands = new List<string>();

        public void Initialize(XmlNode node) { Instance = this; }
        public void InterfaceConnected() { Commands.Add("InterfaceConnected"); }
        public void BeginSession() { Commands.Add("BeginSession"); }
        public void EndSession() { Commands.Add("EndSession"); }
        public void EnableBillAcceptor(string forbiddenNominals) { Commands.Add("EnableBillAcceptor " + forbiddenNominals); }
        public void DisableBillAcceptor() { Commands.Add("DisableBillAcceptor"); }
        public void CreateRequest(string type, string parameters) { Commands.Add("CreateRequest " + type + " " + parameters); }
        public void PrintCheck(string type, string parameters) { Commands.Add("PrintCheck " + type + " " + parameters); }
        public void CallSimpleDevice(string name, string parameters) { Commands.Add("CallSimpleDevice " + name + " " + parameters); }
        public void AcceptCard(int amount) { Commands.Add("AcceptCard " + amount); }
        public void ChargeCard(int amount) { Commands.Add("ChargeCard " + amount); }
        public void GetBalance() { Commands.Add("GetBalance"); }
        public void GetCard() { Commands.Add("GetCard"); }
        public void EjectCard() { Commands.Add("EjectCard"); }

        public event VoidHandler BillAcceptanceStarted;
        public event NamedStringHandler RequestCompleted;
        public event NamedStringHandler RequestError;
        public event VoidHandler Stop;
        public event BoolHandler Pause;
        public event BoolHandler Resume;
        public event BillAcceptedHandler BillAccepted;
        public event VoidHandler BillReturned;
        public event VoidHandler BillAcceptorError;
        public event VoidHandler CheckPrinted;
        public event VoidHandler PrinterError;
        public event ErrorHandler SettingsError;
        public event OperationDataHandler CardAccepted;
        public event OperationDataHandler CardCharged;
        public event StringResponseHandler CardEnabled;
        public event ErrorHandler CardAcceptorError;
        public event VoidHandler CardAuthorizationRequest;
        public event VoidHandler CardAcceptorReady;
        public event CardResultHandler CardResultResponse;
        public event NamedStringHandler SimpleDeviceSuccess;
        public event NamedStringHandler SimpleDeviceFailure;

        /// <summary>
        /// Each Raise method invokes its event directly, so it needs a subscriber; with none
        /// attached the call throws NullReferenceException.
        /// </summary>
        public void RaiseBillAccepted(int nominal) { BillAccepted(nominal); }
        public void RaisePause(bool printerAvailable) { Pause(printerAvailable); }
        public void RaiseResume(bool printerAvailable) { Resume(printerAvailable); }
        public void RaiseCheckPrinted() { CheckPrinted(); }
        public void RaiseRequestCompleted(string type, string response) { RequestCompleted(type, response); }
        public void RaiseSimpleDeviceFailure(string name, string response) { SimpleDeviceFailure(name, response); }
        public void RaiseCardResultResponse(string cardId, int result) { CardResultResponse(cardId, result); }
        public void RaiseCardAccepted(string cardId, string operationId) { CardAccepted(cardId, operationId); }
    }
}
