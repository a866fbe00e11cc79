/*
 * Draws one text line of a document. It picks a font size and family from the text line settings
 * by the line's font type, adds bold and italic styles, and measures the text on one line within
 * the document width. The line's height is the larger of the configured base height and the
 * measured height. The text is left-aligned and centred vertically in that band, and the height is
 * rounded up and returned to Document.Draw, which moves its vertical position by that amount.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using EldeLia;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет текстовую линию документа.
    /// Реализует <see cref="IDocumentLine"/>.
    /// </summary>
    class DocumentTextLine : IDocumentLine
    {
        private String text;
        private EldeLia.Font font;

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="text">Выводимый текст.</param>
        /// <param name="font">Шрифт.</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>text</c> равен <c>null</c>.
        /// Параметр <c>font</c> равен <c>null</c>.
        /// </exception>
        public DocumentTextLine(String text, EldeLia.Font font)
        {
            if (text == null) throw new ArgumentNullException("text");
            if (font == null) throw new ArgumentNullException("font");
            this.text = text;
            this.font = font;
        }

        /// <summary>
        /// Рисует строку.
        /// </summary>
        /// <param name="document">
        /// Документ, на котором рисуется строка.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>document</c> равен либо <c>null</c>.
        /// </exception>
        public Int32 Draw(IDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            // This hint is set on the page's shared Graphics object, so it stays in effect for
            // every line drawn after this one on the same page.
            document.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            System.Drawing.Font systemFont = CreateFont(
                document.Settings.TextLineSettings);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            // NoWrap keeps the text on one line. Centre line alignment places it in the middle of
            // a band that can be taller than the text.
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.LineAlignment = StringAlignment.Center;
            SizeF linesize = document.Graphics.MeasureString(text,
                systemFont, document.Width, format);
            // With base height 10 and a measured height of 14.3, the band is 14.3 and Draw returns
            // 15. With base height 20, it returns 20.
            Single height = Math.Max((Single)document.Settings.TextLineSettings.BaseHeight,
                linesize.Height);
            RectangleF rectangle = new RectangleF(
                document.CurrentTopLeft.X,
                document.CurrentTopLeft.Y,
                document.Width, height);
            document.Graphics.DrawString(text, systemFont, Brushes.Black, 
                rectangle, format);
            return (Int32)Math.Ceiling(rectangle.Height);
        }

        private System.Drawing.Font CreateFont(TextLineSettings textLineSettings)
        {
            FontSettings settings;
            // Big and Medium have their own settings. Any other font type uses the small font
            // settings.
            switch (font.Type)
            {
                case FontType.Big:
                    settings = textLineSettings.FontBig;
                    break;
                case FontType.Medium:
                    settings = textLineSettings.FontMedium;
                    break;
                default:
                    settings = textLineSettings.FontSmall;
                    break;
            }
            // Bold and italic are flags, so both can apply together.
            System.Drawing.FontStyle fontStyle;
            if (font.IsBold)
            {
                fontStyle = System.Drawing.FontStyle.Bold;
            }
            else
            {
                fontStyle = System.Drawing.FontStyle.Regular;
            }
            if (font.IsItalic)
            {
                fontStyle |= System.Drawing.FontStyle.Italic;
            }

            // An empty family name falls back to the generic monospace family. In both cases the
            // size is in points.
            if (String.Empty != settings.FamilyName)
            {
                return new System.Drawing.Font(settings.FamilyName, 
                    settings.Size, fontStyle, GraphicsUnit.Point);
            }
            else
            {
                return new System.Drawing.Font(FontFamily.GenericMonospace, 
                    settings.Size, fontStyle, GraphicsUnit.Point);
            }
        }
    }
}
