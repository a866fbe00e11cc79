using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using AlriNix;
using Xunit;

// The tests set KIOSK_DEVICES, which the whole process shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cash.Tests
{
    /// <summary>
    /// DraroVan against the validator stand-in, driven through BillValidator.input. Each test has its own
    /// AppDomain, because the adapter keeps one driver a process.
    /// </summary>
    public class BillAcceptorTests : IDisposable
    {
        private readonly string devices = Path.Combine(Path.GetTempPath(), "cash-" + Guid.NewGuid().ToString("N"));
        private readonly AppDomain domain;
        private readonly Acceptor acceptor;

        public BillAcceptorTests()
        {
            Directory.CreateDirectory(devices);
            Environment.SetEnvironmentVariable("KIOSK_DEVICES", devices);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            domain = AppDomain.CreateDomain("acceptor", null, setup);
            acceptor = (Acceptor) domain.CreateInstanceAndUnwrap(typeof(Acceptor).Assembly.FullName, typeof(Acceptor).FullName);
            acceptor.Start("<BillAcceptor assembly=\"DraroVan\"><Nominals><Nominal id=\"3\" value=\"100\"/><Nominal id=\"4\" value=\"500\"/></Nominals></BillAcceptor>", "500");
            acceptor.Call("Reset");
            acceptor.WaitFor("Disabled");
        }

        public void Dispose()
        {
            AppDomain.Unload(domain);
            Directory.Delete(devices, true);
        }

        private void Person(string line)
        {
            File.AppendAllText(Path.Combine(devices, "BillValidator.input"), line + "\n");
        }

        private string Output()
        {
            return File.ReadAllText(Path.Combine(devices, "BillValidator.output"));
        }

        [Fact]
        public void NoteIsStackedAndReportedAtItsConfiguredValue()
        {
            acceptor.Call("AcceptBill");
            acceptor.WaitFor("Enabled");
            Person("insert 3");
            acceptor.WaitFor("StackDone");
            acceptor.Call("Disable");
            acceptor.WaitFor("Disabled");

            Assert.Equal("Disabled Enabled BillAccepted:100 StackDone Disabled", acceptor.Events);
            Assert.Contains("stacked 3", Output());
        }

        [Fact]
        public void ForbiddenNoteIsReturnedAndTheReturnReported()
        {
            acceptor.Call("AcceptBill");
            acceptor.WaitFor("Enabled");
            Person("insert 4");
            acceptor.WaitFor("ReturnDone");
            acceptor.Call("Disable");
            acceptor.WaitFor("Disabled");

            Assert.Equal("Disabled Enabled BillAccepted:500 ReturnDone Disabled", acceptor.Events);
            Assert.Contains("returning 4", Output());
            Assert.DoesNotContain("stacked", Output());
        }

        [Fact]
        public void OpenedStackerIsReportedAndPuttingItBackDisablesTheValidator()
        {
            acceptor.Call("AcceptBill");
            acceptor.WaitFor("Enabled");
            Person("open");
            acceptor.WaitFor("StackerOpenError");
            Person("close");
            acceptor.WaitFor("Disabled Enabled StackerOpenError Disabled");
        }

        [Fact]
        public void JamIsReportedAndClearingItDisablesTheValidator()
        {
            acceptor.Call("AcceptBill");
            acceptor.WaitFor("Enabled");
            Person("jam");
            acceptor.WaitFor("BillJamError");
            Person("clear");
            acceptor.WaitFor("Disabled Enabled BillJamError Disabled");
        }
    }

    /// <summary>
    /// The adapter as the service joins it: created, initialised from its config node, its events
    /// recorded; a forbidden note is returned and any other stacked, from within BillAccepted.
    /// </summary>
    public class Acceptor : MarshalByRefObject
    {
        private readonly List<string> events = new List<string>();
        private IBillAcceptor billAcceptor;
        private string forbidden;

        public void Start(string node, string forbiddenNominal)
        {
            forbidden = forbiddenNominal;
            XmlDocument document = new XmlDocument();
            document.LoadXml(node);
            billAcceptor = new DraroVan.BillAcceptor();
            billAcceptor.Initialize(document.DocumentElement);
            billAcceptor.Disabled += delegate { Add("Disabled"); };
            billAcceptor.Enabled += delegate { Add("Enabled"); };
            billAcceptor.StackDone += delegate { Add("StackDone"); };
            billAcceptor.ReturnDone += delegate { Add("ReturnDone"); };
            billAcceptor.BillJamError += delegate { Add("BillJamError"); };
            billAcceptor.StackerOpenError += delegate { Add("StackerOpenError"); };
            billAcceptor.StackerFullError += delegate { Add("StackerFullError"); };
            billAcceptor.DeviceUnavailableError += delegate(string text) { Add("DeviceUnavailableError:" + text); };
            billAcceptor.FailureError += delegate(string text) { Add("FailureError:" + text); };
            billAcceptor.BillAccepted += delegate(int nominal)
            {
                Add("BillAccepted:" + nominal);
                if (nominal.ToString() == forbidden)
                    billAcceptor.Return();
                else
                    billAcceptor.Stack();
            };
        }

        public void Call(string command)
        {
            typeof(IBillAcceptor).GetMethod(command).Invoke(billAcceptor, null);
        }

        public string Events
        {
            get { lock (events) return string.Join(" ", events.ToArray()); }
        }

        /// <summary>
        /// Waits until the events so far end with the given ones.
        /// </summary>
        public void WaitFor(string tail)
        {
            for (int waited = 0; !Events.EndsWith(tail); waited += 50)
            {
                if (waited > 10000)
                    throw new TimeoutException("Waited for " + tail + "; events: " + Events);
                Thread.Sleep(50);
            }
        }

        private void Add(string name)
        {
            lock (events)
                events.Add(name);
        }
    }
}
