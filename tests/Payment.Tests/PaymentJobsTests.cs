/*
 * Runs the service with the shipped config through the test harness and drives it as the front end
 * does, with the payment server adapter pointed at a payment server process on a free local port.
 * StartService edits the adapter's port, buffer size and sleep timeout before Start. It then
 * connects the front end and waits for Resume(True) before beginning a session, so each test
 * starts with the terminal ready. Payments complete to the front end at once and reach the server
 * later, while checks go to the server synchronously and come back as the key and state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Service.Tests;
using Xunit;

// The services of the tests run one at a time (ServiceHarness).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Payment.Tests
{
    /// <summary>
    /// The payment requests as the front end sends them through remoting to the service of the shipped
    /// config (its convertors and BeldeTix), here pointed at the payment server stand-in on a free port.
    /// </summary>
    public class PaymentJobsTests
    {
        /// <summary>
        /// Seconds the payment server spends finishing a payment; passed on its command line and
        /// waited out before the second check.
        /// </summary>
        private const int ProcessingSeconds = 4;

        private static ServiceHarness StartService(int paymentServerPort, out FrontEndClient frontEnd, string bufferSize = "100")
        {
            ServiceHarness service = new ServiceHarness();
            service.Config.SelectSingleNode("configuration/Quavovel/Adapters/PaymentServer/Port").InnerText = paymentServerPort.ToString();
            service.Config.SelectSingleNode("configuration/Quavovel/Adapters/PaymentServer/BufferSize").InnerText = bufferSize;
            service.Config.SelectSingleNode("configuration/Quavovel/Adapters/PaymentServer/SleepTimeout").InnerText = "1";
            service.Start();
            frontEnd = service.ConnectFrontEnd();
            // The service answers InterfaceConnected with Resume(True), and the session is begun
            // only after that.
            frontEnd.Dispatcher.InterfaceConnected();
            Assert.True(frontEnd.WaitFor("Resume(True)"));
            frontEnd.Dispatcher.BeginSession();
            return service;
        }

        private static string NewKey()
        {
            // Builds a 20-character key from the clock's ticks: a shorter tick count is padded
            // with leading '1's and Substring keeps 20 characters, so each test gets a new key.
            return DateTime.Now.Ticks.ToString().PadLeft(20, '1').Substring(0, 20);
        }

        [Fact]
        public void ACustomizablePaymentIsDeliveredAndItsCheckTellsItsState()
        {
            string key = NewKey();
            int port = ServiceHarness.FreePort();
            using (StandInProcess server = StartPaymentServer(port))
            using (ServiceHarness service = StartService(port, out FrontEndClient frontEnd))
            {
                // The payment's reply is empty because it is passed on asynchronously. The
                // server's line later shows net 50, gross 51 and the content without the fields
                // the convertor took out.
                frontEnd.Dispatcher.CreateRequest("CustomizablePayment", "type=pay;provider=2;gross_sum=51.00;net_sum=50.00;key=" + key + ";account=1234567890;");
                Assert.True(frontEnd.WaitFor("RequestCompleted(CustomizablePayment,)"));
                Assert.True(server.WaitFor("Customizable payment " + key + ", attempt 0: 50 (51 paid) to provider 2, content 'account=1234567890'.", 30000));

                // Right after delivery the server reports IN_PROGRESS, and after ProcessingSeconds
                // it reports SUCCEEDED; a key it never received comes back as ERROR.
                frontEnd.Dispatcher.CreateRequest("CustomizablePayment", "type=check;key=" + key);
                Assert.True(frontEnd.WaitFor("RequestCompleted(CustomizablePayment,key=" + key + ";state=IN_PROGRESS)"));
                Thread.Sleep(ProcessingSeconds * 1000);
                frontEnd.Dispatcher.CreateRequest("CustomizablePayment", "type=check;key=" + key);
                Assert.True(frontEnd.WaitFor("RequestCompleted(CustomizablePayment,key=" + key + ";state=SUCCEEDED)"));
                frontEnd.Dispatcher.CreateRequest("CustomizablePayment", "type=check;key=12345678901234567890");
                Assert.True(frontEnd.WaitFor("RequestCompleted(CustomizablePayment,key=12345678901234567890;state=ERROR)"));
            }
        }

        [Fact]
        public void AMobilePaymentIsDeliveredAndItsCheckTellsItsState()
        {
            string key = NewKey();
            int port = ServiceHarness.FreePort();
            using (StandInProcess server = StartPaymentServer(port))
            using (ServiceHarness service = StartService(port, out FrontEndClient frontEnd))
            {
                frontEnd.Dispatcher.CreateRequest("MobilePayment", "provider=1;phone_number=9161234567;gross_sum=150.00;net_sum=150.00;key=" + key + ";");
                Assert.True(frontEnd.WaitFor("RequestCompleted(MobilePayment,)"));
                Assert.True(server.WaitFor("Mobile payment " + key + ", attempt 0: 150 (150 paid) to provider 1, phone 9161234567.", 30000));

                // A mobile request holding only a key is a check, answered with the state name
                // InProgress.
                frontEnd.Dispatcher.CreateRequest("MobilePayment", "key=" + key + ";");
                Assert.True(frontEnd.WaitFor("RequestCompleted(MobilePayment,key=" + key + ";state=InProgress)"));
            }
        }

        [Fact]
        public void MalformedRequestsReachTheFrontEndAsSettingsErrors()
        {
            string key = NewKey();
            int port = ServiceHarness.FreePort();
            using (StandInProcess server = StartPaymentServer(port))
            using (ServiceHarness service = StartService(port, out FrontEndClient frontEnd))
            {
                // Every request here is refused before it reaches the server: a three-character
                // key, a gross sum without decimals, a payment without a gross sum, an unknown
                // type, a four-character mobile key, and an unknown request name.
                foreach (string[] request in new[]
                {
                    new[] { "CustomizablePayment", "type=check;key=123" },
                    new[] { "CustomizablePayment", "type=pay;provider=2;gross_sum=51;net_sum=50.00;key=" + key },
                    new[] { "CustomizablePayment", "type=pay;provider=2;net_sum=50.00;key=" + key },
                    new[] { "CustomizablePayment", "type=refund;key=" + key },
                    new[] { "MobilePayment", "provider=1;phone_number=9161234567;gross_sum=150.00;net_sum=150.00;key=1234;" },
                    new[] { "Refund", "key=" + key },
                })
                {
                    // Clearing first makes the search below see only this request's calls; each
                    // SettingsError is followed by Pause(True).
                    frontEnd.Clear();
                    frontEnd.Dispatcher.CreateRequest(request[0], request[1]);
                    Assert.True(ServiceHarness.Until(delegate { return Array.Exists(frontEnd.Calls, call => call.StartsWith("SettingsError(")); }), request[1]);
                    Assert.True(frontEnd.WaitFor("Pause(True)"));
                }
                // The server printed no payment line, so none of these requests was sent.
                Assert.DoesNotContain(" payment ", server.Output);
            }
        }

        [Fact]
        public void WithTheServerDownACheckFailsAndAPaymentWaitsForTheServer()
        {
            string key = NewKey();
            int port = ServiceHarness.FreePort();
            using (ServiceHarness service = StartService(port, out FrontEndClient frontEnd))
            {
                // With nothing listening, the synchronous check fails as a transfer error. The
                // payment still completes to the front end and is kept as one Obretor_Packet_ file
                // in the working folder.
                frontEnd.Dispatcher.CreateRequest("CustomizablePayment", "type=check;key=" + key);
                Assert.True(frontEnd.WaitFor("RequestError(CustomizablePayment,Ошибка передачи синхронного запроса.)"));
                frontEnd.Dispatcher.CreateRequest("CustomizablePayment", "type=pay;provider=2;gross_sum=51.00;net_sum=50.00;key=" + key);
                Assert.True(frontEnd.WaitFor("RequestCompleted(CustomizablePayment,)"));
                // Gives the service time to write the packet file before it is counted.
                Thread.Sleep(2000);
                Assert.Single(Directory.GetFiles(service.WorkingFolder, "Obretor_Packet_*"));

                using (StandInProcess server = StartPaymentServer(port))
                {
                    Assert.True(server.WaitFor("Customizable payment " + key + ", attempt ", 30000));
                    // Once the server takes the payment its packet file is removed, and a check
                    // then reports IN_PROGRESS.
                    Assert.True(ServiceHarness.Until(delegate { return Directory.GetFiles(service.WorkingFolder, "Obretor_Packet_*").Length == 0; }));
                    frontEnd.Dispatcher.CreateRequest("CustomizablePayment", "type=check;key=" + key);
                    Assert.True(frontEnd.WaitFor("RequestCompleted(CustomizablePayment,key=" + key + ";state=IN_PROGRESS)"));
                }
            }
        }

        [Fact]
        public void AFullPaymentBufferPausesTheTerminalUntilTheServerTakesThePayment()
        {
            string key = NewKey();
            int port = ServiceHarness.FreePort();
            // A buffer size of 1: the single payment fills it, so ending the session pauses the
            // terminal, and it resumes only when the server takes the payment.
            using (ServiceHarness service = StartService(port, out FrontEndClient frontEnd, "1"))
            {
                frontEnd.Dispatcher.CreateRequest("MobilePayment", "provider=1;phone_number=9161234567;gross_sum=150.00;net_sum=150.00;key=" + key + ";");
                Assert.True(frontEnd.WaitFor("RequestCompleted(MobilePayment,)"));
                // Clearing makes sure the Pause(True) found comes after EndSession.
                frontEnd.Clear();
                frontEnd.Dispatcher.EndSession();
                Assert.True(frontEnd.WaitFor("Pause(True)"));

                using (StandInProcess server = StartPaymentServer(port))
                {
                    Assert.True(server.WaitFor("Mobile payment " + key + ", attempt ", 30000));
                    Assert.True(frontEnd.WaitFor("Resume(True)"));
                }
            }
        }

        /// <summary>The payment server stand-in run from bin/ on a port, its printed lines collected.</summary>
        private static StandInProcess StartPaymentServer(int port)
        {
            // The arguments are the port and ProcessingSeconds; the second string is the line the
            // server prints once it listens.
            return new StandInProcess("PaymentServer.exe " + port + " " + ProcessingSeconds, "Payment server listening on 127.0.0.1:" + port);
        }
    }
}
