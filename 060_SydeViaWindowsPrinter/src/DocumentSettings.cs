/*
 * Holds four integer layout values for a printed document: the left offset, the top offset, the
 * printed width and the space between lines. The values are read from child elements of an XML
 * node, or copied from another instance through Clone. SaveToXml writes them back under the same
 * element names. Both the XML constructor and every property setter run the matching Validate
 * method, which throws SettingsException on a negative value. The copy constructor skips
 * validation because its source instance was already filled through those validated paths.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter
{
    /// <summary>Настройки документа.</summary>
    [ComVisible(false)]
    public class DocumentSettings : ICloneable
    {
        /// <summary>
        /// The reading constructor and SaveToXml share these element names, so renaming one changes
        /// both the expected input and the written output.
        /// </summary>
        public const string LeftMarginElementName = "LeftMargin";
        public const string TopMarginElementName = "TopMargin";
        public const string WidthElementName = "Width";
        public const string LineSpaceElementName = "LineSpace";

        /// <summary>Смещение в лево.</summary>
        private int leftMargin;
        /// <summary>Смещение сверху.</summary>
        private int topMargin;
        /// <summary>Ширина печатаемых данных.</summary>
        private int width;
        /// <summary>Размер между строчками.</summary>
        private int lineSpace;

        /// <summary>
        /// Copies the four fields directly without validation; only Clone calls it.
        /// </summary>
        private DocumentSettings(DocumentSettings settings)
        {
            leftMargin = settings.leftMargin;
            topMargin = settings.topMargin;
            width = settings.width;
            lineSpace = settings.lineSpace;
        }

        internal DocumentSettings(XmlNode rootNode)
        {
            // All four values are read before any is validated, so one negative value aborts
            // construction with SettingsException and no instance is produced.
            leftMargin = SettingUtils.GetNodeInt(rootNode, LeftMarginElementName);
            topMargin = SettingUtils.GetNodeInt(rootNode, TopMarginElementName);
            width = SettingUtils.GetNodeInt(rootNode, WidthElementName);
            lineSpace = SettingUtils.GetNodeInt(rootNode, LineSpaceElementName);
            ValidateLeftMargin(leftMargin);
            ValidateTopMargin(topMargin);
            ValidateWidth(width);
            ValidateLineSpace(lineSpace);
        }

        internal void SaveToXml(XmlWriter writer)
        {
            // Invariant formatting makes the sign and digits independent of the current culture,
            // so the reading constructor can parse the written values back consistently.
            writer.WriteElementString(LeftMarginElementName, leftMargin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            writer.WriteElementString(TopMarginElementName, topMargin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            writer.WriteElementString(WidthElementName, width.ToString(CultureInfo.InvariantCulture.NumberFormat));
            writer.WriteElementString(LineSpaceElementName, lineSpace.ToString(CultureInfo.InvariantCulture.NumberFormat));
        }

        /// <summary>Смещение в лево.</summary>
        public int LeftMargin
        {
            get { return leftMargin; }
            set 
            {
                // Validation runs before assignment, so a rejected value throws and leaves the
                // previous value in place.
                ValidateLeftMargin(value);
                leftMargin = value;
            }
        }

        /// <summary>Смещение сверху.</summary>
        public int TopMargin
        {
            get { return topMargin; }
            set
            {
                ValidateTopMargin(value);
                topMargin = value;
            }
        }

        /// <summary>Ширина печатаемых данных.</summary>
        public int Width
        {
            get { return width; }
            set
            {
                ValidateWidth(value);
                width = value;
            }
        }

        /// <summary>Размер между строчками.</summary>
        public int LineSpace
        {
            get { return lineSpace; }
            set
            {
                ValidateLineSpace(value);
                lineSpace = value;
            }
        }

        /// <summary>Проверка смещения в лево.</summary>
        private void ValidateLeftMargin(int valueToValidate)
        {
            // Zero is accepted and only negative values throw; the other three Validate methods
            // apply the same rule.
            if (valueToValidate < 0)
            {
                throw new SettingsException("У документа недопустимое смещение в лево '" + valueToValidate + "'.");
            }
        }

        /// <summary>Проверка смещения сверху.</summary>
        private void ValidateTopMargin(int valueToValidate)
        {
            if (valueToValidate < 0)
            {
                throw new SettingsException("У документа недопустимое смещение в право '" + valueToValidate + "'.");
            }
        }

        /// <summary>Проверка ширины печатаемых данных.</summary>
        private void ValidateWidth(int valueToValidate)
        {
            if (valueToValidate < 0)
            {
                throw new SettingsException("Недопустимая ширина '" + valueToValidate + "' документа.");
            }
        }

        /// <summary>Проверка размера между строчками.</summary>
        private void ValidateLineSpace(int valueToValidate)
        {
            if (valueToValidate < 0)
            {
                throw new SettingsException("Недопустимый размер '" + valueToValidate + "' между строчками документа.");
            }
        }

        /// <summary>Создает копию объекта.</summary>
        public object Clone()
        {
            // The fields are plain ints, so changing the copy's properties never affects the
            // original.
            return new DocumentSettings(this);
        }
    }
}
