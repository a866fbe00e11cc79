using System;
using System.Drawing;
using EldeLia;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет графическую строку документа.
    /// Реализует <see cref="IDocumentLine"/>.
    /// </summary>
    class DocumentImageLine : IDocumentLine
    {
        /// <summary>
        /// A private copy of the caller's image.
        /// </summary>
        private Bitmap bitmap;

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="bitmap">Рисунок</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>bitmap</c> равен <c>null</c>.
        /// </exception>
        public DocumentImageLine(Bitmap bitmap)
        {
            if (bitmap == null) throw new ArgumentNullException("bitmap");
            // Cloned so that later changes to, or disposal of, the caller's bitmap do not affect
            // printing.
            this.bitmap = (Bitmap)bitmap.Clone();
        }

        /// <summary>
        /// Рисует строку.
        /// </summary>
        /// <param name="document">
        /// Графический объект для рисования. 
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>document</c> равен либо <c>null</c>.
        /// </exception>
        public Int32 Draw(IDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            // The row is at least BaseHeight tall. With BaseHeight 50 and a 30-pixel image the row
            // is 50 and the image sits 10 lower.
            int height = Math.Max(document.Settings.ImageLineSettings.BaseHeight, 
                bitmap.Height);
            // Images wider than the document are cropped on the right; they are never scaled.
            Rectangle source = new Rectangle(0, 0, Math.Min(document.Width, bitmap.Width), bitmap.Height);
            document.Graphics.DrawImage(bitmap, document.CurrentTopLeft.X,
                document.CurrentTopLeft.Y + (height - bitmap.Height) / 2, source, GraphicsUnit.Pixel);
            return height;
        }
    }
}
