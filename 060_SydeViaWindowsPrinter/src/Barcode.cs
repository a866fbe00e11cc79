using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using ZXing;
using ZXing.OneD;

namespace SydeVia.WindowsPrinter.Barcode
{
    /// <summary>
    /// Штрих-код Code 39 или Code 128 (набор A, B или автоматический выбор
    /// наборов), рисуемый полосами на <see cref="Graphics"/>. Кодирование
    /// выполняет пакет ZXing.Net.
    /// </summary>
    [ComVisible(false)]
    public class Barcode
    {
        /// <summary>Вид штрих-кода.</summary>
        public enum tbarType { ttCode39, ttCode128 }

        /// <summary>Набор символов Code 128.</summary>
        public enum tCode128Type { c128CodeSetAuto, c128CodeSetA, c128CodeSetB }

        private String code = String.Empty;
        private tbarType barType = tbarType.ttCode39;
        private tCode128Type barCode128Set = tCode128Type.c128CodeSetAuto;

        /// <summary>Отступ полос слева.</summary>
        public int BarleftMargin = 10;
        /// <summary>Отступ полос сверху.</summary>
        public int BartopMargin = 10;
        /// <summary>Ширина самой узкой полосы.</summary>
        public int barWidth = 1;
        /// <summary>Высота полос.</summary>
        public int barHeight = 50;
        /// <summary>Ширина нарисованного вместе с отступом слева.</summary>
        public int paintedWidth;
        /// <summary>Высота нарисованного вместе с отступом сверху.</summary>
        public int paintedHeight;

        /// <summary>Кодируемый текст.</summary>
        public String Code
        {
            set { code = value; }
        }

        /// <summary>Вид штрих-кода.</summary>
        public tbarType BarType
        {
            set { barType = value; }
        }

        /// <summary>Набор символов Code 128.</summary>
        public tCode128Type BarCode128Set
        {
            set { barCode128Set = value; }
        }

        /// <summary>
        /// Рисует полосы штрих-кода с отступами и запоминает нарисованный
        /// размер, каким бы ни была поверхность.
        /// </summary>
        public void paintBarcode(Graphics g)
        {
            bool[] modules = Encode();
            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i])
                {
                    g.FillRectangle(Brushes.Black, BarleftMargin + i * barWidth, BartopMargin,
                        barWidth, barHeight);
                }
            }
            paintedWidth = BarleftMargin + modules.Length * barWidth;
            paintedHeight = BartopMargin + barHeight;
        }

        /// <summary>
        /// Модули штрих-кода слева направо, true - полоса.
        /// </summary>
        private bool[] Encode()
        {
            if (barType == tbarType.ttCode39)
            {
                return new Code39Writer().encode(code);
            }
            IDictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            switch (barCode128Set)
            {
                case tCode128Type.c128CodeSetA:
                    hints[EncodeHintType.FORCE_CODE_SET] = "A";
                    break;
                case tCode128Type.c128CodeSetB:
                    hints[EncodeHintType.FORCE_CODE_SET] = "B";
                    break;
            }
            return new Code128Writer().encode(code, hints);
        }
    }
}
