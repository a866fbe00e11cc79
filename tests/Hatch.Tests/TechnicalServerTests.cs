using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using Service.Tests;
using Xunit;

namespace Hatch.Tests
{
    /// <summary>
    /// The jobs of LarusTechnicalServerAdapter, run through the service (ServiceHarness, with the test bill
    /// acceptor and printer of TestDevices.cs in the slots) against the stand-in server TechnicalServer.exe,
    /// run as a person runs it, on a free port.
    /// </summary>
    public class TechnicalServerTests
    {
        /// <summary>
        /// privateKeyConfig chooses where the adapter's PrivateKey comes from. The default is the
        /// service's own config; the wrong-key test passes the server's config instead.
        /// </summary>
        private static ServiceHarness CreateService(int port, int pingTimeout, string privateKeyConfig = "QuavovelService.exe.config")
        {
            ServiceHarness service = new ServiceHarness();
            XmlDocument shipped = new XmlDocument();
            shipped.Load(Path.Combine(ServiceHarness.BinFolder, "QuavovelService.exe.config"));
            XmlNode node = shipped.SelectSingleNode("configuration/Quavovel/Adapters/TechnicalServer");
            node.SelectSingleNode("Port").InnerText = port.ToString();
            node.SelectSingleNode("PingTimeout").InnerText = pingTimeout.ToString();
            // Short sleep and ping settings keep each test's waits small.
            node.SelectSingleNode("SleepTimeout").InnerText = "1";
            XmlDocument keys = new XmlDocument();
            keys.Load(Path.Combine(ServiceHarness.BinFolder, privateKeyConfig));
            // The first PrivateKey element anywhere in that config replaces the content of the
            // adapter's PrivateKey.
            node.SelectSingleNode("PrivateKey").InnerXml = keys.SelectSingleNode("//PrivateKey").InnerXml;
            // Every node is set before Start is called, so the service starts with the test's
            // settings.
            service.SetNode("Quavovel/Adapters/TechnicalServer", node.OuterXml);
            service.SetNode("Quavovel/Adapters/Printer", "<Printer assembly=\"Hatch.Tests\" />");
            service.SetNode("Quavovel/Adapters/BillAcceptor", "<BillAcceptor assembly=\"Hatch.Tests\" />");
            service.Start();
            return service;
        }

        private static int QueuedPackets(ServiceHarness service)
        {
            return Directory.GetFiles(service.WorkingFolder, "Larus_Packet_*").Length;
        }

        [Fact]
        public void TheTerminalsStateAndItsSecurityEventsReachTheServerAlsoWhenItComesUpLater()
        {
            int port = ServiceHarness.FreePort();
            // No server is running yet, so everything the adapter sends in this block has to wait
            // in the queue.
            using (ServiceHarness service = CreateService(port, 1))
            {
                FrontEndClient frontEnd = service.ConnectFrontEnd();
                frontEnd.Dispatcher.InterfaceConnected();
                frontEnd.Dispatcher.BeginSession();
                frontEnd.Dispatcher.EnableBillAcceptor("");
                service.Run(Insert500);
                Assert.True(frontEnd.WaitFor("BillAccepted(500)"));
                frontEnd.Dispatcher.EndSession();
                service.Command(0xA0);
                service.Command(0xA1);
                service.Run(OpenStacker);
                // Four packets must be queued before the server exists; this is the number the
                // server later logs by type.
                Assert.True(ServiceHarness.Until(delegate { return QueuedPackets(service) == 4; }));

                // The server comes up only now, while the service keeps running, so it can only
                // receive the events that were queued earlier.
                using (StandInProcess server = new StandInProcess("TechnicalServer.exe " + port, "listening"))
                {
                    foreach (string type in new[] { "TerminalOpeningSecutiry", "TerminalInclinationSecutiry", "BillAccepterOpenedSecutiry", "CashCollectionSecutiry" })
                    {
                        Assert.True(server.WaitFor("Тип сообщения терминала '" + type + "'"), type);
                    }
                    // The collection line shows the single 500 note inserted by Insert500.
                    Assert.Contains("количество купюр '1', сумма '500'", server.Output);
                    Assert.True(server.WaitFor("платежей сегодня '1'"));
                    Assert.True(server.WaitFor("Процент заполнения купюро-приемника"));
                    // Once the packets are delivered, their files are removed and the queue count
                    // drops to zero.
                    Assert.True(ServiceHarness.Until(delegate { return QueuedPackets(service) == 0; }));
                }
            }
        }

        [Fact]
        public void TheServerDisablesTheTerminalAndEnablesItAgain()
        {
            int port = ServiceHarness.FreePort();
            // Here the server is started before the service, so the adapter reaches it on its
            // first attempt.
            using (StandInProcess server = new StandInProcess("TechnicalServer.exe " + port, "listening"))
            using (ServiceHarness service = CreateService(port, 1))
            {
                FrontEndClient frontEnd = service.ConnectFrontEnd();
                frontEnd.Dispatcher.InterfaceConnected();
                // The test waits until the server has logged the enabled state, then clears the
                // front end's calls so only calls after the order are seen.
                Assert.True(server.WaitFor("(заблокирован/разблокирован) 'True'"));
                frontEnd.Clear();

                // A disable order reaches the front end as Pause(True), and the server then sees
                // the state as False.
                server.Order("disable");
                Assert.True(frontEnd.WaitFor("Pause(True)"));
                Assert.True(server.WaitFor("(заблокирован/разблокирован) 'False'"));

                server.Order("enable");
                Assert.True(frontEnd.WaitFor("Resume(True)"));
            }
        }

        [Fact]
        public void TheServerOrdersARebootThatIsAskedOnceAndReportedDoneAfterTheRestart()
        {
            int port = ServiceHarness.FreePort();
            using (StandInProcess server = new StandInProcess("TechnicalServer.exe " + port, "listening"))
            using (ServiceHarness service = CreateService(port, 3))
            {
                server.Order("reboot");
                // A non-empty Reboot output means the reboot was asked for; this wait allows 20000
                // instead of the default.
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("Reboot") != string.Empty; }, 20000));
                // Stopping before anything is reported shows that "done" is not sent before the
                // restart.
                service.Stop();
                Assert.DoesNotContain(" done.", server.Output);

                // After the restart the server receives "done", and the Reboot output still holds
                // a single line, so the reboot was asked for only once.
                service.Start();
                Assert.True(server.WaitFor(" done."));
                Assert.Equal("ExitWindowsEx reboot force\n", service.DeviceOutput("Reboot"));
            }
        }

        [Fact]
        public void ARequestUnderAnotherKeyIsRefusedAndStaysQueued()
        {
            int port = ServiceHarness.FreePort();
            using (StandInProcess server = new StandInProcess("TechnicalServer.exe " + port, "listening"))
            using (ServiceHarness service = CreateService(port, 1, "TechnicalServer.exe.config"))
            {
                service.Command(0xA1);
                Assert.True(server.WaitFor("Refused a request: wrong key or signature."));
                // The refused packet is not dropped: one file is still queued.
                Assert.Equal(1, QueuedPackets(service));
                Assert.DoesNotContain("Terminal ", server.Output);
            }
        }

        /// <summary>
        /// These are handed to service.Run and act on TestBillAcceptor.Current, the test bill
        /// acceptor in the service's slot.
        /// </summary>
        private static void Insert500()
        {
            TestBillAcceptor.Current.Insert(500);
        }

        private static void OpenStacker()
        {
            TestBillAcceptor.Current.OpenStacker();
        }
    }
}
