using System;

namespace FrPrinter
{
    /// <summary>
    /// Единичная текстовая строка
    /// </summary>
    class TextLine
    {
        /// <summary>
        /// Both fields are set only in the constructor and never reassigned, so a line keeps its
        /// text and font for its whole life.
        /// </summary>
        private string text;
        private FrFont font;

        public TextLine(string text, FrFont font)
        {
            this.text = text;
            this.font = font;
        }

        /// <summary>
        /// Текст строки
        /// </summary>
        public String Text
        {
            get
            {
                return text;
            }
        }

        /// <summary>
        /// Шрифт
        /// </summary>
        public FrFont Font
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Высота строки
        /// </summary>
        public int Height
        {
            // Height and Width come from the font alone, not from the text length. Two lines in
            // the same font report the same size whatever their text.
            get
            {
                return this.font.Height;
            }
        }

        /// <summary>
        /// Ширина строки
        /// </summary>
        public int Width
        {
            get
            {
                return this.font.Width;
            }
        }

    }
}
