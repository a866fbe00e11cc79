using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>Строка документа для печати.</summary>
    [ComVisible(false)]
    public interface IDocumentLine
    {
        /// <summary>Распечатывает строку документа.</summary>
        /// <param name="document">Документ для печати.</param>
        /// <returns>Количество пикселей, которые были использованы для печати данной строки документа.</returns>
        int Draw(IDocument document);
    }
}
