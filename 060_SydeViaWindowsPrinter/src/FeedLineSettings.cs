using System;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Настройки пустых строк.
    /// </summary>
    [ComVisible(false)]
    public class FeedLineSettings : ICloneable
    {
        #region Constants ------------------------------------------------------

        /// <summary>
        /// Имя узла настроек базовой высоты.
        /// </summary>
        public const string BaseHeightElementName = "BaseHeight";
        #endregion

        #region Private fields -------------------------------------------------

        /// <summary>
        /// Height unit for blank lines. DocumentFeedLine multiplies it by the number of requested
        /// lines.
        /// </summary>
        private Int32 baseHeight;
        #endregion

        #region Constructors ---------------------------------------------------

        /// <summary>
        /// Copy constructor used only by Clone. The single field is a value type, so the copy is
        /// independent.
        /// </summary>
        private FeedLineSettings(FeedLineSettings settings)
        {
            baseHeight = settings.baseHeight;
        }

        /// <summary>
        /// Создает настройки пустых строк из <c>XML</c>. Этот конструктор
        /// вызывается в <see cref="Settings.Settings">модуле</see>.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>rootNode</c> равен <c>null</c>.</exception>
        /// <exception cref="SettingsException">
        /// Некорректный XML-код настроек.</exception>
        internal FeedLineSettings(XmlNode rootNode)
        {
            // Missing or non-integer BaseHeight raises SettingsException from SettingUtils.
            baseHeight = SettingUtils.GetNodeInt(rootNode, BaseHeightElementName);
            // Zero is accepted and makes blank lines take no height. Only negative values are
            // rejected.
            ValidateBaseHeight(baseHeight);
        }

        #endregion

        #region Methods --------------------------------------------------------

        /// <summary>
        /// Сохраняет настройки пустой строки в <c>XML</c>.
        /// </summary>
        /// <param name="writer">Объект записи в <c>XML</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// Параметр <c>writer</c> равен <c>null</c>.</exception>
        internal void SaveToXml(XmlWriter writer)
        {
            // Written with the invariant culture so that GetNodeInt reads the same value back.
            writer.WriteElementString(BaseHeightElementName, baseHeight.ToString(
                CultureInfo.InvariantCulture.NumberFormat));
        }
        #endregion

        #region Properties -----------------------------------------------------

        /// <summary>
        /// Базовая высота пустой линии.
        /// </summary>
        /// <exception cref="SettingsException">
        /// Недопустимое значение высоты.</exception>
        public Int32 BaseHeight
        {
            get { return baseHeight; }
            set
            {
                // Validation runs before assignment, so a rejected value leaves the previous
                // height unchanged.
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
                    "Недопустимая базовая высота '" + valueToValidate + "' пустой линии.");
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns an independent copy; changing it does not affect this instance.
        /// </summary>
        public object Clone() { return new FeedLineSettings(this); }

        #endregion
    }
}
