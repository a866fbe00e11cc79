/*
 * Draws one barcode line of a document. The EldeLia barcode type is mapped onto the Barcode
 * generator's settings, the barcode is painted into a bitmap whose margins are cropped, and the
 * bitmap is drawn at the document's current top-left point. The bitmap is centred vertically in a
 * band at least as tall as the configured barcode base height, and its right side is cut at the
 * document width. Draw returns the band height, which Document.Draw adds to its vertical position
 * before the next line.
 */
using System;
using System.Drawing;
using EldeLia;
using SydeVia.WindowsPrinter.Barcode;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет штрих-кодовую строку документа.
    /// Реализует <see cref="IDocumentLine"/>.
    /// </summary>
    class DocumentBarcodeLine : IDocumentLine
    {
        private String text;
        private EldeLia.BarcodeType type;
        private int height;

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="text">Строка штрих-кода</param>
        /// <param name="type">Тип штрих-кода</param>
        /// <param name="height">Высота</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>text</c> равен <c>null</c>.
        /// </exception>
        public DocumentBarcodeLine(String text, 
            EldeLia.BarcodeType type, Int32 height)
        {
            if (text == null) throw new ArgumentNullException("text");
            this.text   = text;
            this.type   = type;
            this.height = height;       
        }

        /// <summary>
        /// Рисует строку.
        /// </summary>
        /// <param name="document">
        /// Графический объект для рисования. 
        /// </param>
        public Int32 Draw(IDocument document)
        {
            Barcode.Barcode barcode = new Barcode.Barcode();
            barcode.Code = text;
            barcode.barHeight = height;
            // Each of the three Code128 types sets its code set. Any other BarcodeType value,
            // including ones added later, is drawn as Code39.
            switch (type)
            { 
                case EldeLia.BarcodeType.Code128_Automatic:
                    barcode.BarType = Barcode.Barcode.tbarType.ttCode128;
                    barcode.BarCode128Set = Barcode.Barcode.tCode128Type.c128CodeSetAuto;
                    break; 
                case EldeLia.BarcodeType.Code128_CodeA:
                    barcode.BarType = Barcode.Barcode.tbarType.ttCode128;
                    barcode.BarCode128Set = Barcode.Barcode.tCode128Type.c128CodeSetA;
                    break;
                case EldeLia.BarcodeType.Code128_CodeB:
                    barcode.BarType = Barcode.Barcode.tbarType.ttCode128;
                    barcode.BarCode128Set = Barcode.Barcode.tCode128Type.c128CodeSetB;
                    break;
                default:
                    barcode.BarType =  Barcode.Barcode.tbarType.ttCode39;
                    break;
            }            
            Bitmap bitmap = GetBitmap(barcode);

            // If base height is 50 and the bitmap is 30 pixels tall, the band is 50 and the image
            // starts (50 - 30) / 2 = 10 pixels below the current point.
            int barcodeHeight = Math.Max(document.Settings.BarcodeLineSettings.BaseHeight,
                bitmap.Height);
            // Only the left part of the bitmap, up to the document width, is copied, so a wide
            // barcode is cut on the right instead of scaled.
            Rectangle source = new Rectangle(0, 0, Math.Min(document.Width, bitmap.Width), bitmap.Height);
            document.Graphics.DrawImage(bitmap, document.CurrentTopLeft.X,
                document.CurrentTopLeft.Y + (barcodeHeight - bitmap.Height) / 2, source, GraphicsUnit.Pixel);
            return barcodeHeight;
        }


        private Bitmap GetBitmap(Barcode.Barcode barcode)
        {
            // The first paint goes to a throwaway 1×1 surface. After it, paintedWidth and
            // paintedHeight hold the sizes used for the real bitmap below.
            Bitmap bitmapSimple = new Bitmap(1, 1);

            using (Graphics graphicsSimple = Graphics.FromImage(bitmapSimple))
            {
                barcode.paintBarcode(graphicsSimple);
            }

            // The bitmap is 4 pixels wider and taller than the painted size.
            Bitmap bitMap = new Bitmap((int)(barcode.paintedWidth) + 4, (int)barcode.paintedHeight + 4);
            using (Graphics g = Graphics.FromImage(bitMap))
            {
                barcode.paintBarcode(g);
            }
            // The inner bitmap drops the barcode's left and top margins. The image is shifted by
            // -margin + 2, so with a left margin of 10, painted pixel 10 lands at x = 2, leaving a
            // 2-pixel border.
            Bitmap newInnerBitmap = new Bitmap((int)(barcode.paintedWidth + 4 - barcode.BarleftMargin), (int)(barcode.paintedHeight + 4 - barcode.BartopMargin));

            using (Graphics Newg = Graphics.FromImage(newInnerBitmap))
            {
                Newg.DrawImage(bitMap, (float)-barcode.BarleftMargin + 2, (float)-barcode.BartopMargin + 2);
            }        

            return newInnerBitmap;
        }
    }
}
