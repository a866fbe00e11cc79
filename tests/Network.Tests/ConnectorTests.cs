using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using NordeZa;
using Service.Tests;
using Xunit;

namespace Network.Tests
{
    /// <summary>
    /// The jobs of the GPRS connector (038, with 048 Ras), run through the service (ServiceHarness) with
    /// the connector in its slot, against the modem stand-in (Modem.exe, run as a person runs it, its ports
    /// linked in the service's current folder) and the rasapi32 stand-in; the test host has the modem's
    /// control lines stand-in preloaded (Network.Tests.csproj).
    /// </summary>
    public class ConnectorTests
    {
        /// <summary>The connector's node: operators "EntryName COMn PIN", pings to pingHost every second.</summary>
        private static string Connector(int maxConnectionAttempt, string pingHost, params string[] operators)
        {
            StringBuilder connections = new StringBuilder();
            foreach (string op in operators)
            {
                // An operator string must have three space-separated parts: entry name, port, then
                // PIN.
                string[] parts = op.Split(' ');
                connections.Append("<Connection><EntryName>" + parts[0] + "</EntryName><UserName>gdata</UserName><Password>gdata</Password>"
                    + "<PhoneNumber>*99***1#</PhoneNumber><InitCommand>AT+CGDCONT=1,\"IP\",\"internet\"</InitCommand>"
                    + "<PIN>" + parts[2] + "</PIN><ModemComPortNumber>" + parts[1] + "</ModemComPortNumber></Connection>");
            }
            // Pinging every second and allowing two failures makes a dead link show up within a
            // few seconds. The theory test edits this exact text with Replace, so its pieces must
            // stay as they are.
            return "<Connector assembly=\"GprsConnector\" powerResetEnabled=\"false\"><MaxConnectionAttempt>" + maxConnectionAttempt
                + "</MaxConnectionAttempt><Connections>" + connections + "</Connections><Ping><PingHostName>" + pingHost
                + "</PingHostName><PingIntervalTimeout>1</PingIntervalTimeout><PingWaitingTimeout>1</PingWaitingTimeout>"
                + "<PingPacketSize>32</PingPacketSize><PingFailedMaxNumber>2</PingFailedMaxNumber></Ping></Connector>";
        }

        private static ServiceHarness CreateService(string connector)
        {
            ServiceHarness service = new ServiceHarness();
            service.SetNode("Quavovel/Adapters/Connector", connector);
            return service;
        }

        /// <summary>The modem stand-in on the ports ("COM3=1234"), with what a person did at it first.</summary>
        private static StandInProcess StartModems(ServiceHarness service, string ports, params string[] personLines)
        {
            StandInProcess modems = new StandInProcess(Path.Combine(ServiceHarness.BinFolder, "Modem.exe") + " " + ports,
                "quit to stop", service.WorkingFolder, service.DevicesFolder);
            foreach (string line in personLines)
            {
                service.DeviceInput("Modem", line);
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("Modem").Contains(line); }));
            }
            return modems;
        }

        private static bool Until(Func<bool> condition)
        {
            return ServiceHarness.Until(condition, 60000);
        }

        [Fact]
        public void AtStartTheConnectorDialsAndTheTechnicalServersAdapterSendsOnceTheLinkIsUp()
        {
            int port = ServiceHarness.FreePort();
            using (ServiceHarness service = CreateService(Connector(3, "127.0.0.1", "Operator1 COM3 1234")))
            using (StandInProcess server = new StandInProcess("TechnicalServer.exe " + port, "listening", null, service.DevicesFolder))
            using (StartModems(service, "COM3=1234"))
            {
                // The adapter node is pointed at this server's port before Start, just as
                // CreateService does in the Hatch tests.
                XmlDocument shipped = new XmlDocument();
                shipped.Load(Path.Combine(ServiceHarness.BinFolder, "QuavovelService.exe.config"));
                XmlNode technicalServer = shipped.SelectSingleNode("configuration/Quavovel/Adapters/TechnicalServer");
                technicalServer.SelectSingleNode("Port").InnerText = port.ToString();
                technicalServer.SelectSingleNode("PingTimeout").InnerText = "1";
                technicalServer.SelectSingleNode("SleepTimeout").InnerText = "1";
                service.SetNode("Quavovel/Adapters/TechnicalServer", technicalServer.OuterXml);
                service.Start();

                // The modem is reset, the SIM unlocked with its PIN, the network and GPRS checked...
                Assert.True(Until(delegate { return service.DeviceOutput("Modem").Contains("COM3 AT+CGATT=1: OK"); }));
                string modem = service.DeviceOutput("Modem");
                foreach (string step in new[] { "COM3 restart", "AT+CPIN?: +CPIN: SIM PIN; OK", "AT+CPIN=1234: OK", "AT+COPS?: +COPS: 0,0,\"Operator\"; OK" })
                {
                    Assert.Contains(step, modem);
                }
                // ...while the network is not available the technical server hears nothing...
                Assert.DoesNotContain("Состояние терминала", server.Output);
                // ...then the entry is dialled and, once connected, the adapter sends.
                Assert.True(Until(delegate { return service.DeviceOutput("Ras").Contains("connected Operator1"); }));
                Assert.Contains("dial Operator1 number *99***1# user gdata", service.DeviceOutput("Ras"));
                Assert.True(Until(delegate { return server.Output.Contains("Состояние терминала"); }));
                // The pings to this machine are answered: the link stays up.
                Thread.Sleep(3000);
                string ras = service.DeviceOutput("Ras");
                // Only the output after the connected line is searched, so a hangup from any
                // earlier attempt does not count.
                Assert.DoesNotContain("hangup", ras.Substring(ras.IndexOf("connected Operator1")));
            }
        }

        [Fact]
        public void ALostLinkIsClosedAndTheNextOperatorIsDialled()
        {
            // The .invalid domain is reserved and never resolves, so every ping fails and the link
            // is treated as lost.
            using (ServiceHarness service = CreateService(Connector(3, "no.such.host.invalid", "Operator1 COM3 1234", "Operator2 COM4 1234")))
            using (StartModems(service, "COM3=1234 COM4=1234"))
            {
                service.Start();

                // The ping host cannot be reached: the first link is hung up and the other operator dialled.
                Func<string> ras = delegate
                {
                    string output = service.DeviceOutput("Ras");
                    // Before any dial, IndexOf returns -1; Math.Max keeps the whole output instead
                    // of throwing.
                    return output.Substring(Math.Max(0, output.IndexOf("dial ")));
                };
                // More than five pieces means at least five complete lines: dial, connect, hangup,
                // then dial and connect of the other operator.
                Assert.True(Until(delegate { return ras().Split('\n').Length > 5; }));
                string[] lines = ras().Split('\n');
                // Either operator may be dialled first, so the name is taken from the second word
                // of the first line.
                string first = lines[0].Split(' ')[1];
                string next = first == "Operator1" ? "Operator2" : "Operator1";
                Assert.StartsWith("dial " + first + " ", lines[0]);
                Assert.StartsWith("connected " + first + " ", lines[1]);
                Assert.Equal("hangup " + first, lines[2]);
                Assert.StartsWith("dial " + next + " ", lines[3]);
                Assert.StartsWith("connected " + next + " ", lines[4]);
            }
        }

        [Fact]
        public void AFatalSimErrorDropsTheOperatorAndTheNextOneConnects()
        {
            using (ServiceHarness service = CreateService(Connector(3, "127.0.0.1", "Operator1 COM3 1234", "Operator2 COM4 1234")))
            using (StartModems(service, "COM3=1234 COM4=1234", "COM4 sim out"))
            {
                service.Start();

                Assert.True(Until(delegate { return service.DeviceOutput("Ras").Contains("connected Operator1"); }));
                // The COM4 modem answers the PIN query with an error, which is the fatal SIM case.
                Assert.Contains("COM4 AT+CPIN?: +CME ERROR: 10", service.DeviceOutput("Modem"));
                Assert.DoesNotContain("dial Operator2", service.DeviceOutput("Ras"));
                // The log line says the connection is being removed from the list.
                Assert.Contains("Удаляем соединение из списка", service.Log());
            }
        }

        [Fact]
        public void PastMaxConnectionAttemptTheConnectorAsksTheServiceForAReboot()
        {
            // A single allowed attempt, with GPRS lost, uses up the limit at once.
            using (ServiceHarness service = CreateService(Connector(1, "127.0.0.1", "Operator1 COM3 1234")))
            using (StartModems(service, "COM3=1234", "gprs lost"))
            {
                service.Start();

                Assert.True(Until(delegate { return service.DeviceOutput("Reboot").Contains("ExitWindowsEx reboot"); }));
                Assert.Contains("COM3 AT+CGATT=1: +CME ERROR: 148", service.DeviceOutput("Modem"));
                // GPRS never attaches, so no entry is ever dialled before the reboot.
                Assert.DoesNotContain("dial", service.DeviceOutput("Ras"));
            }
        }

        /// <summary>
        /// Each row gives the original text, its faulty replacement, and the text the error message
        /// must contain.
        /// </summary>
        [Theory]
        [InlineData("<PIN>1234</PIN>", "", "PIN")]
        [InlineData("<ModemComPortNumber>COM3</ModemComPortNumber>", "<ModemComPortNumber>COM</ModemComPortNumber>", "COM1")]
        [InlineData("<PingPacketSize>32</PingPacketSize>", "<PingPacketSize>65501</PingPacketSize>", "65500")]
        public void AConfigErrorStopsTheConnectorsInitialization(string setting, string wrong, string message)
        {
            XmlDocument config = new XmlDocument();
            config.LoadXml(Connector(3, "127.0.0.1", "Operator1 COM3 1234").Replace(setting, wrong));

            ConnectorInitializationException error = Assert.Throws<ConnectorInitializationException>(
                delegate { new GprsConnector.Connector().Initialize(config.DocumentElement); });
            Assert.Contains(message, error.Message);
        }
    }
}
