/*
 * Tests for the Windows printer adapter. Start initializes a printer from the Settings XML and
 * records its Printed and UnavoidableError events as strings. After Print, Pages loads the page
 * images named in the device's output lines, and the pixel helpers measure where ink fell. Other
 * tests check that a bad setting surfaces as a PrinterInitializationException wrapping the
 * adapter's SettingsException, and read the Barcode painter's modules straight off a bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using EldeLia;
using SydeVia.WindowsPrinter.Barcode;
using Xunit;

namespace Printing.Tests
{
    public class WindowsPrinterTests
    {
        private const string Device = "WindowsPrinter";

        /// <summary>
        /// The settings-error theory changes this text with exact substring replacement, so its
        /// InlineData fragments must keep matching this text character for character.
        /// </summary>
        internal const string Settings =
            "<Printer assembly='SydeVia.WindowsPrinter'>" +
            "<TextLine><Fonts><Big><Name>DejaVu Sans Mono</Name><Size>14</Size></Big>" +
            "<Medium><Name>DejaVu Sans Mono</Name><Size>10</Size></Medium><Small><Name/><Size>8</Size></Small></Fonts>" +
            "<BaseHeight>5</BaseHeight></TextLine>" +
            "<FeedLine><BaseHeight>15</BaseHeight></FeedLine>" +
            "<Document><LeftMargin>10</LeftMargin><TopMargin>10</TopMargin><Width>280</Width><LineSpace>2</LineSpace></Document>" +
            "<ImageLine><BaseHeight>10</BaseHeight></ImageLine>" +
            "<BarcodeLine><BaseHeight>10</BaseHeight></BarcodeLine></Printer>";

        private static SydeVia.WindowsPrinter.Printer Start(List<string> events)
        {
            SydeVia.WindowsPrinter.Printer printer = new SydeVia.WindowsPrinter.Printer();
            printer.Initialize(DeviceFolderScope.Node(Settings));
            printer.Printed += delegate { events.Add("Printed"); };
            printer.UnavoidableError += delegate(string description) { events.Add("UnavoidableError " + description); };
            return printer;
        }

        /// <summary>The page images the printer drew, in order.</summary>
        private static Bitmap[] Pages(DeviceFolderScope devices)
        {
            List<Bitmap> pages = new List<Bitmap>();
            foreach (string line in devices.Output(Device))
            {
                // Each output line carries the page file name after its first ": ", resolved
                // against the device folder.
                pages.Add(new Bitmap(Path.Combine(devices.Folder, line.Substring(line.IndexOf(": ") + 2))));
            }
            return pages.ToArray();
        }

        private static bool Dark(Bitmap page, int x, int y)
        {
            // GetBrightness is HSL lightness from 0 to 1. Pure red gives (1 + 0) / 2 = 0.5, which
            // is not below 0.5, so red pixels never count as dark.
            return page.GetPixel(x, y).GetBrightness() < 0.5f;
        }

        /// <summary>The longest run of dark pixels down one column between two rows.</summary>
        private static int LongestBar(Bitmap page, int top, int bottom)
        {
            // The run restarts at each column and at every light pixel, while longest keeps the
            // best over all columns. Dark rows 3, 4, 5 and 8 in one column give runs 1, 2, 3, 0,
            // 0, 1, so 3.
            int longest = 0;
            for (int x = 0; x < page.Width; x++)
            {
                int run = 0;
                for (int y = top; y < bottom; y++)
                {
                    run = Dark(page, x, y) ? run + 1 : 0;
                    longest = Math.Max(longest, run);
                }
            }
            return longest;
        }

        /// <summary>
        /// Scans whole rows from top to bottom and returns the first row holding any dark pixel, or
        /// -1 when none is dark from `from` down.
        /// </summary>
        private static int FirstDarkRow(Bitmap page, int from)
        {
            for (int y = from; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    if (Dark(page, x, y))
                        return y;
            return -1;
        }

        [Fact]
        public void CheckWithEveryLineKindIsDrawnOnAPage()
        {
            using (DeviceFolderScope devices = new DeviceFolderScope())
            {
                List<string> events = new List<string>();
                SydeVia.WindowsPrinter.Printer printer = Start(events);
                ICheck check = printer.CreateCheck();
                check.AddTextLine("BIG", new EldeLia.Font(FontType.Big, true, false));
                check.AddTextLine("Medium", new EldeLia.Font(FontType.Medium, false, true));
                check.AddTextLine("small", new EldeLia.Font(FontType.Small, false, false));
                check.AddFeedLine(2);
                check.AddBarcodeLine("ABC123", BarcodeType.Code128_Automatic, 60);
                // The red image is not Dark, so it cannot disturb the text and barcode
                // measurements; it is found below by exact colour instead.
                Bitmap image = new Bitmap(40, 20);
                image.SetResolution(100, 100);
                using (Graphics graphics = Graphics.FromImage(image))
                    graphics.Clear(Color.Red);
                check.AddImageLine(image);
                check.AddSale(new SaleInformation());

                printer.Print(check);

                Assert.Equal(new string[] { "Printed" }, events);
                Bitmap[] pages = Pages(devices);
                Assert.Single(pages);
                // The text starts at the document's top margin, the barcode has its requested height
                // and the image line comes below text, feed and barcode.
                int text = FirstDarkRow(pages[0], 0);
                // The document's TopMargin is 10; the upper bound leaves room for space above the
                // glyphs of the first text line.
                Assert.InRange(text, 10, 20);
                // The tallest dark column should be the 60-high barcode, with up to 4 pixels of
                // slack; text glyphs are far shorter.
                Assert.InRange(LongestBar(pages[0], 0, pages[0].Height), 60, 64);
                List<int> imageRows = new List<int>();
                // Collects each distinct row that holds pure red within the first 100 columns, so
                // the count is the drawn image's height in pixel rows.
                for (int y = 0; y < pages[0].Height; y++)
                    for (int x = 0; x < 100; x++)
                        if (pages[0].GetPixel(x, y) == Color.FromArgb(255, 0, 0) && !imageRows.Contains(y))
                            imageRows.Add(y);
                Assert.Equal(20, imageRows.Count);
                // The image must start below the first text row plus the 60-pixel barcode plus the
                // feed of 2 lines times FeedLine BaseHeight 15, which is 30.
                Assert.True(imageRows[0] > text + 60 + 30);
            }
        }

        [Fact]
        public void CheckLongerThanAPageGoesOnOnTheNextPages()
        {
            using (DeviceFolderScope devices = new DeviceFolderScope())
            {
                List<string> events = new List<string>();
                SydeVia.WindowsPrinter.Printer printer = Start(events);
                ICheck check = printer.CreateCheck();
                for (int i = 0; i < 100; i++)
                    check.AddTextLine("line " + i, new EldeLia.Font(FontType.Big, false, false));

                printer.Print(check);

                Assert.Equal(new string[] { "Printed" }, events);
                Bitmap[] pages = Pages(devices);
                // Checks that the last page carries ink, so a page split does not end in a blank
                // page.
                Assert.InRange(pages.Length, 2, 4);
                Assert.NotEqual(-1, FirstDarkRow(pages[pages.Length - 1], 0));
            }
        }

        [Theory]
        [InlineData("<BarcodeLine><BaseHeight>10</BaseHeight></BarcodeLine>", "")]
        [InlineData("<BaseHeight>10</BaseHeight>", "<BaseHeight>ten</BaseHeight>")]
        [InlineData("<LeftMargin>10</LeftMargin>", "<LeftMargin>-1</LeftMargin>")]
        public void SettingsErrorIsThePrintersInitializationError(string good, string bad)
        {
            SydeVia.WindowsPrinter.Printer printer = new SydeVia.WindowsPrinter.Printer();
            // Replace changes every occurrence. The "ten" case therefore alters both the ImageLine
            // and the BarcodeLine BaseHeight, and the first case removes the BarcodeLine section
            // entirely.
            string settings = Settings.Replace(good, bad);
            // Guards that the fragment still occurs in Settings; otherwise the case would test
            // unchanged, valid settings.
            Assert.NotEqual(Settings, settings);

            PrinterInitializationException error = Assert.Throws<PrinterInitializationException>(
                delegate { printer.Initialize(DeviceFolderScope.Node(settings)); });
            // Initialize must keep the adapter's own error as the inner exception.
            Assert.IsType<SydeVia.WindowsPrinter.SettingsException>(error.InnerException);
        }

        /// <summary>The modules the barcode painted along one row: 1 for a bar, 0 for a space.</summary>
        private static string Modules(Barcode barcode)
        {
            using (Bitmap bitmap = new Bitmap(400, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                barcode.paintBarcode(graphics);
                string modules = string.Empty;
                // Reads one pixel per module along the bars' top row, from the left margin up to
                // paintedWidth. This assumes a narrow element is one pixel and a wide one two
                // pixels: three 12-module characters plus 2 gaps make 38 pixels.
                for (int x = barcode.BarleftMargin; x < barcode.paintedWidth; x++)
                    modules += Dark(bitmap, x, barcode.BartopMargin) ? "1" : "0";
                return modules;
            }
        }

        [Fact]
        public void BarcodeEncodesCode39AndTheCode128Sets()
        {
            Barcode barcode = new Barcode();
            barcode.Code = "A";
            barcode.BarType = Barcode.tbarType.ttCode39;
            // *A* : start, A, stop, one narrow space between characters.
            Assert.Equal("100101101101" + "0" + "110101001011" + "0" + "100101101101", Modules(barcode));
            // The painted height is exactly the bars' top margin plus their height.
            Assert.Equal(barcode.BartopMargin + barcode.barHeight, barcode.paintedHeight);

            barcode.Code = "12";
            barcode.BarType = Barcode.tbarType.ttCode128;
            // Code 128 start symbols are 11 modules each: Start C here, then Start A and Start B
            // once the set is forced.
            Assert.StartsWith("11010011100", Modules(barcode));   // automatic: digits in set C
            barcode.BarCode128Set = Barcode.tCode128Type.c128CodeSetA;
            Assert.StartsWith("11010000100", Modules(barcode));
            barcode.BarCode128Set = Barcode.tCode128Type.c128CodeSetB;
            Assert.StartsWith("11010010000", Modules(barcode));
            // The stop symbol is 13 modules, so it is checked at the end with EndsWith.
            Assert.EndsWith("1100011101011", Modules(barcode));  // stop
        }
    }
}
