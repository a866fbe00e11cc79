using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Xml;
using PinicolaRemoting;
using RennoVex;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// PinicolaRemoting, as the front end loads it, linked over TCP remoting to the service's
    /// dispatcher (RennoVex) published on a free port of this machine.
    /// </summary>
    [Collection("Front end")]
    public class RemotingTests
    {
        private static readonly List<string> received = new List<string>();

        private static void Note(string what)
        {
            lock (received)
                received.Add(what);
        }

        private static bool Wait(string what)
        {
            for (int i = 0; i < 100; i++)
            {
                lock (received)
                    if (received.Contains(what))
                        return true;
                Thread.Sleep(50);
            }
            return false;
        }

        [Fact]
        public void CommandsReachTheServiceAndItsEventsComeBack()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            IDictionary properties = new Hashtable();
            properties["name"] = "ServiceSide";
            properties["port"] = port;
            properties["bindTo"] = "127.0.0.1";
            ChannelServices.RegisterChannel(new TcpChannel(properties, null, serverProvider), false);
            RemotingServices.Marshal(new QuavovelRemoteDispatcher(), "QuavovelRemoteDispatcher");
            RennoVex.FrontEnd service = new RennoVex.FrontEnd();
            service.BeginSession += delegate { Note("BeginSession"); };
            service.PrintCheck += delegate(string type, string parameters) { Note("PrintCheck " + type + " " + parameters); };
            service.EndSession += delegate { Note("EndSession"); };

            XmlDocument document = new XmlDocument();
            document.LoadXml("<Transport assembly='PinicolaRemoting' url='tcp://127.0.0.1:" + port + "/QuavovelRemoteDispatcher' />");
            PinicolaInteface transport = new PinicolaInteface();
            transport.Initialize(document.DocumentElement);
            transport.Pause += delegate(bool printerAvailable) { Note("Pause " + printerAvailable); };
            transport.BillAccepted += delegate(int nominal) { Note("BillAccepted " + nominal); };

            // Given one after another, the commands reach the service in their order.
            transport.BeginSession();
            transport.PrintCheck("PaymentCheck", "Sum=10.00;");
            transport.EndSession();
            Assert.True(Wait("EndSession"));
            lock (received)
                Assert.Equal(new string[] { "BeginSession", "PrintCheck PaymentCheck Sum=10.00;", "EndSession" }, received.ToArray());

            service.Pause(false);
            Assert.True(Wait("Pause False"));
            service.BillAccepted(500);
            Assert.True(Wait("BillAccepted 500"));
        }
    }
}
