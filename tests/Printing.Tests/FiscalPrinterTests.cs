/*
 * Drives the fiscal printer driver's Printer directly, with its device files in a temporary folder
 * from DeviceFolderScope. The driver's commands appear as lines of the device's output file, and
 * what the printer reports, such as paper out, is written to its input file. Start initializes a
 * printer in fiscal or plain mode and records its events in a list. Each test then compares both
 * the command lines and the events that Print raised.
 */
using System.Collections.Generic;
using System.Drawing;
using EldeLia;
using Xunit;

namespace Printing.Tests
{
    public class FiscalPrinterTests
    {
        private const string Device = "FiscalPrinter";

        private static FrPrinter.Printer Start(bool fiscal, List<string> events)
        {
            FrPrinter.Printer printer = new FrPrinter.Printer();
            // The Mode element's fiscal attribute is the flag written as lowercase true or false.
            printer.Initialize(DeviceFolderScope.Node(
                "<Printer assembly='FrPrinter'><Mode fiscal='" + fiscal.ToString().ToLower() + "'/></Printer>"));
            printer.Printed += delegate { events.Add("Printed"); };
            printer.LowPaper += delegate { events.Add("LowPaper"); };
            printer.NoPaper += delegate { events.Add("NoPaper"); };
            printer.UnavoidableError += delegate(string description) { events.Add("UnavoidableError " + description); };
            printer.NotSupported += delegate(string description) { events.Add("NotSupported"); };
            return printer;
        }

        private static ICheck TextCheck(IPrinter printer)
        {
            ICheck check = printer.CreateCheck();
            check.AddTextLine("line", new EldeLia.Font(FontType.Small, false, false));
            return check;
        }

        [Fact]
        public void CheckWithEveryLineKindReachesTheDriverAndTheSaleMakesAFiscalCheck()
        {
            using (DeviceFolderScope devices = new DeviceFolderScope())
            {
                List<string> events = new List<string>();
                FrPrinter.Printer printer = Start(true, events);
                ICheck check = printer.CreateCheck();
                // Font mapping seen in the output: Big as 4, Medium as 1 and Small as 5. The line
                // break in the medium text gives two printed lines.
                check.AddTextLine("BIG", new EldeLia.Font(FontType.Big, true, false));
                check.AddTextLine("Medium\nsecond", new EldeLia.Font(FontType.Medium, false, true));
                check.AddTextLine("small", new EldeLia.Font(FontType.Small, false, false));
                // A feed of 2 prints two lines holding a single space each.
                check.AddFeedLine(2);
                check.AddBarcodeLine("4600000000001", BarcodeType.InPrinter, 3);
                check.AddBarcodeLine("QR text", BarcodeType.QR, 5);
                SaleInformation sale = new SaleInformation();
                sale.Name = "Payment";
                sale.Quantity = 2;
                sale.Price = 50m;
                // Quantity 2 at price 50 closes the check at 100.00.
                check.AddSale(sale);

                // In fiscal mode the output starts with 'OpenCheck 0', and Printed is the only
                // event raised.
                Assert.True(printer.OpenCheck());
                printer.Print(check);
                printer.CloseCheck();

                Assert.Equal(new string[] {
                    "OpenCheck 0",
                    "PrintStringWithFont 4: BIG",
                    "PrintStringWithFont 1: Medium",
                    "PrintStringWithFont 1: second",
                    "PrintStringWithFont 5: small",
                    "PrintString:  ",
                    "PrintString:  ",
                    "PrintBarCode 3: 4600000000001",
                    "PrintBarcodeGraph 1 5: QR text",
                    "Sale 2 x 50.00: Payment",
                    "CloseCheck 100.00 0.00" }, devices.Output(Device));
                Assert.Equal(new string[] { "Printed" }, events);
            }
        }

        [Fact]
        public void PaperOutRaisesNoPaperLowPaperFollowsPrintedAndADriverErrorIsUnavoidable()
        {
            using (DeviceFolderScope devices = new DeviceFolderScope())
            {
                List<string> events = new List<string>();
                FrPrinter.Printer printer = Start(false, events);

                // With paper out, the print raises only NoPaper and writes nothing.
                devices.Input(Device, "paper out");
                printer.Print(TextCheck(printer));
                Assert.Equal(new string[] { "NoPaper" }, events);
                Assert.Empty(devices.Output(Device));

                events.Clear();
                devices.Input(Device, "paper low");
                printer.Print(TextCheck(printer));
                // Low paper still prints, and LowPaper is raised after Printed.
                Assert.Equal(new string[] { "Printed", "LowPaper" }, events);

                events.Clear();
                // A driver error code is reported once as UnavoidableError, with the code in its
                // description.
                devices.Input(Device, "error 200");
                printer.Print(TextCheck(printer));
                Assert.Single(events);
                Assert.StartsWith("UnavoidableError", events[0]);
                Assert.Contains("200", events[0]);
            }
        }

        [Fact]
        public void ImageLineIsNotSupportedAndNothingPrints()
        {
            using (DeviceFolderScope devices = new DeviceFolderScope())
            {
                List<string> events = new List<string>();
                FrPrinter.Printer printer = Start(false, events);
                ICheck check = TextCheck(printer);
                // An image line makes the whole check unsupported: NotSupported is raised and not
                // even the text line is written.
                check.AddImageLine(new Bitmap(10, 10));

                printer.Print(check);

                Assert.Equal(new string[] { "NotSupported" }, events);
                Assert.Empty(devices.Output(Device));
            }
        }
    }
}
