/*
 * Describes a countable, indexable and enumerable set of printable lines that IDocument.Draw
 * accepts as one block.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace SydeVia.WindowsPrinter
{
    /// <summary>Коллекция строк документа для печати.</summary>
    [ComVisible(false)]
    public interface IDocumentLineCollection : IEnumerable
    {
        int Add(IDocumentLine line);
        int Count { get; }
        IDocumentLine this[int index] { get; }
    }
}
