/*
 * Translates an EldeLia.Font into numbers by its FontType: an integer code and a character width
 * and height, both looked up in two Hashtables filled in the constructor.
 */
using System;
using System.Collections;
using System.Drawing;
using EldeLia;

namespace FrPrinter
{
    /// <summary>
    /// Данные по соответствию шрифтов
    /// </summary>

    class FrFont
    {
        private EldeLia.Font font;
        private Hashtable typeSizeAccordance;
        private Hashtable fontTypes;
        
        /// <summary>
        /// Both tables are rebuilt for each instance and cover only FontA, FontB and FontC.
        /// </summary>
        public FrFont(EldeLia.Font font)
        {
            typeSizeAccordance = new Hashtable();
            typeSizeAccordance.Add(FontType.FontA, new Size(19, 10));
            typeSizeAccordance.Add(FontType.FontB, new Size(25, 12));
            typeSizeAccordance.Add(FontType.FontC, new Size(25, 24));

            fontTypes = new Hashtable();
            fontTypes.Add(FontType.FontA, 5);
            fontTypes.Add(FontType.FontB, 1);
            fontTypes.Add(FontType.FontC, 4);           

            this.font = font;
        }

        /// <summary>
        /// Тип шрифта
        /// </summary>
        public int Type
        {
            get
            {
                // Unboxes the stored int, so FontA gives 5; for a FontType missing from the table
                // the lookup yields null and the cast throws.
                return (int)fontTypes[font.Type];
            }
        }

        /// <summary>
        /// Высота шрифта
        /// </summary>
        public int Height
        {
            get
            {
                // Size takes width first, so FontA's Size(19, 10) gives Height 10 and Width 19.
                return ((Size)typeSizeAccordance[font.Type]).Height;
            }
        }

        /// <summary>
        /// Ширина шрифта
        /// </summary>
        public int Width
        {
            get
            {
                return ((Size)typeSizeAccordance[font.Type]).Width;
            }
        }
        
    }
}
