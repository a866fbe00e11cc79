/*
 * Runs the service through the test harness and prints in answer to the front end's requests. The
 * printer is the fiscal printer of the shipped config or, when Start is given settings, the
 * Windows printer, alongside the DraroVan bill acceptor on its validator device files.
 * BeginSession must run before any payment, because it enables the bill acceptor and waits for its
 * automaton to reach EnabledState. PayAndPrint inserts the note of nominal 3, worth 100, and asks
 * for the PaymentCheck template. Tests then read the printer's output lines and the service log.
 */
using System;
using Service.Tests;
using Xunit;

namespace Printing.Tests
{
    /// <summary>
    /// The printing jobs through the service as its host joins it, with the shipped config (the fiscal
    /// printer) or the Windows printer in the Printer slot, the bill acceptor DraroVan on its validator
    /// stand-in, the empty technical server adapter, and the test acting as the front end.
    /// </summary>
    public class ServicePrintingTests
    {
        private static ServiceHarness Start(string printer)
        {
            ServiceHarness service = new ServiceHarness();
            // A null printer keeps the shipped config's Printer node, the fiscal printer.
            if (printer != null)
                service.SetNode("Quavovel/Adapters/Printer", printer);
            // The technical server adapter that logs what it is told.
            service.SetNode("Quavovel/Adapters/TechnicalServer", "<TechnicalServer assembly=\"EmptyTechnicalServerAdapter\" />");
            // Nominal id 3 is worth 100, so the validator's 'insert 3' becomes BillAccepted(100).
            service.SetNode("Quavovel/Adapters/BillAcceptor",
                "<BillAcceptor assembly=\"DraroVan\"><Nominals><Nominal id=\"3\" value=\"100\"/></Nominals></BillAcceptor>");
            service.Start();
            return service;
        }

        private static FrontEndClient BeginSession(ServiceHarness service)
        {
            FrontEndClient frontEnd = service.ConnectFrontEnd();
            frontEnd.Dispatcher.InterfaceConnected();
            Assert.True(frontEnd.WaitFor("Resume(True)"));
            frontEnd.Dispatcher.BeginSession();
            frontEnd.Dispatcher.EnableBillAcceptor("");
            // Notes are taken once the service's bill acceptor automaton is enabled.
            Assert.True(ServiceHarness.Until(delegate { return service.Log().Contains(
                "BillAcceptorAutomaton.StateMachineBase - Переход из состояния DisabledState в состояние EnabledState"); }));
            return frontEnd;
        }

        private static void PayAndPrint(ServiceHarness service, FrontEndClient frontEnd)
        {
            service.DeviceInput("BillValidator", "insert 3");
            Assert.True(frontEnd.WaitFor("BillAccepted(100)"));
            // The template's values travel as semicolon-separated pairs; the printed check shows
            // the account and a sale named by Service.
            frontEnd.Dispatcher.PrintCheck("PaymentCheck", "Service=Связь;Account=12345;Sum=100;");
        }

        [Fact]
        public void FiscalPrinterPrintsThePaymentCheckAsAFiscalCheckTheCollectionCheckAndTheReport()
        {
            using (ServiceHarness service = Start(null))
            {
                FrontEndClient frontEnd = BeginSession(service);
                PayAndPrint(service, frontEnd);
                Assert.True(frontEnd.WaitFor("CheckPrinted()"));
                frontEnd.Dispatcher.EndSession();
                // Opening the validator makes the collection check, which ends with CutCheck; the
                // test waits for it before sending command 0x81.
                service.DeviceInput("BillValidator", "open");
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("FiscalPrinter").Contains("CutCheck"); }));
                service.Command(0x81);
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("FiscalPrinter").Contains("PrintReportWithCleaning"); }));

                // The output is read only after both waits, so it holds the payment check, the
                // collection check and the reports in order.
                string printed = service.DeviceOutput("FiscalPrinter");
                // The bill opened the fiscal check, the template's sale closed it.
                Assert.StartsWith("OpenCheck 0\nPrintStringWithFont 1: Наименование фирмы\n", printed);
                Assert.Contains("PrintStringWithFont 5: Терминал 007, Адрес терминала\n", printed);
                // The check's date line uses the current culture's short date format.
                Assert.Contains("PrintStringWithFont 5: " + DateTime.Now.ToString("d") + " ", printed);
                // The 100 from the note is the single sale, so the fiscal check closes at 100.00.
                Assert.Contains("PrintStringWithFont 5: Счет: 12345\nSale 1 x 100.00: Связь\nCloseCheck 100.00 0.00\n", printed);
                Assert.Contains("PrintStringWithFont 1: Инкассация № 1\n", printed);
                Assert.Contains("PrintStringWithFont 5: Сумма            100\n", printed);
                Assert.EndsWith("CutCheck\nPrintZReportFromBuffer 0\nPrintReportWithCleaning 1\n", printed);
            }
        }

        [Fact]
        public void FiscalPrinterOutOfPaperWhileACheckPrintsIsShownAsAPrinterError()
        {
            using (ServiceHarness service = Start(null))
            {
                FrontEndClient frontEnd = BeginSession(service);
                service.DeviceInput("BillValidator", "insert 3");
                Assert.True(frontEnd.WaitFor("BillAccepted(100)"));
                // Paper runs out after the bill has opened the fiscal check, so the output holds
                // only OpenCheck and the front end gets PrinterError instead of CheckPrinted.
                service.DeviceInput("FiscalPrinter", "paper out");
                frontEnd.Dispatcher.PrintCheck("PaymentCheck", "Service=Связь;Account=12345;Sum=100;");

                Assert.True(frontEnd.WaitFor("PrinterError()"));
                Assert.DoesNotContain("CheckPrinted()", frontEnd.Calls);
                Assert.Contains("Зарегистрировано событие окончания бумаги в принтере.", service.Log());
                Assert.Equal("OpenCheck 0\n", service.DeviceOutput("FiscalPrinter"));
            }
        }

        [Fact]
        public void FiscalPrinterOutOfPaperWhenANoteComesReturnsItAndPausesTheTerminal()
        {
            using (ServiceHarness service = Start(null))
            {
                FrontEndClient frontEnd = BeginSession(service);
                // With paper out before the note arrives, the note is returned instead of
                // accepted. Ending the session then pauses the terminal, and the log says it is
                // unavailable.
                service.DeviceInput("FiscalPrinter", "paper out");
                service.DeviceInput("BillValidator", "insert 3");
                Assert.True(frontEnd.WaitFor("BillReturned()"));
                frontEnd.Dispatcher.EndSession();

                Assert.True(frontEnd.WaitFor("Pause(True)"));
                Assert.DoesNotContain("BillAccepted(100)", frontEnd.Calls);
                Assert.Contains("Терминал недоступен.", service.Log());
            }
        }

        [Fact]
        public void WindowsPrinterDrawsThePaymentAndCollectionChecks()
        {
            using (ServiceHarness service = Start(WindowsPrinterTests.Settings))
            {
                FrontEndClient frontEnd = BeginSession(service);
                PayAndPrint(service, frontEnd);
                Assert.True(frontEnd.WaitFor("CheckPrinted()"));
                frontEnd.Dispatcher.EndSession();
                // Each drawn check adds one output line: one after the payment check, and two
                // after opening the validator makes the collection check.
                Assert.Single(service.DeviceOutput("WindowsPrinter").Trim().Split('\n'));
                service.DeviceInput("BillValidator", "open");
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("WindowsPrinter").Trim().Split('\n').Length == 2; }));
            }
        }

        [Fact]
        public void WindowsPrinterOutOfPaperIsShownAsAPrinterError()
        {
            using (ServiceHarness service = Start(WindowsPrinterTests.Settings))
            {
                FrontEndClient frontEnd = BeginSession(service);
                // With paper out the Windows printer writes nothing, and the error reaches both
                // the front end, as PrinterError, and the log.
                service.DeviceInput("WindowsPrinter", "paper out");
                PayAndPrint(service, frontEnd);

                Assert.True(frontEnd.WaitFor("PrinterError()"));
                Assert.Contains("Зарегистрирована ошибка принтера.", service.Log());
                Assert.Equal(string.Empty, service.DeviceOutput("WindowsPrinter"));
            }
        }
    }
}
