/*
 * Checks the PinicolaRemoting transport against a real service that the service tests'
 * ServiceHarness starts on a free port. The test loads the harness with printer and card-acceptor
 * adapters, then starts the service and initializes the transport from a Transport node that
 * carries the service's URL. Events arrive on other threads, so handlers note them in a locked
 * list that Received polls through ServiceHarness.Until. The order of commands is checked in the
 * service's own log.
 */
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using PinicolaRemoting;
using Service.Tests;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// PinicolaRemoting, the transport that the front end loads, linked to the service (run by the
    /// service tests' harness on a free port) as the front end's configuration links it.
    /// </summary>
    [Collection("Front end")]
    public class RemotingTests
    {
        /// <summary>
        /// Written by event handlers on other threads and read by Received, both under a lock on
        /// the list.
        /// </summary>
        private readonly List<string> received = new List<string>();

        private void Note(string what)
        {
            lock (received)
                received.Add(what);
        }

        private bool Received(string what)
        {
            // Waits, through ServiceHarness.Until, until the event has been noted, and returns its
            // result.
            return ServiceHarness.Until(delegate { lock (received) return received.Contains(what); });
        }

        [Fact]
        public void CommandsReachTheServiceInTheirOrderAndItsEventsComeBack()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                // The adapters are set before Start so the service loads them when it starts.
                service.SetNode("Quavovel/Adapters/Printer", "<Printer assembly=\"EmptyPrinter\" />");
                service.SetNode("Quavovel/Adapters/CardAcceptor", "<CardAcceptor assembly=\"EmptyCardAcceptor\" />");
                service.Start();
                XmlDocument node = new XmlDocument();
                node.LoadXml("<Transport assembly='PinicolaRemoting' url='" + service.Url + "' />");
                PinicolaInteface transport = new PinicolaInteface();
                transport.Initialize(node.DocumentElement);
                transport.Resume += delegate(bool printerAvailable) { Note("Resume " + printerAvailable); };
                transport.Pause += delegate(bool printerAvailable) { Note("Pause " + printerAvailable); };
                transport.CheckPrinted += delegate { Note("CheckPrinted"); };
                transport.SettingsError += delegate(string description) { Note("SettingsError " + description); };

                // The test expects connecting to be answered with Resume, with the printer
                // available.
                transport.InterfaceConnected();
                Assert.True(Received("Resume True"));

                // Given one after another, the commands reach the service in their order.
                transport.BeginSession();
                transport.EnableBillAcceptor("");
                transport.PrintCheck("PaymentCheck", "Service=Mobile;Account=9161234567;Sum=100.00;");
                Assert.True(Received("CheckPrinted"));
                transport.EndSession();
                // Waits until EndSession appears in the service log, so the earlier commands are
                // logged too before their positions are compared.
                Assert.True(ServiceHarness.Until(delegate { return service.Log().Contains("воздействие EndSession"); }));
                string log = service.Log();
                Assert.True(log.IndexOf("воздействие BeginSession") < log.IndexOf("воздействие EnableBillAcceptor"));
                Assert.True(log.IndexOf("воздействие EnableBillAcceptor") < log.IndexOf("воздействие PrintCheck"));

                // The test expects a call to an unknown simple device to make the service send
                // Pause with the printer available.
                transport.CallSimpleDevice("NoSuchDevice", "test");
                Assert.True(Received("Pause True"));
            }
        }
    }
}
