using System;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Настройки шрифта.
    /// </summary>
    [ComVisible(false)]
    public class FontSettings : ICloneable
    {
        #region Constants ------------------------------------------------------

        /// <summary>
        /// Имя узла, соответствующего свойству <see cref="FamilyName">FamilyName</see>.
        /// </summary>
        public const String NameElement = "Name";

        /// <summary>
        /// Имя узла настроек, соответствующего свойству <see cref="Size">Size</see>.
        /// </summary>
        public const String SizeElement = "Size";
        #endregion

        #region Private fields -------------------------------------------------
        
        /// <summary>
        /// familyName is never null: the XML constructor throws if the node is missing and the
        /// setter rejects null. Clone relies on this.
        /// </summary>
        private String familyName;
        /// <summary>
        /// Font size in points; always greater than zero.
        /// </summary>
        private Single size;
        #endregion

        #region Constructors ---------------------------------------------------

        private FontSettings(FontSettings settings)
        {
            // Clone is safe to call here because familyName is never null.
            familyName = (String) settings.familyName.Clone();
            size = settings.size;
        }

        /// <summary>
        /// Создает настройки шрифта из <c>XML</c>. Этот конструктор
        /// вызывается в <see cref="TextLineSettings.TextLineSettings">модуле
        /// настроек текстовой строки</see>.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>rootNode</c> равен <c>null</c>.</exception>
        /// <exception cref="SettingsException">
        /// Некорректный XML-код настроек.</exception>
        internal FontSettings(XmlNode rootNode)
        {
            // An empty Name element raises SettingsException through GetNodeText. An empty family
            // name, which selects the monospace fallback, can only be set through FamilyName.
            familyName = SettingUtils.GetNodeText(rootNode, NameElement);
            size = SettingUtils.GetNodeFloat(rootNode, SizeElement);
            // Size must be positive; zero or a negative value raises SettingsException.
            ValidateSize(size);
        }
        #endregion

        #region Methods --------------------------------------------------------

        /// <summary>
        /// Сохраняет настройки шрифта в <c>XML</c>.
        /// </summary>
        /// <param name="writer">Объект записи в <c>XML</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>writer</c> равен <c>null</c>.</exception>
        internal void SaveToXml(XmlWriter writer)
        {
            // Element names match the ones the constructor reads, so saved fonts load back.
            writer.WriteElementString(NameElement, familyName);
            // Invariant culture writes a decimal point that GetNodeFloat parses back.
            writer.WriteElementString(SizeElement, size.ToString(
                CultureInfo.InvariantCulture.NumberFormat));
        }
        #endregion

        #region Properties -----------------------------------------------------

        /// <summary>
        /// Получает или задает имя семейства шрифтов.
        /// </summary>
        public String FamilyName
        {
            get { return familyName; }
            set
            {
                // Null is rejected, but an empty string is accepted and selects the monospace
                // fallback when drawing.
                if (value == null) throw new ArgumentNullException("value");
                familyName = value;
                return;
            }
        }

        /// <summary>
        /// Получает или задает размер шрифта.
        /// </summary>
        /// <exception cref="SettingsException">
        /// Недопустимое значение размера шрифта.</exception>
        public Single Size
        {
            get { return size; }
            set
            {
                // Validation runs before assignment, so a rejected size keeps the old one.
                ValidateSize(value);
                size = value;
            }
        }
        #endregion

        #region Private methods ------------------------------------------------

        private void ValidateSize(Single valueToValidate)
        {
            // Only strictly positive sizes are accepted.
            if (valueToValidate <= 0)
            {
                throw new SettingsException(
                    "Недопустимый размер '" + valueToValidate + "' шрифта.");
            }
        }
        #endregion

        #region ICloneable Members

        public object Clone() { return new FontSettings(this); }

        #endregion
    }
}
