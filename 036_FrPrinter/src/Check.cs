/*
 * Collects the lines of one receipt (text, feed, image, barcode and sale lines) in the order they
 * are added, and hands them back in that same order through enumeration. The Add methods wrap
 * their arguments in line objects and append them. Length walks the same list to total the printed
 * height before anything is sent to the printer. Only text, feed and barcode lines add height. A
 * sale line adds nothing, and an image line or any other object makes Length throw
 * InvalidCastException. Printer.Print reads Length first, so such a check fails before printing
 * starts.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using log4net;

namespace FrPrinter
{
	internal class Check : EldeLia.ICheck, IEnumerable
	{
        private static readonly ILog log =
             LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType); 
        
        #region [ Variables ]

		/// <summary>
		/// Holds line objects in insertion order; the Add methods only append and nothing removes
		/// entries, so a check is filled once and then printed.
		/// </summary>
		private ArrayList lines = null; 

        #endregion                                       

		public Check()
		{
			lines = new ArrayList();
        }


        #region [ ICheck Members ]

        public IEnumerator GetEnumerator()
        {
            // Yields lines in the order they were added, which is the order Printer.Print sends
            // them to the firmware.
            return lines.GetEnumerator();
        }

        public void AddImageLine(Bitmap bitmap)
        {
            lines.Add(new ImageLine(bitmap));
        }

        public void AddFeedLine(int height)
        {
            lines.Add(new FeedLine(height));
        }

        public void AddFeedLine()
        {
            lines.Add(new FeedLine());
        }

        public void AddTextLine(string text, EldeLia.Font font)
        {
            // The EldeLia font is converted to an FrFont when the line is added, so the stored
            // line already carries the printer-side font.
            lines.Add(new TextLine(text, new FrPrinter.FrFont(font)));
        }

        public void AddBarcodeLine(string text, EldeLia.BarcodeType type, 
            int height)
        {
            // The guard skips building the debug string when debug logging is off.
            if (log.IsDebugEnabled)
            { 
                log.Debug("Добавляем штрих-код: " + text + " - "
                    + type.ToString() + " - " + height);
            }
    
            lines.Add(new FrPrinter.BarcodeLine(text, type, height));
        }

        public void AddSale(EldeLia.SaleInformation sale)
        {
            lines.Add(new SaleLine(sale));
        }
        
        public Int32 Length
        {
            get
            {
                // Sums line heights. For example, a text line of height 20, a barcode line of
                // height 50 and a feed line of height 10 give 80.
                Int32 length = 0;

                foreach (object obj in lines)
                {
                    if (obj is TextLine) 
                    {
                        length += ((TextLine)obj).Height;
                    }
                    else if (obj is FeedLine)
                    {
                        length += ((FeedLine)obj).Height;
                    }
                    else if (obj is ImageLine)
                    {
                        // An image line aborts the whole total; Printer.Print catches this
                        // InvalidCastException and raises NotSupported.
                        throw new InvalidCastException(
                            "Данный принтер не поддерживает печать изображений."); 
                    }
                    else if (obj is BarcodeLine)
                    {
                        length += ((BarcodeLine)obj).Height;
                    }
                    else if (obj is SaleLine)
                    {

                    }
                    else
                    {
                        // Anything that is not one of the five line classes is rejected the same
                        // way as an image line.
                        throw new InvalidCastException(
                            "Данный тип не является линией."); 
                    }
                }

                return length;
            }
        }
       
        #endregion
    }
}
