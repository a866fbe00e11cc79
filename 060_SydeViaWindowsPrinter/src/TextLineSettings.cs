using System;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Настройки текстовых строк.
    /// </summary>
    [ComVisible(false)]
    public class TextLineSettings : ICloneable
    {
        #region Constants ------------------------------------------------------

        /// <summary>
        /// Имя узла настроек шрифтов.
        /// </summary>
        public const String FontsElementName = "Fonts";

        /// <summary>
        /// Имя узла настроек большого шрифта.
        /// </summary>
        public const String BigElementName = "Big";

        /// <summary>
        /// Имя узла настроек среднего шрифта.
        /// </summary>
        public const String MediumElementName = "Medium";

        /// <summary>
        /// Имя узла настроек малого шрифта.
        /// </summary>
        public const String SmallElementName = "Small";

        /// <summary>
        /// Имя настройки базовой высоты.
        /// </summary>        
        public const String BaseHeightElementName = "BaseHeight";
        #endregion

        #region Private fields -------------------------------------------------

        /// <summary>
        /// The three fonts are always non-null after construction, because each node is required.
        /// </summary>
        private FontSettings fontBig;
        private FontSettings fontMedium;
        private FontSettings fontSmall;
        /// <summary>
        /// Minimum height of a text row. Taller measured text keeps its own height.
        /// </summary>
        private Int32 baseHeight;
        #endregion

        #region Constuctors ----------------------------------------------------

        /// <summary>
        /// Deep copy: fonts are cloned so editing the copy does not change the original.
        /// </summary>
        private TextLineSettings(TextLineSettings settings)
        {
            fontBig = (FontSettings)settings.fontBig.Clone();
            fontMedium = (FontSettings)settings.fontMedium.Clone();
            fontSmall = (FontSettings)settings.fontSmall.Clone();
            baseHeight = settings.baseHeight;
        }

        /// <summary>
        /// Создает настройки текстовой линии из <c>XML</c>. Этот конструктор
        /// вызывается в <see cref="Settings.Settings">модуле</see>.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>rootNode</c> равен <c>null</c>.</exception>
        /// <exception cref="SettingsException">
        /// Некорректный XML-код настроек.</exception>
        internal TextLineSettings(XmlNode rootNode)
        {
            // Expected layout: Fonts contains Big, Medium and Small. Each is required, and a
            // missing one raises SettingsException.
            XmlNode fontsNode = SettingUtils.GetNode(rootNode, FontsElementName);
            fontBig = new FontSettings(SettingUtils.GetNode(
                fontsNode, BigElementName));
            fontMedium = new FontSettings(SettingUtils.GetNode(
                fontsNode, MediumElementName));
            fontSmall = new FontSettings(SettingUtils.GetNode(
                fontsNode, SmallElementName));

            // BaseHeight is read from beside Fonts, not from inside it.
            baseHeight = SettingUtils.GetNodeInt(rootNode, 
                BaseHeightElementName);
            // Zero is allowed; only negative heights are rejected.
            ValidateBaseHeight(baseHeight);
        }
        #endregion

        #region Methods --------------------------------------------------------

        /// <summary>
        /// Сохраняет настройки текстовой линии в <c>XML</c>.
        /// </summary>
        /// <param name="writer">Объект записи в <c>XML</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>writer</c> равен <c>null</c>.</exception>
        internal void SaveToXml(XmlWriter writer)
        {
            // Writes the same nesting the constructor reads: Fonts holding Big, Medium and Small.
            writer.WriteStartElement(FontsElementName);
            writer.WriteStartElement(BigElementName);
            fontBig.SaveToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement(MediumElementName);
            fontMedium.SaveToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement(SmallElementName);
            fontSmall.SaveToXml(writer);
            writer.WriteEndElement();
            // Closes Fonts before BaseHeight so it is written as a sibling, where the constructor
            // looks for it.
            writer.WriteEndElement();
            // Invariant culture keeps the value readable by GetNodeInt.
            writer.WriteElementString(BaseHeightElementName, baseHeight.ToString(
                CultureInfo.InvariantCulture.NumberFormat));
        }
        #endregion

        #region Properties -----------------------------------------------------

        /// <summary>
        /// Получает настройки большого шрифта.
        /// </summary>
        public FontSettings FontBig
        {
            get { return fontBig; }
        }

        /// <summary>
        /// Получает настройки среднего шрифта.
        /// </summary>
        public FontSettings FontMedium
        {
            get { return fontMedium; }
        }

        /// <summary>
        /// Получает настройки малого шрифта.
        /// </summary>
        public FontSettings FontSmall
        {
            get { return fontSmall; }
        }

        /// <summary>
        /// Базовая высота текстовой линии.
        /// </summary>
        /// <exception cref="SettingsException">
        /// Недопустимое значение высоты.</exception>
        public int BaseHeight
        {
            get { return baseHeight; }
            set
            {
                // Validation runs before assignment, so a rejected value keeps the old one.
                ValidateBaseHeight(value);
                baseHeight = value;
            }
        }
        #endregion

        #region Private methods ----------------------------------------------

        private void ValidateBaseHeight(Int32 valueToValidate)
        {
            if (valueToValidate < 0)
            {
                throw new SettingsException(
                    "Недопустимая базовая высота '" + valueToValidate + "' строковой линии.");
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Deep copy via the private copy constructor.
        /// </summary>
        public object Clone() { return new TextLineSettings(this); }
        #endregion
    }
}
