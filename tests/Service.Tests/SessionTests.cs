/*
 * Drives the service end to end through a connected front end. Each test starts a ServiceHarness
 * with test devices in the adapter slots, calls the front end's dispatcher and waits for the
 * callbacks the service sends back. It then checks the service log, the files the devices write
 * and the counter files in the working folder. Device events are raised by static helpers handed
 * to service.Run. Slots must be set before Start, and a session is opened with InterfaceConnected,
 * BeginSession and EnableBillAcceptor in that order.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Service.Tests
{
    public class SessionTests
    {
        [Fact]
        public void AFrontEndDrivesASessionThroughRemoting()
        {
            using (ServiceHarness service = StartTests.WithEmptyAdapters())
            {
                // Only the printer slot gets the test printer; the bill acceptor slot keeps the
                // empty adapter from WithEmptyAdapters, so this test has no TestBillAcceptor
                // output to check.
                service.SetNode("Quavovel/Adapters/Printer", "<Printer assembly=\"Service.Tests\" />");
                service.Start();
                FrontEndClient frontEnd = service.ConnectFrontEnd();

                frontEnd.Dispatcher.InterfaceConnected();
                // WaitFor returns false if the callback never arrives; the test waits for this
                // Resume(True) before it begins the session.
                Assert.True(frontEnd.WaitFor("Resume(True)"));
                frontEnd.Dispatcher.BeginSession();
                frontEnd.Dispatcher.EnableBillAcceptor("5000");
                // The parameters are semicolon-separated key=value pairs. The asserts below show
                // Account landing in the Счет line, while Service and Sum become the sale line
                // that TestCheck.AddSale writes as name, quantity 1, " x " and price.
                frontEnd.Dispatcher.PrintCheck("PaymentCheck", "Service=Связь;Account=12345;Sum=100;");
                Assert.True(frontEnd.WaitFor("CheckPrinted()"));
                // An unknown check type is not printed: the front end gets a SettingsError
                // carrying the message, then Pause(True).
                frontEnd.Dispatcher.PrintCheck("NoSuchCheck", "");
                Assert.True(frontEnd.WaitFor("SettingsError(Не найден чек типа NoSuchCheck.)"));
                Assert.True(frontEnd.WaitFor("Pause(True)"));
                frontEnd.Dispatcher.EndSession();

                Assert.Contains("Вызов метода AcceptBill.", service.Log());
                string printed = service.DeviceOutput("TestPrinter");
                // The terminal's parameters, the date and the front end's values fill the template.
                Assert.Contains("Наименование фирмы [bold]\n", printed);
                Assert.Contains("Терминал 007, Адрес терминала\n", printed);
                // ToString("d") is the short date of the current culture, so the expected text
                // follows the machine that runs the test.
                Assert.Contains(DateTime.Now.ToString("d") + " ", printed);
                Assert.Contains("Счет: 12345\n", printed);
                Assert.Contains("Связь 1 x 100\n", printed);
                // The output ends with CloseCheck, so closing the check is the last printer call
                // of the session.
                Assert.EndsWith("CloseCheck\n", printed);
            }
        }

        [Fact]
        public void ABillIsAcceptedAndAForbiddenOneReturned()
        {
            using (ServiceHarness service = StartWithTestDevices("<Printer assembly=\"Service.Tests\" />"))
            {
                // Forbidden nominals are passed as a semicolon-separated list, here 500 and 1000.
                FrontEndClient frontEnd = BeginSession(service, "500;1000");

                service.Run(Insert100);
                Assert.True(frontEnd.WaitFor("BillAccepted(100)"));
                // After the allowed 100 note is reported, acceptance starts again for the next
                // note.
                Assert.True(frontEnd.WaitFor("BillAcceptanceStarted()"));
                // 500 is in the forbidden list, so this note is returned rather than accepted.
                service.Run(Insert500);
                Assert.True(frontEnd.WaitFor("BillReturned()"));
                frontEnd.Dispatcher.EndSession();

                // TestBillAcceptor completes each command at once by raising its done event, so
                // this is the exact order: Reset, AcceptBill, Stack for the 100 note, Return for
                // the 500 note, then Disable when the session ends.
                Assert.Equal("Reset\nAcceptBill\nStack\nReturn\nDisable\n", service.DeviceOutput("TestBillAcceptor"));
                Assert.Contains("Зарегистрировано событие платежа с вложенной суммой 100 рублей.", service.Log());
                // collector.xml counts only stacked notes, so the returned 500 leaves Nominal500
                // at 0.
                Assert.Contains("Nominal100=\"1\" Nominal500=\"0\"", File.ReadAllText(Path.Combine(service.WorkingFolder, "collector.xml")));
            }
        }

        [Fact]
        public void APrinterThatCannotOpenACheckReturnsTheBillAndTheSessionEndsInPause()
        {
            // openCheck="false" makes TestPrinter.OpenCheck return false.
            using (ServiceHarness service = StartWithTestDevices("<Printer assembly=\"Service.Tests\" openCheck=\"false\" />"))
            {
                FrontEndClient frontEnd = BeginSession(service, "");

                service.Run(Insert100);
                // A note for which no check can be opened is returned and never accepted, as the
                // DoesNotContain on the front end's calls confirms.
                Assert.True(frontEnd.WaitFor("BillReturned()"));
                frontEnd.Dispatcher.EndSession();

                Assert.True(frontEnd.WaitFor("Pause(True)"));
                Assert.DoesNotContain("BillAccepted(100)", frontEnd.Calls);
                Assert.Contains("Терминал недоступен.", service.Log());
            }
        }

        [Fact]
        public void ACollectionPrintsItsCheckLogsItAndEmptiesTheCounters()
        {
            using (ServiceHarness service = StartWithTestDevices("<Printer assembly=\"Service.Tests\" />"))
            {
                FrontEndClient frontEnd = BeginSession(service, "");
                service.Run(Insert100);
                service.Run(Insert500);
                frontEnd.Dispatcher.EndSession();

                // Opening the stacker raises StackerOpenError, which the service handles as a
                // collection and pauses the front end; closing it raises Disabled, and the front
                // end resumes.
                service.Run(OpenStacker);
                Assert.True(frontEnd.WaitFor("Pause(True)"));
                service.Run(CloseStacker);
                Assert.True(frontEnd.WaitFor("Resume(True)"));

                string printed = service.DeviceOutput("TestPrinter");
                Assert.Contains("Инкассация № 1 [bold]\n", printed);
                Assert.Contains("Купюр              2\n", printed);
                Assert.Contains("Сумма            600 [bold]\n", printed);
                Assert.Contains("Зарегистрировано событие инкассации с суммой 600 рублей и количеством купюр 2 штук.", service.Log());
                Assert.Contains("Зарегистрировано событие закрытия купюроприемника.", service.Log());
                // The regex removes whitespace between tags, so the assertion holds however the
                // log file is indented.
                string log = Regex.Replace(File.ReadAllText(Path.Combine(service.WorkingFolder, "collector_log.xml")), ">\\s+<", "><");
                Assert.Contains("collectionNumber=\"1\" accumulativeTotal=\"600\"><Nominal100 count=\"1\" sum=\"100\" /><Nominal500 count=\"1\" sum=\"500\" />"
                    + "<Nominal1000 count=\"0\" sum=\"0\" /><Total count=\"2\" sum=\"600\" /></Collection>", log);
                // After the collection the per-nominal counters are back to 0, while
                // collectionNumber stays at 1 and accumulativeTotal at 600, that is 100 + 500.
                Assert.Contains("<Collector collectionNumber=\"1\" accumulativeTotal=\"600\" Nominal100=\"0\" Nominal500=\"0\" Nominal1000=\"0\"",
                    File.ReadAllText(Path.Combine(service.WorkingFolder, "collector.xml")));
            }
        }

        [Fact]
        public void WithoutAPrinterASessionAndACollectionStillEnd()
        {
            // fail="true" makes TestPrinter.Initialize throw PrinterInitializationException, yet
            // the service still starts and takes notes.
            using (ServiceHarness service = StartWithTestDevices("<Printer assembly=\"Service.Tests\" fail=\"true\" />"))
            {
                FrontEndClient frontEnd = BeginSession(service, "");
                service.Run(Insert100);
                Assert.True(frontEnd.WaitFor("BillAccepted(100)"));
                frontEnd.Dispatcher.EndSession();
                service.Run(OpenStacker);

                Assert.Contains("Зарегистрировано событие платежа с вложенной суммой 100 рублей.", service.Log());
                Assert.Contains("Зарегистрировано событие инкассации с суммой 100 рублей и количеством купюр 1 штук.", service.Log());
                // Without a printer the pause arrives with False, not the True seen in the other
                // tests.
                Assert.True(frontEnd.WaitFor("Pause(False)"));
            }
        }

        [Fact]
        public void ARebootAskedForInASessionIsDoneWhenItEnds()
        {
            using (ServiceHarness service = StartWithTestDevices("<Printer assembly=\"Service.Tests\" />"))
            {
                FrontEndClient frontEnd = BeginSession(service, "");
                // The reboot request comes during the session; the empty Reboot output shows that
                // it is held back.
                service.Run(RequestReboot);
                Assert.Equal(string.Empty, service.DeviceOutput("Reboot"));

                frontEnd.Dispatcher.EndSession();

                // Ending the session carries out the held request as a forced reboot, recorded in
                // the Reboot output.
                Assert.Equal("ExitWindowsEx reboot force\n", service.DeviceOutput("Reboot"));
                Assert.True(frontEnd.WaitFor("Pause(True)"));
            }
        }

        /// <summary>
        /// Puts the given printer node and the test bill acceptor over the empty adapters and
        /// starts the service; the caller owns the harness and must dispose it.
        /// </summary>
        private static ServiceHarness StartWithTestDevices(string printer)
        {
            ServiceHarness service = StartTests.WithEmptyAdapters();
            service.SetNode("Quavovel/Adapters/Printer", printer);
            service.SetNode("Quavovel/Adapters/BillAcceptor", "<BillAcceptor assembly=\"Service.Tests\" />");
            service.Start();
            return service;
        }

        /// <summary>
        /// Opens a session in the same order as the first test and returns without waiting for
        /// Resume; an empty forbiddenNominals forbids nothing.
        /// </summary>
        private static FrontEndClient BeginSession(ServiceHarness service, string forbiddenNominals)
        {
            FrontEndClient frontEnd = service.ConnectFrontEnd();
            frontEnd.Dispatcher.InterfaceConnected();
            frontEnd.Dispatcher.BeginSession();
            frontEnd.Dispatcher.EnableBillAcceptor(forbiddenNominals);
            return frontEnd;
        }

        /// <summary>
        /// service.Run runs these helpers inside the service's AppDomain. A static field such as
        /// TestBillAcceptor.Current holds a separate value in each AppDomain, so only there does it
        /// refer to the device the service loaded.
        /// </summary>
        private static void Insert100()
        {
            TestBillAcceptor.Current.Insert(100);
        }

        private static void Insert500()
        {
            TestBillAcceptor.Current.Insert(500);
        }

        private static void OpenStacker()
        {
            TestBillAcceptor.Current.OpenStacker();
        }

        private static void RequestReboot()
        {
            TestBillAcceptor.Current.RequestReboot();
        }

        private static void CloseStacker()
        {
            TestBillAcceptor.Current.CloseStacker();
        }
    }
}
