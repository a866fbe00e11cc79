// Test helper, not part of the terminal: runs QuavovelService as its host joins it, for the tests.
//
// The service runs in its own AppDomain of the test process, whose ApplicationBase is bin/ and whose
// ConfigurationFile is a QuavovelService.exe.config written by the test into a temporary folder; in it
// the harness does what the host does: configures log4net from that file and calls
// new Launcher().StartUp(), later Stop(), and passes service command codes to
// Launcher.ServiceCommandAcceptor. The config starts as a copy of the shipped bin/QuavovelService.exe.config
// (or the XML text given), with the remoting channel on a free port chosen at run time, the log in the
// temporary folder and, for the shipped copy, the front end set to the key listener stand-in and the
// technical server slot to EmptyTechnicalServerAdapter (the shipped one talks to a fixed port).
// The service's current folder (collector.xml, collector_log.xml) is WorkingFolder, and KIOSK_DEVICES
// (the device stand-ins' .input/.output files) is DevicesFolder. Both are process-wide, so one service
// runs at a time in a test process: Start waits for the previous one to stop.
//
// Use from another test project: link this file
//     <Compile Include="..\Service.Tests\ServiceHarness.cs" Link="ServiceHarness.cs" />
// and reference ..\..\001_Quavovel\QuavovelService.csproj and ..\..\006_SybeTia\SybeTia.csproj,
// System.Runtime.Remoting and System.Xml (tests/Directory.Build.targets puts every adapter and stand-in
// that a config names into bin/ first). Then:
//     using (ServiceHarness service = new ServiceHarness())
//     {
//         service.SetNode("Quavovel/Adapters/Printer", "<Printer assembly=\"FrPrinter\" />");
//         service.Start();                                  // or TryStart(): null or the start error
//         FrontEndClient frontEnd = service.ConnectFrontEnd();  // acts as the front end
//         frontEnd.Dispatcher.InterfaceConnected();
//         Assert.True(frontEnd.WaitFor("Resume(True)"));    // calls received through RemoteEventProxy
//         service.DeviceInput("BillValidator", "insert 100");
//         Assert.True(ServiceHarness.Until(() => service.DeviceOutput("FiscalPrinter").Contains("...")));
//         service.Command(0x81);                            // a service command, as typed in the console
//         Assert.Contains("...", service.Log());            // the service's log (DEBUG)
//         service.Run(SomeStaticMethod);                    // code run inside the service's AppDomain
//         service.Stop();                                   // as the host stops it; Start again keeps
//     }                                                     // WorkingFolder (collector.xml); Dispose deletes it
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Text;
using System.Threading;
using System.Xml;
using Quavovel;
using SybeTia;

namespace Service.Tests
{
    public sealed class ServiceHarness : IDisposable
    {
        private static readonly SemaphoreSlim oneServiceAtATime = new SemaphoreSlim(1);

        private AppDomain domain;
        private ServiceRunner runner;
        private string previousDirectory;
        private string previousDevices;

        /// <summary>The shipped bin/QuavovelService.exe.config, with the front end set to the key listener stand-in
        /// and the empty technical server adapter.</summary>
        public ServiceHarness() : this(File.ReadAllText(Path.Combine(BinFolder, "QuavovelService.exe.config")))
        {
            SetNode("Quavovel/Settings/FrontEndExecutable", "<FrontEndExecutable>QuavovelKeyListener.exe</FrontEndExecutable>");
            SetNode("Quavovel/Adapters/TechnicalServer", "<TechnicalServer assembly=\"EmptyTechnicalServerAdapter\" />");
        }

        /// <summary>This config text instead of the shipped one.</summary>
        public ServiceHarness(string configXml)
        {
            Config = new XmlDocument();
            Config.LoadXml(configXml);
            Folder = Path.Combine(Path.GetTempPath(), "QuavovelService.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkingFolder);
            Directory.CreateDirectory(DevicesFolder);
            Port = FreePort();
        }

        /// <summary>A port on 127.0.0.1 that nothing listens on now.</summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string BinFolder
        {
            get { return Path.GetDirectoryName(new Uri(typeof(Launcher).Assembly.CodeBase).LocalPath); }
        }

        /// <summary>The config that Start writes, to change before Start.</summary>
        public XmlDocument Config { get; private set; }

        public string Folder { get; private set; }

        /// <summary>The service's current folder: collector.xml, collector_log.xml, the log, the config.</summary>
        public string WorkingFolder
        {
            get { return Path.Combine(Folder, "work"); }
        }

        /// <summary>KIOSK_DEVICES while the service runs.</summary>
        public string DevicesFolder
        {
            get { return Path.Combine(Folder, "devices"); }
        }

        /// <summary>The remoting channel's port, free when the harness was made.</summary>
        public int Port { get; private set; }

        public string Url
        {
            get { return "tcp://127.0.0.1:" + Port + "/QuavovelRemoteDispatcher"; }
        }

        /// <summary>The service's AppDomain while it runs.</summary>
        public AppDomain Domain
        {
            get { return domain; }
        }

        /// <summary>
        /// Replaces the element at path (below configuration, e.g. "Quavovel/Adapters/Printer") by
        /// the element xml, adds it to its parent if missing, or removes it when xml is null.
        /// </summary>
        public void SetNode(string path, string xml)
        {
            XmlNode old = Config.DocumentElement.SelectSingleNode(path);
            int slash = path.LastIndexOf('/');
            XmlNode parent = old != null ? old.ParentNode
                : slash < 0 ? Config.DocumentElement : Config.DocumentElement.SelectSingleNode(path.Substring(0, slash));
            if (xml != null)
            {
                XmlDocumentFragment fragment = Config.CreateDocumentFragment();
                fragment.InnerXml = xml;
                parent.InsertBefore(fragment, old);
            }
            if (old != null)
            {
                parent.RemoveChild(old);
            }
        }

        public void Start()
        {
            string error = TryStart();
            if (error != null)
            {
                // The test fails here; a start expected to fail is TryStart's.
                Dispose();
                throw new InvalidOperationException("The service did not start: " + error);
            }
        }

        /// <summary>Starts the service; returns null, or the start's error (a DeploymentException's message).</summary>
        public string TryStart()
        {
            foreach (XmlAttribute port in Config.SelectNodes("configuration/system.runtime.remoting//channel/@port"))
            {
                port.Value = Port.ToString();
            }
            if (Config.SelectSingleNode("configuration/configSections/section[@name='log4net']") != null)
            {
                SetNode("log4net", "<log4net><appender name=\"File\" type=\"log4net.Appender.FileAppender\"><file value=\""
                    + Path.Combine(WorkingFolder, "QuavovelService.log") + "\" /><layout type=\"log4net.Layout.PatternLayout\">"
                    + "<conversionPattern value=\"%date %-5level %logger - %message%newline%exception\" /></layout></appender>"
                    + "<root><level value=\"DEBUG\" /><appender-ref ref=\"File\" /></root></log4net>");
            }
            string configFile = Path.Combine(WorkingFolder, "QuavovelService.exe.config");
            Config.Save(configFile);

            oneServiceAtATime.Wait();
            previousDirectory = Environment.CurrentDirectory;
            previousDevices = Environment.GetEnvironmentVariable("KIOSK_DEVICES");
            Environment.CurrentDirectory = WorkingFolder;
            Environment.SetEnvironmentVariable("KIOSK_DEVICES", DevicesFolder);
            AppDomainSetup setup = new AppDomainSetup();
            // With its separator, as a program's own folder is (the GPRS connector writes BaseDirectory + "phones.pbk").
            setup.ApplicationBase = BinFolder + Path.DirectorySeparatorChar;
            setup.ConfigurationFile = configFile;
            domain = AppDomain.CreateDomain("QuavovelService", null, setup);
            try
            {
                runner = (ServiceRunner)domain.CreateInstanceAndUnwrap(typeof(ServiceRunner).Assembly.FullName, typeof(ServiceRunner).FullName);
                return runner.Start();
            }
            catch
            {
                Stop();
                throw;
            }
        }

        /// <summary>A service command code (ServiceCommand), as the console and the service control pass it on.</summary>
        public void Command(int code)
        {
            runner.Command(code);
        }

        /// <summary>Runs a static method in the service's AppDomain.</summary>
        public void Run(CrossAppDomainDelegate action)
        {
            domain.DoCallBack(action);
        }

        /// <summary>Connects to the service's remote dispatcher as the front end does.</summary>
        public FrontEndClient ConnectFrontEnd()
        {
            return new FrontEndClient(Url);
        }

        /// <summary>What the device stand-in wrote to DevicesFolder/device.output so far.</summary>
        public string DeviceOutput(string device)
        {
            string file = Path.Combine(DevicesFolder, device + ".output");
            return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }

        /// <summary>Appends a line of what a person does at the device to DevicesFolder/device.input.</summary>
        public void DeviceInput(string device, string line)
        {
            File.AppendAllText(Path.Combine(DevicesFolder, device + ".input"), line + "\n", Encoding.UTF8);
        }

        /// <summary>The service's log so far.</summary>
        public string Log()
        {
            string file = Path.Combine(WorkingFolder, "QuavovelService.log");
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Waits until the condition holds; false when it still does not after the time.</summary>
        public static bool Until(Func<bool> condition, int milliseconds = 30000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>Stops the service as its host does and unloads its AppDomain; the folders stay for a new Start.</summary>
        public void Stop()
        {
            if (domain == null)
            {
                return;
            }
            try
            {
                if (runner != null)
                {
                    runner.Stop();
                }
                AppDomain.Unload(domain);
            }
            catch (CannotUnloadAppDomainException)
            {
            }
            finally
            {
                domain = null;
                runner = null;
                Environment.CurrentDirectory = previousDirectory;
                Environment.SetEnvironmentVariable("KIOSK_DEVICES", previousDevices);
                oneServiceAtATime.Release();
            }
        }

        public void Dispose()
        {
            Stop();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>The host's part, run inside the service's AppDomain.</summary>
    public class ServiceRunner : MarshalByRefObject
    {
        private Launcher launcher;

        public string Start()
        {
            log4net.Config.XmlConfigurator.Configure();
            launcher = new Launcher();
            try
            {
                launcher.StartUp();
                return null;
            }
            catch (Exception ex)
            {
                launcher.Stop();
                return ex is DeploymentException ? ex.Message : ex.ToString();
            }
        }

        public void Command(int code)
        {
            launcher.ServiceCommandAcceptor.OnCommand(code);
        }

        public void Stop()
        {
            launcher.Stop();
            foreach (IChannel channel in ChannelServices.RegisteredChannels)
            {
                ChannelServices.UnregisterChannel(channel);
            }
            log4net.LogManager.Shutdown();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// The front end's side of the remoting link: the service's dispatcher, and a RemoteEventProxy
    /// subscribed to all its events, whose calls are recorded as text, e.g. "Pause(True)",
    /// "BillAccepted(100)", "SettingsError(...)".
    /// </summary>
    public sealed class FrontEndClient
    {
        private static readonly object channelLock = new object();
        private static bool channelRegistered;
        private readonly List<string> calls = new List<string>();

        public FrontEndClient(string url)
        {
            lock (channelLock)
            {
                if (!channelRegistered)
                {
                    // The channel on which the service calls the proxy back.
                    IDictionary properties = new Hashtable();
                    properties["name"] = "FrontEndClient";
                    properties["port"] = 0;
                    properties["bindTo"] = "127.0.0.1";
                    properties["machineName"] = "127.0.0.1";
                    BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                    serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
                    ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider), false);
                    channelRegistered = true;
                }
            }
            Dispatcher = (IQuavovelRemoteDispatcher)Activator.GetObject(typeof(IQuavovelRemoteDispatcher), url);
            Proxy = new RemoteEventProxy();

            Dispatcher.Stop += Proxy.StopHandler;
            Dispatcher.Pause += Proxy.PauseHandler;
            Dispatcher.Resume += Proxy.ResumeHandler;
            Dispatcher.RequestCompleted += Proxy.RequestCompletedHandler;
            Dispatcher.RequestError += Proxy.RequestErrorHandler;
            Dispatcher.BillAcceptanceStarted += Proxy.BillAcceptanceStartedHandler;
            Dispatcher.BillAcceptorError += Proxy.BillAcceptorErrorHandler;
            Dispatcher.CheckPrinted += Proxy.CheckPrintedHandler;
            Dispatcher.PrinterError += Proxy.PrinterErrorHandler;
            Dispatcher.BillAccepted += Proxy.BillAcceptedHandler;
            Dispatcher.BillReturned += Proxy.BillReturnedHandler;
            Dispatcher.SettingsError += Proxy.SettingsErrorHandler;
            Dispatcher.CardAccepted += Proxy.CardAcceptedHandler;
            Dispatcher.CardCharged += Proxy.CardChargedHandler;
            Dispatcher.CardEnabled += Proxy.CardEnabledHandler;
            Dispatcher.CardAuthorizationRequest += Proxy.CardAuthorizationRequestHandler;
            Dispatcher.CardAcceptorReady += Proxy.CardAcceptorReadyHandler;
            Dispatcher.CardValueResponse += Proxy.CardValueReponseHandler;
            Dispatcher.CardAcceptorError += Proxy.CardAcceptorErrorHandler;
            Dispatcher.SimpleDeviceSuccess += Proxy.SimpleDeviceSuccessHandler;
            Dispatcher.SimpleDeviceFailure += Proxy.SimpleDeviceFailureHandler;

            Proxy.LocalStop += delegate { Record("Stop()"); };
            Proxy.LocalPause += delegate(bool printer) { Record("Pause(" + printer + ")"); };
            Proxy.LocalResume += delegate(bool printer) { Record("Resume(" + printer + ")"); };
            Proxy.LocalRequestCompleted += delegate(string name, string response) { Record("RequestCompleted(" + name + "," + response + ")"); };
            Proxy.LocalRequestError += delegate(string name, string response) { Record("RequestError(" + name + "," + response + ")"); };
            Proxy.LocalBillAcceptanceStarted += delegate { Record("BillAcceptanceStarted()"); };
            Proxy.LocalBillAcceptorError += delegate { Record("BillAcceptorError()"); };
            Proxy.LocalCheckPrinted += delegate { Record("CheckPrinted()"); };
            Proxy.LocalPrinterError += delegate { Record("PrinterError()"); };
            Proxy.LocalBillAccepted += delegate(int nominal) { Record("BillAccepted(" + nominal + ")"); };
            Proxy.LocalBillReturned += delegate { Record("BillReturned()"); };
            Proxy.LocalSettingsError += delegate(string description) { Record("SettingsError(" + description + ")"); };
            Proxy.LocalCardAccepted += delegate(string card, string operation) { Record("CardAccepted(" + card + "," + operation + ")"); };
            Proxy.LocalCardCharged += delegate(string card, string operation) { Record("CardCharged(" + card + "," + operation + ")"); };
            Proxy.LocalCardEnabled += delegate(string card) { Record("CardEnabled(" + card + ")"); };
            Proxy.LocalCardAuthorizationRequest += delegate { Record("CardAuthorizationRequest()"); };
            Proxy.LocalCardAcceptorReady += delegate { Record("CardAcceptorReady()"); };
            Proxy.LocalCardValueResponse += delegate(string card, int result) { Record("CardValueResponse(" + card + "," + result + ")"); };
            Proxy.LocalCardAcceptorError += delegate(string description) { Record("CardAcceptorError(" + description + ")"); };
            Proxy.LocalSimpleDeviceSuccess += delegate(string name, string message) { Record("SimpleDeviceSuccess(" + name + "," + message + ")"); };
            Proxy.LocalSimpleDeviceFailure += delegate(string name, string message) { Record("SimpleDeviceFailure(" + name + "," + message + ")"); };
        }

        public IQuavovelRemoteDispatcher Dispatcher { get; private set; }

        public RemoteEventProxy Proxy { get; private set; }

        /// <summary>The calls received so far, in order.</summary>
        public string[] Calls
        {
            get { lock (calls) { return calls.ToArray(); } }
        }

        /// <summary>Waits for a call received, e.g. "Resume(True)"; false when none came in time.</summary>
        public bool WaitFor(string call, int milliseconds = 30000)
        {
            return ServiceHarness.Until(delegate { return Array.IndexOf(Calls, call) >= 0; }, milliseconds);
        }

        /// <summary>Forgets the calls received so far.</summary>
        public void Clear()
        {
            lock (calls) { calls.Clear(); }
        }

        private void Record(string call)
        {
            lock (calls) { calls.Add(call); }
        }
    }
    /// <summary>
    /// A stand-in program (TechnicalServer.exe, PaymentServer.exe, Modem.exe...) run with mono as a person
    /// runs it, until a text of its first output: its orders on standard input, what it printed so far.
    /// </summary>
    public sealed class StandInProcess : IDisposable
    {
        private readonly Process process = new Process();
        private readonly StringBuilder output = new StringBuilder();

        /// <summary>Runs mono with these arguments in the folder (bin/ when null), KIOSK_DEVICES set when given.</summary>
        public StandInProcess(string arguments, string ready, string folder = null, string devices = null)
        {
            process.StartInfo = new ProcessStartInfo("mono", arguments);
            process.StartInfo.WorkingDirectory = folder ?? ServiceHarness.BinFolder;
            if (devices != null)
            {
                process.StartInfo.EnvironmentVariables["KIOSK_DEVICES"] = devices;
            }
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.StandardOutputEncoding = Encoding.UTF8;
            process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e) { lock (output) { output.AppendLine(e.Data); } };
            process.Start();
            process.BeginOutputReadLine();
            if (!WaitFor(ready))
            {
                Dispose();
                throw new InvalidOperationException("mono " + arguments + " did not print '" + ready + "': " + Output);
            }
        }

        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        /// <summary>A line on the program's standard input.</summary>
        public void Order(string order)
        {
            process.StandardInput.WriteLine(order);
            process.StandardInput.Flush();
        }

        public bool WaitFor(string text, int milliseconds = 20000)
        {
            return ServiceHarness.Until(delegate { return Output.Contains(text); }, milliseconds);
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }
}
