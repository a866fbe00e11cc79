using System;
using System.Collections;
using System.Runtime.InteropServices;
using EldeLia;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет коллекцию строк документа для печати. 
    /// Реализует <see cref="IDocumentLineCollection"/>.
    /// </summary>
    [ComVisible(false)]    
    public class DocumentLineCollection : IDocumentLineCollection, IEnumerable
    {
        #region Private fields -------------------------------------------------

        /// <summary>
        /// Holds only IDocumentLine items, since Add is the only way in and rejects null.
        /// </summary>
        private ArrayList lines;
        #endregion

        #region Constructors ---------------------------------------------------
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public DocumentLineCollection()
        {
            // A new collection starts empty; printing an empty check produces one blank page.
            lines = new ArrayList();
        }

        #endregion

        #region Methods --------------------------------------------------------
        /// <summary>
        /// Добавляет элемент заданного типа в коллецию типов объектов.
        /// </summary>
        /// <param name="line">
        /// Объект, добавляемый в коллекцию.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>line</c> равен <c>null</c>.</exception>
        public Int32 Add(IDocumentLine line)
        {
            if (line == null) throw new ArgumentNullException("line");
            // Returns the zero-based index of the added line. Lines print in insertion order.
            return lines.Add(line);
        }
        #endregion

        #region Properties -----------------------------------------------------
        /// <summary>
        /// Количество строк в коллекции.
        /// </summary>
        public Int32 Count
        {
            get { return lines.Count; }
        }
 
        /// <summary>
        /// Получает элемент коллекции.
        /// </summary>
        /// <param name="index">Порядковый номер элемента.</param>
        public IDocumentLine this[Int32 index]
        {
            // An index outside 0..Count-1 raises ArgumentOutOfRangeException from ArrayList.
            get { return (IDocumentLine) lines[index]; }
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// As with any ArrayList enumerator, adding lines during enumeration makes the next
        /// MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerator GetEnumerator() 
            { return lines.GetEnumerator(); }
        #endregion
    }
}
