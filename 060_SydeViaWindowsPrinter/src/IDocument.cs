using System.Runtime.InteropServices;
using System.Drawing;

namespace SydeVia.WindowsPrinter
{
    /// <summary>Документ для печати.</summary>
    [ComVisible(false)]
    public interface IDocument
    {
        /// <summary>
        /// The single-line and collection overloads let a caller draw either one line or a whole
        /// set through the same document.
        /// </summary>
        void Draw(IDocumentLine line);
        void Draw(IDocumentLineCollection lines);

        /// <summary>Ширина печатаемой строки документа.</summary>
        int Width { get; }

        /// <summary>Возвращает координаты левого верхнего угла для рисования.</summary>
        Point CurrentTopLeft { get; }

        /// <summary>Поверхность для рисования.</summary>
        Graphics Graphics { get; }

        /// <summary>Настройки документа.</summary>
        Settings Settings { get; }
    }
}
