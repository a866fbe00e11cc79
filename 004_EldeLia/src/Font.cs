namespace EldeLia
{
    /// <summary>
    /// Size of a printed font. FontA, FontB and FontC are the fiscal printer's names of the same sizes.
    /// </summary>
    public enum FontType
    {
        Small = 0,
        Medium = 1,
        Big = 2,
        FontA = Small,
        FontB = Medium,
        FontC = Big
    }

    /// <summary>
    /// The font of a text line of a check.
    /// </summary>
    public class Font
    {
        private FontType type;
        private bool isBold;
        private bool isItalic;

        public Font(FontType type, bool isBold, bool isItalic)
        {
            this.type = type;
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        public FontType Type
        {
            get { return type; }
        }

        public bool IsBold
        {
            get { return isBold; }
        }

        public bool IsItalic
        {
            get { return isItalic; }
        }
    }
}
