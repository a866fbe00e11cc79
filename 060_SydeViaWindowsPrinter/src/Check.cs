using System;
using System.Drawing;
using System.Runtime.InteropServices;
using EldeLia;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет чек печати. Реализует <see cref="ICheck"/>.
    /// </summary>
    [ComVisible(false)]
    public class Check : ICheck
    {
        #region Private fields -------------------------------------------------
        
        /// <summary>
        /// Lines in insertion order; Printer reads this collection directly through Lines.
        /// </summary>
        IDocumentLineCollection lines;

        #endregion

        #region  Контруктор -----------------------------------------------------

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public Check()
        {
            lines = new DocumentLineCollection();
        }

        #endregion

        #region ICheck Members

        /// <summary>
        /// Добавляет продажу
        /// </summary>
        /// <param name="sale">Информация о продаже</param>
        public void AddSale(SaleInformation sale)
        {
            return;
        }

        /// <summary>
        /// Добавить строку изображения
        /// </summary>
        /// <param name="bitmap">Растровое изображение</param>
        public void AddImageLine(Bitmap bitmap)
        {
            // The bitmap is copied by DocumentImageLine, so the caller may dispose its own
            // instance afterwards.
            lines.Add(new DocumentImageLine(bitmap));
        }

        /// <summary>
        /// Добавить строку, соответствующую промотке бумаги вперед
        /// (пустая строка).
        /// </summary>
        /// <param name="height">
        /// Количество пустых строк, которые необходимо напечатать.
        /// </param>
        public void AddFeedLine(Int32 height)
        {
            // height is a line count, multiplied by FeedLineSettings.BaseHeight. Zero or negative
            // throws ArgumentOutOfRangeException.
            lines.Add(new DocumentFeedLine(height));
        }
        /// <summary>
        /// Вызывает метод <see cref="AddFeedLine(Int32)"/> с аргументом 1.
        /// </summary>
        public void AddFeedLine()
        {
            AddFeedLine(1);
        }

        /// <summary>
        /// Добавить строку штрих-кода
        /// </summary>
        /// <param name="text">Строка</param>
        /// <param name="type">Тип штрих-кода</param>
        /// <param name="height">Высота</param>
        public void AddBarcodeLine(string text, EldeLia.BarcodeType type, Int32 height)
        {
            // A null text raises ArgumentNullException here, before anything is added.
            lines.Add(new DocumentBarcodeLine(text, type, height));
        }

        /// <summary>
        /// Добавить строку текста
        /// </summary>
        /// <param name="text">Строка</param>
        /// <param name="font">Шрифт</param>
        public void AddTextLine(string text, EldeLia.Font font)
        {
            // Null text or font raises ArgumentNullException and nothing is added.
            lines.Add(new DocumentTextLine(text, font));
        }

        /// <summary>
        /// Возвращает коллекцию строк для печати
        /// </summary>
        public IDocumentLineCollection Lines
        {
            // Returns the live collection, not a copy.
            get { return lines; }
        }
        #endregion
    }
}
