/*
 * Pads text with spaces to a fixed column width, aligned left, right or centered, to build the
 * table rows of a printed check.
 */
namespace Quavovel
{
    internal class ColumnFormatter
    {
        private const char defaultStringSymbol = '*';

        public ColumnFormatter()
        {
        }

        /// <summary>
        /// A width below 1 returns the text untouched. Text longer than the width is replaced by
        /// that many asterisks, so 'Coffee' in width 3 prints '***'. Any alignment other than
        /// Center or Right pads on the right.
        /// </summary>
        public string Parse(int width, Alignment alignment, string text)
        {
            if (width < 1)
            {
                return text;
            }

            if (text.Length > width)
            {
                return new string(defaultStringSymbol, width);
            }

            Alignment localAligment = alignment;

            switch(localAligment)
            {
                case Alignment.Center:
                    return GetCentered(width, text);
                case Alignment.Right:
                    return GetRighted(width, text);
                default:
                    return GetLefted(width, text);
            }
        }

        private string GetLefted(int width, string text)
        {
            return text + new string(' ', width - text.Length);
        }

        /// <summary>
        /// An odd leftover space goes to the right. For example, width 7 with 'ab' leaves 5 spaces:
        /// 2 go before the text and 3 after.
        /// </summary>
        private string GetCentered(int width, string text)
        {
            int width2 = (width - text.Length) / 2;
            int width3 = (width - text.Length) % 2;

            return new string(' ', width2) + text + new string(' ', width2 + width3);
        }

        private string GetRighted(int width, string text)
        {
            return new string(' ', width - text.Length) + text;
        }
    }
}
