using System;
using System.Xml;
using System.Globalization;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Вспомогательный класс по работе с настройками.
    /// </summary>
    sealed class SettingUtils
    {
        #region Constructors ---------------------------------------------------

        /// <summary>
        /// Private constructor: the class holds only static helpers and is never instantiated.
        /// </summary>
        private SettingUtils() { }

        #endregion

        #region Methods --------------------------------------------------------

        /// <summary>
        /// Возвращает узел настроек.
        /// </summary>
        /// <param name="rootNode">Родительский узел настроек.</param>
        /// <param name="nodeName">Имя узла.</param>
        /// <returns>Найденный узел.</returns>
        /// <exception cref="SettingsException">Узел не найден.</exception>
        public static XmlNode GetNode(XmlNode rootNode, string nodeName)
        {
            // nodeName is an XPath expression relative to rootNode. SelectSingleNode returns the
            // first match, so any duplicate elements after the first are ignored.
            XmlNode result = rootNode.SelectSingleNode(nodeName);
            // A missing node raises SettingsException instead of returning null, so callers can
            // pass the result straight into nested settings constructors.
            if (result == null)
            {
                throw new SettingsException("Элемент '" + nodeName + "' настроек не найден.");
            }
            return result;
        }

        /// <summary>
        /// Возвращает текст узла настроек.
        /// </summary>
        /// <param name="rootNode">Родительский узел настроек.</param>
        /// <param name="nodeName">Имя узла.</param>
        /// <returns>Текст найденного узла.</returns>
        /// <exception cref="SettingsException">Узел не найден.</exception>
        public static string GetNodeText(XmlNode rootNode, string nodeName)
        {
            // A node without children counts as missing. An element such as "<Name/>" or
            // "<Name></Name>" therefore raises SettingsException rather than yielding an empty
            // string.
            if (rootNode.HasChildNodes)
            {
                XmlNode node = rootNode.SelectSingleNode(nodeName);
                // Only the first matching node is read. Its InnerText joins all nested text.
                if (node != null && node.InnerText != null) return node.InnerText;
            }
            throw new SettingsException("Элемент '" + nodeName + "' настроек не найден.");
        }

        /// <summary>
        /// Возвращает значение дробного типа узла настроек.
        /// </summary>
        /// <param name="rootNode">Родительский узел настроек.</param>
        /// <param name="nodeName">Имя узла.</param>
        /// <returns>Значение найденного узла.</returns>
        /// <exception cref="SettingsException">Узел не найден или его значение
        /// не соответствует типу.</exception>
        public static Single GetNodeFloat(XmlNode rootNode, string nodeName)
        {
            // A missing node is reported by GetNodeText as is. Only parse failures are wrapped
            // below.
            string nodeText = GetNodeText(rootNode, nodeName);
            try
            {
                  // The invariant culture makes the decimal point the separator regardless of the
                  // machine's regional settings, matching how SaveToXml writes the value.
                  return Single.Parse(nodeText,
                    CultureInfo.InvariantCulture.NumberFormat);
            }
            catch (FormatException)
            {
                // Format and overflow failures get the same message, so callers handle a single
                // exception type for any bad value.
                throw new SettingsException("Недопустимое значение '" + nodeText +
                    "' дробного элемента '" + nodeName + "' настроек.");
            }
            catch (OverflowException)
            {
                throw new SettingsException("Недопустимое значение '" + nodeText +
                    "' дробного элемента '" + nodeName + "' настроек.");
            }
        }

        /// <summary>
        /// Возвращает значение целочисленного типа узла настроек.
        /// </summary>
        /// <param name="rootNode">Родительский узел настроек.</param>
        /// <param name="nodeName">Имя узла.</param>
        /// <returns>Значение найденного узла.</returns>
        /// <exception cref="SettingsException">Узел не найден или его значение
        /// не соответствует типу.</exception>
        public static Int32 GetNodeInt(XmlNode rootNode, string nodeName)
        {
            // A missing node propagates from GetNodeText unchanged.
            string nodeText = GetNodeText(rootNode, nodeName);
            try
            {
                // Invariant culture keeps parsing identical on every machine. A fractional value
                // such as "1.5" fails here with FormatException.
                return Int32.Parse(nodeText,
                    CultureInfo.InvariantCulture.NumberFormat);
            }
            catch (FormatException)
            {
                throw new SettingsException("Недопустимое значение '" + nodeText +
                    "' целочисленного элемента '" + nodeName + "' настроек.");
            }
            catch (OverflowException)
            {
                // Values outside the Int32 range, such as "3000000000", land here and are reported
                // like malformed text.
                throw new SettingsException("Недопустимое значение '" + nodeText +
                    "' целочисленного элемента '" + nodeName + "' настроек.");
            }
        }
        #endregion
    }
}
