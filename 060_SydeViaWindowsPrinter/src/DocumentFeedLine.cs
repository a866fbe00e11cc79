using System;
using EldeLia;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет пустую линию документа.
    /// Реализует <see cref="IDocumentLine"/>.
    /// </summary>
    class DocumentFeedLine : IDocumentLine
    {
        /// <summary>
        /// Number of blank lines, not pixels. The pixel height comes from
        /// FeedLineSettings.BaseHeight at draw time.
        /// </summary>
        private Int32 height;

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="height">
        /// Размер пустой строки.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Параметр <c>height</c> равен либо меньше нуля.
        /// </exception>
        public DocumentFeedLine(Int32 height)
        {
            // Zero and negative counts are rejected here, although the per-line BaseHeight itself
            // may be zero.
            if (height <= 0)
                throw new ArgumentOutOfRangeException("height", 
                    height, "Недопустимый разменр пустой строки.");
            this.height = height;
        }
        /// <summary>
        /// Рисует линию.
        /// </summary>
        /// <param name="document">
        /// Документ.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>document</c> равен либо <c>null</c>.
        /// </exception>
        public Int32 Draw(IDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            // Nothing is drawn; the return value only advances the document. With BaseHeight 20
            // and height 3 the line takes 60 units.
            return document.Settings.FeedLineSettings.BaseHeight *this.height;
        }
    }
}
