using System;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Настройки графической линии.
    /// </summary>
    [ComVisible(false)]
    public class ImageLineSettings : ICloneable
    {
        #region Constants ------------------------------------------------------

        /// <summary>
        /// Имя узла настроек базовой высоты.
        /// </summary>
        public const string BaseHeightElementName = "BaseHeight";
        #endregion

        #region Private fields -------------------------------------------------

        /// <summary>
        /// Minimum row height for image lines. Taller images keep their own height.
        /// </summary>
        private Int32 baseHeight;
        #endregion

        #region Constructors ---------------------------------------------------

        private ImageLineSettings(ImageLineSettings settings)
        {
            baseHeight = settings.baseHeight;
        }

        /// <summary>
        /// Создает настройки графической линии.
        /// Этот конструктор вызывается в <see cref="Settings.Settings">модуле</see>.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>rootNode</c> равен <c>null</c>.</exception>
        /// <exception cref="SettingsException">
        /// Некорректный XML-код настроек.</exception>
        internal ImageLineSettings(XmlNode rootNode)
        {
            // Missing or non-integer BaseHeight raises SettingsException.
            baseHeight = SettingUtils.GetNodeInt(rootNode, BaseHeightElementName);
            // Zero is allowed and lets the image height alone decide the row height.
            ValidateBaseHeight(baseHeight);
        }

        #endregion

        #region Methods --------------------------------------------------------

        /// <summary>
        /// Сохраняет настройки графической линии в <c>XML</c>.
        /// </summary>
        /// <param name="writer">Объект записи в <c>XML</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>writer</c> равен <c>null</c>.</exception>
        internal void SaveToXml(XmlWriter writer)
        {
            // Invariant culture keeps the saved value readable by GetNodeInt.
            writer.WriteElementString(BaseHeightElementName, baseHeight.ToString(
                CultureInfo.InvariantCulture.NumberFormat));
        }
        #endregion

        #region Properties -----------------------------------------------------

        /// <summary>
        /// Базовая высота графической линии.
        /// </summary>
        /// <exception cref="SettingsException">
        /// Недопустимое значение.</exception>
        public Int32 BaseHeight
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

        #region Private methods ------------------------------------------------

        private void ValidateBaseHeight(Int32 valueToValidate)
        {
            if (valueToValidate < 0)
            {
                throw new SettingsException(
                    "Недопустимая базовая высота '" + valueToValidate + "' графической линии.");
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Independent copy; the single field is a value type.
        /// </summary>
        public object Clone() { return new ImageLineSettings(this); }

        #endregion
    }
}
