/*
 * Drives the cash jobs through a started service. BeginSession connects the front end, enables the
 * bill validator with a list of forbidden nominals and waits until the validator reports enabled.
 * Each test then feeds validator commands through DeviceInput and awaits front-end callbacks.
 * Results are read from the validator and fiscal printer output, from the counter files
 * collector.xml and collector_log.xml in the working folder, and from the service log.
 */
using System;
using System.IO;
using Service.Tests;
using Xunit;

namespace Cash.Tests
{
    /// <summary>
    /// The cash jobs through the service as its host joins it: the shipped config, whose bill acceptor is
    /// DraroVan on the validator stand-in fed through BillValidator.input, the test acting as the front
    /// end; the checks are printed by the shipped printer, whose stand-in writes them to FiscalPrinter.output.
    /// </summary>
    public class CashTests
    {
        /// <summary>
        /// Returns a harness that is already started; the caller's using block disposes of it.
        /// </summary>
        private static ServiceHarness Start()
        {
            ServiceHarness service = new ServiceHarness();
            service.Start();
            return service;
        }

        /// <summary>
        /// forbiddenNominals is a semicolon-separated list such as 500;1000, and an empty string
        /// forbids none. Waiting for the trailing enabled line means notes inserted afterwards find
        /// the validator accepting.
        /// </summary>
        private static FrontEndClient BeginSession(ServiceHarness service, string forbiddenNominals)
        {
            FrontEndClient frontEnd = service.ConnectFrontEnd();
            frontEnd.Dispatcher.InterfaceConnected();
            Assert.True(frontEnd.WaitFor("Resume(True)"));
            frontEnd.Dispatcher.BeginSession();
            frontEnd.Dispatcher.EnableBillAcceptor(forbiddenNominals);
            Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("BillValidator").EndsWith("enabled\n"); }));
            return frontEnd;
        }

        /// <summary>
        /// Reads the counter file afresh on every call, so each assert sees the file as it stands
        /// at that moment.
        /// </summary>
        private static string Collector(ServiceHarness service, string file)
        {
            return File.ReadAllText(Path.Combine(service.WorkingFolder, file));
        }

        [Fact]
        public void NotesAreStackedCountedAndShownAndTheSessionEndsWithThePaymentCheck()
        {
            using (ServiceHarness service = Start())
            {
                // Only 5000 is forbidden here, so both the 100 and the 50 are accepted.
                FrontEndClient frontEnd = BeginSession(service, "5000");
                service.DeviceInput("BillValidator", "insert 100");
                Assert.True(frontEnd.WaitFor("BillAccepted(100)"));
                service.DeviceInput("BillValidator", "insert 50");
                Assert.True(frontEnd.WaitFor("BillAccepted(50)"));
                // As the shipped interface ends a paid session.
                frontEnd.Dispatcher.DisableBillAcceptor();
                // The check sum of 150.00 equals the two notes, 100 + 50, and the same figure
                // appears on the printed CloseCheck line.
                frontEnd.Dispatcher.PrintCheck("PaymentCheck", "Service=Связь;Account=12345;Sum=150.00;");
                Assert.True(frontEnd.WaitFor("CheckPrinted()"));
                frontEnd.Dispatcher.EndSession();

                // Polling for the trailing disabled line confirms that DisableBillAcceptor reached
                // the validator before its output is checked.
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("BillValidator").EndsWith("disabled\n"); }));
                Assert.Contains("stacked 100\n", service.DeviceOutput("BillValidator"));
                Assert.Contains("stacked 50\n", service.DeviceOutput("BillValidator"));
                // collector.xml keeps one count per nominal, so stacking each note once gives 1
                // for both 50 and 100.
                Assert.Contains("Nominal50=\"1\" Nominal100=\"1\"", Collector(service, "collector.xml"));
                Assert.Contains("Sale 1 x 150.00: Связь\nCloseCheck 150.00", service.DeviceOutput("FiscalPrinter"));
            }
        }

        [Fact]
        public void AForbiddenNoteIsReturned()
        {
            using (ServiceHarness service = Start())
            {
                // 500 is in the forbidden list, so inserting it is answered with BillReturned()
                // instead of BillAccepted.
                FrontEndClient frontEnd = BeginSession(service, "500;1000");
                service.DeviceInput("BillValidator", "insert 500");
                Assert.True(frontEnd.WaitFor("BillReturned()"));

                Assert.Contains("returning 500\n", service.DeviceOutput("BillValidator"));
                Assert.DoesNotContain("stacked", service.DeviceOutput("BillValidator"));
                Assert.DoesNotContain("BillAccepted(500)", frontEnd.Calls);
                // The counter for a returned note stays at 0.
                Assert.Contains("Nominal500=\"0\"", Collector(service, "collector.xml"));
            }
        }

        [Fact]
        public void OpeningTheStackerPrintsTheCollectionCheckAndResetsTheCountersUntilItIsBack()
        {
            using (ServiceHarness service = Start())
            {
                FrontEndClient frontEnd = BeginSession(service, "");
                service.DeviceInput("BillValidator", "insert 500");
                Assert.True(frontEnd.WaitFor("BillAccepted(500)"));
                frontEnd.Dispatcher.EndSession();
                // Clear drops the earlier Resume(True) from BeginSession, so the wait after close
                // can only match the resume that follows the collection.
                frontEnd.Clear();

                // Opening the stacker pauses the terminal and prints a collection check numbered 1
                // over the 500 stacked in this session.
                service.DeviceInput("BillValidator", "open");
                Assert.True(frontEnd.WaitFor("Pause(True)"));
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("FiscalPrinter").Contains("Инкассация"); }));
                string check = service.DeviceOutput("FiscalPrinter");
                Assert.Contains("Инкассация № 1\n", check);
                Assert.Contains("Сумма            500\n", check);
                // After the collection, collector.xml is reset to 0, while collector_log.xml keeps
                // the collected count of 1 and sum of 500.
                Assert.Contains("Nominal500=\"0\"", Collector(service, "collector.xml"));
                Assert.Contains("<Nominal500 count=\"1\" sum=\"500\"", Collector(service, "collector_log.xml"));
                Assert.Contains("Обработка события 'collect'", service.Log());

                // Closing the stacker again resumes the terminal.
                service.DeviceInput("BillValidator", "close");
                Assert.True(frontEnd.WaitFor("Resume(True)"));
            }
        }

        [Fact]
        public void AJamIsShownAndPausesTheTerminalUntilTheNoteIsTakenOut()
        {
            using (ServiceHarness service = Start())
            {
                FrontEndClient frontEnd = BeginSession(service, "");
                // A jam is reported as BillAcceptorError(), and Pause(True) is awaited only after
                // EndSession.
                service.DeviceInput("BillValidator", "jam");
                Assert.True(frontEnd.WaitFor("BillAcceptorError()"));
                frontEnd.Dispatcher.EndSession();
                Assert.True(frontEnd.WaitFor("Pause(True)"));
                // Clear removes the earlier Resume(True), so the wait below matches only the
                // resume that follows clear.
                frontEnd.Clear();

                service.DeviceInput("BillValidator", "clear");
                Assert.True(frontEnd.WaitFor("Resume(True)"));
            }
        }

        [Fact]
        public void AFullStackerIsShownAndPausesTheTerminalUntilItIsEmptied()
        {
            using (ServiceHarness service = Start())
            {
                FrontEndClient frontEnd = BeginSession(service, "");
                // A full stacker is reported the same way as a jam, and only a collection, opening
                // and then closing the stacker, resumes the terminal.
                service.DeviceInput("BillValidator", "full");
                Assert.True(frontEnd.WaitFor("BillAcceptorError()"));
                frontEnd.Dispatcher.EndSession();
                Assert.True(frontEnd.WaitFor("Pause(True)"));
                frontEnd.Clear();

                service.DeviceInput("BillValidator", "open");
                // The collection check is numbered 1 because this is the first collection in a
                // freshly started service.
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("FiscalPrinter").Contains("Инкассация № 1"); }));
                service.DeviceInput("BillValidator", "close");
                Assert.True(frontEnd.WaitFor("Resume(True)"));
            }
        }

        [Fact]
        public void ABillAcceptorWithoutItsNominalsStopsTheStart()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                // The node is set before the start. Without its nominals the validator fails to
                // start, and TryStart returns the error text instead of a started service.
                service.SetNode("Quavovel/Adapters/BillAcceptor", "<BillAcceptor assembly=\"DraroVan\" />");
                Assert.Equal("Ошибка инициализации купюроприемника.", service.TryStart());
            }
        }
    }
}
