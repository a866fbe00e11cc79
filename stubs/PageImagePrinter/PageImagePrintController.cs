// Stand-in for the pages of a Windows printer under Mono: Mono's printer pages (libgdiplus PostScript
// through CUPS) report an empty visible area, which the Windows printer's paging measures. Each page is
// therefore drawn on a page image of the printer's paper size (1 pixel = 1/100 inch), saved as
// "WindowsPrinter-<time>-<page>.png" in the device folder (KIOSK_DEVICES) and handed to the system's
// default printer (CUPS) as a picture; once the job is handed over, a line naming each page goes to
// "WindowsPrinter.output".
// A person at the printer: the line "paper out" appended to "WindowsPrinter.input" after the printer
// was initialized makes printing fail until "paper in".
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using DeviceFiles;

namespace PageImagePrinter
{
    public class PageImagePrintController : PrintController
    {
        public const string Device = "WindowsPrinter";

        private readonly DeviceInput input = new DeviceInput(Device);
        private readonly StandardPrintController printer = new StandardPrintController();
        private bool paperOut;
        private string job;
        private readonly List<string> pages = new List<string>();
        private Bitmap image;
        private Graphics printerPage;

        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            foreach (string line in input.ReadNew())
            {
                if (string.Equals(line, "paper out", StringComparison.OrdinalIgnoreCase))
                    paperOut = true;
                else if (string.Equals(line, "paper in", StringComparison.OrdinalIgnoreCase))
                    paperOut = false;
            }
            if (paperOut)
                throw new InvalidOperationException("The printer is out of paper.");
            job = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
            pages.Clear();
            printer.OnStartPrint(document, e);
        }

        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            printerPage = printer.OnStartPage(document, e);
            image = new Bitmap(e.PageBounds.Width, e.PageBounds.Height);
            image.SetResolution(100, 100);
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);
            return graphics;
        }

        public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
        {
            e.Graphics.Dispose();
            string file = Device + "-" + job + "-" + (pages.Count + 1) + ".png";
            Directory.CreateDirectory(DeviceFolder.Path);
            image.Save(Path.Combine(DeviceFolder.Path, file), ImageFormat.Png);
            pages.Add(file);
            printerPage.DrawImage(image, 0, 0, e.PageBounds.Width, e.PageBounds.Height);
            printer.OnEndPage(document, e);
            image.Dispose();
        }

        public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
        {
            printer.OnEndPrint(document, e);
            for (int page = 0; page < pages.Count; page++)
                DeviceFolder.Write(Device, "page " + (page + 1) + ": " + pages[page]);
        }
    }
}
