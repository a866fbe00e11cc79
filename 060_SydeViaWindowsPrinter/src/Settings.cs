using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Настройки печати.
    /// </summary>
    [ComVisible(false)]
    public class Settings : ICloneable
    {
        #region Constants ------------------------------------------------------

        /// <summary>
        /// Имя узла настроек документа.
        /// </summary>
        public const string DocumentElementName = "Document";

        /// <summary>
        /// Имя узла настроек строковой линии.
        /// </summary>
        public const string TextLineElementName = "TextLine";

        /// <summary>
        /// Имя узла настроек пустой линии.
        /// </summary>
        public const string FeedLineElementName = "FeedLine";

        /// <summary>
        /// Имя узла настроек графической линии.
        /// </summary>
        public const string ImageLineElementName = "ImageLine";

        /// <summary>
        /// Имя узла настроек штрих-кодовой линии.
        /// </summary>
        public const string BarcodeLineElementName = "BarcodeLine";
        #endregion

        #region Private fields -------------------------------------------------
        /// <summary>
        /// All five sections are always non-null after construction, because each one is required
        /// in the XML.
        /// </summary>
        private TextLineSettings textLineSettings;
        private FeedLineSettings feedLineSettings;
        private DocumentSettings documentSettings;
        private ImageLineSettings imageLineSettings;
        private BarcodeLineSettings barcodeLineSettings;
        #endregion
        
        #region Constructors ---------------------------------------------------

        /// <summary>
        /// Deep copy: each section is cloned, so changing the copy never changes the original.
        /// </summary>
        private Settings(Settings settings)
        {
            textLineSettings = (TextLineSettings)settings.textLineSettings.Clone();
            feedLineSettings = (FeedLineSettings)settings.feedLineSettings.Clone();
            documentSettings = (DocumentSettings)settings.documentSettings.Clone();
            imageLineSettings = (ImageLineSettings)settings.imageLineSettings.Clone();
            barcodeLineSettings = (BarcodeLineSettings)settings.barcodeLineSettings.Clone();
        }


        /// <summary>
        /// Создает настройки для печати из <c>XML</c>.
        /// </summary>
        /// <param name="rootNode">Корневой узел <c>XML</c>-документа с настройками.</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>rootNode</c> равен <c>null</c>.</exception>
        /// <exception cref="SettingsException">
        /// Некорректный XML-код настроек.</exception>
        public Settings(XmlNode rootNode)
        {
            // A null root is rejected here; missing sections are reported by SettingUtils.GetNode.
            if (rootNode == null) throw new ArgumentNullException("rootNode");

            // Every section is required. The first missing one throws SettingsException and the
            // others are not read.
            textLineSettings = new TextLineSettings(SettingUtils.GetNode(rootNode,
                TextLineElementName));
            feedLineSettings = new FeedLineSettings(SettingUtils.GetNode(rootNode,
                FeedLineElementName));
            documentSettings = new DocumentSettings(SettingUtils.GetNode(rootNode,
                DocumentElementName));
            imageLineSettings = new ImageLineSettings(SettingUtils.GetNode(rootNode,
                ImageLineElementName));
            barcodeLineSettings = new BarcodeLineSettings(SettingUtils.GetNode(rootNode,
                BarcodeLineElementName));
        }
        #endregion

        #region Методы XML ------------------------------------------------------
        /// <summary>
        /// Строковое представление настроек в формате XML.
        /// </summary>
        /// <param name="rootElemtName">Имя корневого элемента XML.</param>
        /// <returns>Строковое представление настроек в формате XML.</returns>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>rootElemtName</c> равен <c>null</c>.</exception>
        public string ToXmlString(string rootElemtName)
        {
            // The root name wraps the sections, so the result can be parsed and its root passed
            // back to Settings(XmlNode).
            if (rootElemtName == null) throw new ArgumentNullException("rootElemtName");
            using (MemoryStream stream = new MemoryStream())
            {
                // UTF-16 is used on both the writing and reading side so the bytes decode back to
                // the same text.
                XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.Unicode);
                xmlWriter.WriteStartElement(rootElemtName);
                SaveToXml(xmlWriter);
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
                // После закрытия XmlTextWriter поток также закрывается. Вызываем 
                // сброс буфера вывода XmlTextWriter напрямую при помощи метода Flush.
                stream.Position = 0;
                // Reads with the same encoding the writer used.
                StreamReader streamReader = new StreamReader(stream, Encoding.Unicode);
                return streamReader.ReadToEnd();
            }
        }

        /// <summary>
        /// Сохраняет настройки.
        /// </summary>
        /// <param name="writer">Объект записи в <c>XML</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>writer</c> равен <c>null</c>.</exception>
        public void SaveToXml(XmlWriter writer)
        {
            // Sections are written in a fixed order under the names the constructor looks up, so
            // saved output loads back unchanged.
            if (writer == null) throw new ArgumentNullException("writer");
            writer.WriteStartElement(Settings.TextLineElementName);
            textLineSettings.SaveToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement(Settings.FeedLineElementName);
            feedLineSettings.SaveToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement(Settings.DocumentElementName);
            documentSettings.SaveToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement(Settings.ImageLineElementName);
            imageLineSettings.SaveToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement(Settings.BarcodeLineElementName);
            barcodeLineSettings.SaveToXml(writer);
            writer.WriteEndElement();
        }
        #endregion

        #region Properties -----------------------------------------------------
        /// <summary>
        /// Настройки пустых строк.
        /// </summary>
        public FeedLineSettings FeedLineSettings
        {
            // These getters return the live section objects. Changes made through them affect
            // these settings directly; use Clone for an independent copy.
            get { return feedLineSettings; }
        }

        /// <summary>
        /// Настройки текстовых строк.
        /// </summary>
        public TextLineSettings TextLineSettings
        {
            get { return textLineSettings; }
        }

        /// <summary>
        /// Настройки документа.
        /// </summary>
        public DocumentSettings DocumentSettings
        {
            get { return documentSettings; }
        }

        /// <summary>
        /// Настройки графических линий.
        /// </summary>
        public ImageLineSettings ImageLineSettings
        {
            get { return imageLineSettings; }
        }

        /// <summary>
        /// Настройки штрих-кодовых линий.
        /// </summary>
        public BarcodeLineSettings BarcodeLineSettings
        {
            get { return barcodeLineSettings; }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Deep copy via the private copy constructor.
        /// </summary>
        public object Clone() { return new Settings(this); }

        #endregion
    }
}
