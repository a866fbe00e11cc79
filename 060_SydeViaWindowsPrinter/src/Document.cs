using System;
using System.Runtime.InteropServices;
using System.Drawing;
using EldeLia;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет документ. Реализует <see cref="IDocument"/>.
    /// </summary>
    /// <seealso cref="IDocument"/>
    [ComVisible(false)]
    public class Document : IDocument
    {
        #region Private fields -------------------------------------------------

        private Settings settings;
        private Graphics graphics;
        private Point currentTopLeft;
        private int topMargin;
        #endregion

        #region Constructors ---------------------------------------------------
        /// <summary>
        /// Инициализирует новый документ.
        /// </summary>
        /// <param name="settings">Настройки печати.</param>
        /// <param name="graphics">Поверхность для рисования.</param>
        /// <param name="topMargin">
        /// Сдвиг первой строки по вертикали: ноль или минус уже напечатанная на
        /// предыдущей странице часть строки.</param>
        public Document(Settings settings, Graphics graphics, int topMargin)
        {
            this.settings = settings;
            this.graphics = graphics;
            this.topMargin = topMargin;
            currentTopLeft = new Point(settings.DocumentSettings.LeftMargin,
                settings.DocumentSettings.TopMargin + topMargin);
        }
        #endregion

        #region Методы  ---------------------------------------------------------
        /// <summary>
        /// Рисует строку документа.
        /// </summary>
        /// <param name="line">
        /// Строка.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>line</c> равен <c>null</c>.</exception>
        public void Draw(IDocumentLine line)
        {
            // Each line draws itself at CurrentTopLeft and returns the height it used.
            if (line == null) throw new ArgumentNullException("line");
            int lineHeight = line.Draw(this);
            // Advance by the line height plus the configured LineSpace. A 30-unit line with
            // LineSpace 5 moves the next line down by 35.
            currentTopLeft.Y += lineHeight + settings.DocumentSettings.LineSpace;
        }

        /// <summary>
        /// Рисует все строки заданной коллекции.
        /// </summary>
        /// <param name="lines">Коллекция строк.</param>
        public void Draw(IDocumentLineCollection lines)
        {
            // Lines are drawn in collection order with no page-break handling. Paging is done by
            // Printer.
            if (lines == null) throw new ArgumentNullException("lines");
            foreach (IDocumentLine line in lines)
            {
                Draw(line);
            }
        }
        #endregion

        #region Properties -----------------------------------------------------

        /// <summary>
        /// Ширина в пикселах.
        /// </summary>
        public Int32 Width
        {
            get
            {
                // A configured Width of 0 means the full clip width of the graphics surface. Any
                // other value is used as is.
                return settings.DocumentSettings.Width == 0 ? (Int32) graphics.ClipBounds.Width : settings.DocumentSettings.Width;
            }
        }

        /// <summary>
        /// Координаты текущей точки для следующей строки.
        /// </summary>
        public Point CurrentTopLeft
        {
            // Point is a struct, so callers get a copy and cannot move the position except through
            // Draw.
            get { return currentTopLeft; }
        }

        /// <summary>
        /// Графический объект для рисования.
        /// </summary>
        public Graphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// Настройки документа.
        /// </summary>
        public Settings Settings
        {
            get { return settings; }
        }
        #endregion

    }
}
