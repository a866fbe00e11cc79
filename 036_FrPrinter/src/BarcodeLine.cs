/*
 * Holds one barcode line to print: the text to encode, its BarcodeType and a height, fixed by the
 * constructor and exposed only through read-only properties.
 */
using System;
using EldeLia;

namespace FrPrinter
{
    /// <summary>
    /// Строка с ШК
    /// </summary>
    class BarcodeLine
    {
        String text;
        BarcodeType type;
        int height;

        /// <summary>
        /// Stores the arguments as given with no checks, so a null text or a zero or negative
        /// height passes through unchanged.
        /// </summary>
        public BarcodeLine(String text, BarcodeType type, int height)
        {
            this.text = text;
            this.type = type;
            this.height = height;
        }

        /// <summary>
        /// Текст ШК
        /// </summary>
        public String Text
        {
            get
            {
                return text;
            }
        }


        /// <summary>
        /// Тип ШК
        /// </summary>
        public BarcodeType BarcodeType
        {
            get
            {
                return type;
            }

        }

        /// <summary>
        /// Высота ШК
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }

        }
    }
}
