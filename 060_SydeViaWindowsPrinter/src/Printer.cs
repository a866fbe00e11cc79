using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Xml;
using EldeLia;
using QuavovelDeviceInterface;

namespace SydeVia.WindowsPrinter
{
    /// <summary>
    /// Представляет печатающее устройство. Реализует 
    /// <see cref="IPrinter"/>.
    /// </summary>
    [ComVisible(false)]
    public class Printer : IPrinter, IDevice
    {
        #region Private fields -------------------------------------------------
        /// <summary>
        /// lines, currentLine and topMargin carry state between PrintPage calls of a single job and
        /// are reset in the finally block of Print.
        /// </summary>
        Settings settings;
        IDocumentLineCollection lines;
        Int32 currentLine;
        Int32 topMargin;
        DeviceType deviceType;
        PrintController printController;
        #endregion

        #region Контруткоры инициализация ------------------------------------
        
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public Printer()
        {
            this.deviceType = DeviceType.None;
            this.settings = null;
            this.lines = null;
            this.currentLine = 0;
            this.topMargin = 0;
        }
                
        /// <summary>
        /// Сигнал для электропитания
        /// </summary>
        public void PowerUp()
        {
        }
        #endregion

        #region События --------------------------------------------------------
        
        /// <summary>
        /// Возникает при необходимости перезагрузки устройства
        /// </summary>        
        public event QuavovelDeviceNotificationHandler OnResetRequest;
        
        /// <summary>
        /// Возникает при необходимости перезагрузки системы
        /// </summary>        
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;
        
        #endregion

        #region IKKM Members
       
        /// <summary>
        /// Тип устройства
        /// </summary>
        public DeviceType Type
        {
            get { return this.deviceType; }
            set
            {
                this.deviceType = value;
            }
        }

        /// <summary>
        /// Закрыть чек
        /// </summary>
        public void CloseCheck()
        {
        } 

        /// <summary>
        /// Открыть чек
        /// </summary>        
        public Boolean OpenCheck()
        {
            return true;
        }
        /// <summary>
        /// Печать отчета
        /// </summary>        
        public void PrintReport()
        {
        }
        /// <summary>
        /// Вывод чека
        /// </summary>       
        public void Print(ICheck check)
        {
            if (check == null) throw new ArgumentNullException("check");
            // Only a Check from CreateCheck is accepted, because its Lines collection is read
            // directly.
            if (!(check is Check))
                throw new ArgumentOutOfRangeException("check",
                    check.GetType().FullName, "Недопустимый тип чека.");
            try
            {
                // The collection is stored so the page handler can reach it during Print.
                this.lines = (check as Check).Lines;
                PrintDocument document = new PrintDocument();
                // PrintPage is raised once per page. Each call resumes from currentLine.
                document.PrintPage += new PrintPageEventHandler(PrintPageEventHandler);
                // StandardPrintController sends the job without the progress dialog of the default
                // controller.
                document.PrintController = printController;
                // Print returns after every page requested through HasMorePages has been handled.
                document.Print();
            }
            catch (Exception ex)
            {
                // Any failure is reported through UnavoidableError instead of being thrown.
                // Printed is not raised in that case.
                DoFireUnavoidableError
                    ("Ошибка при печати '" + ex.Message + "'.");
                return;
            }
            finally
            {
                // Runs on both success and failure, so the next Print starts from the first line
                // with no offset.
                this.lines = null;
                this.currentLine = 0;
                this.topMargin = 0;
            }
            DoFirePrinted();
        }

        /// <summary>
        /// Подготовить устройство к использованию
        /// </summary>
        /// <param name="xmlNode">XML-код с настройками устройства</param>
        public void Initialize(XmlNode xmlNode)
        {
            if (xmlNode == null) throw new ArgumentNullException("xmlNode");
            // If the XML is invalid, the Settings constructor throws before assignment and the
            // previous settings remain in use. The error reaches the caller as the printer's
            // initialization failure.
            try
            {
                settings = new Settings(xmlNode);
            }
            catch (SettingsException ex)
            {
                throw new PrinterInitializationException(ex.Message, ex);
            }
            // Under Mono the printer's pages report no visible area, which the page handler
            // measures: there each page is drawn as an image and then sent (stubs/PageImagePrinter).
            if (System.Type.GetType("Mono.Runtime") == null)
                printController = new StandardPrintController();
            else
                printController = new PageImagePrinter.PageImagePrintController();
        }

        /// <summary>
        /// Сохранить отчет
        /// </summary>       
        public void SaveReport()
        {
        }
        
        /// <summary>
        /// Создает новый объект <see cref="ICheck"/>.
        /// </summary>
        public ICheck CreateCheck()
        {
            return new Check();
        }

        public void RecallReports()
        {
        }
        #endregion

        #region Events ---------------------------------------------------------
        
        /// <summary>
        /// Возникает при попытке выполнить не поддерживаемую операцию.
        /// </summary>
        public event ErrorHandler NotSupported;

        /// <summary>
        /// Возникает при отсутствии бумаги.
        /// </summary>
        public event VoidHandler NoPaper;
        
        /// <summary>
        /// Возникает при малом количестве бумаги.
        /// </summary>
        public event VoidHandler LowPaper;

        /// <summary>
        /// Возникает при печати при возникновении не устранимой ошибки.
        /// </summary>
        public event ErrorHandler UnavoidableError;
        
        /// <summary>
        /// Возникает по окончании печати.
        /// </summary>
        public event VoidHandler Printed;
        #endregion

        #region Private methods ------------------------------------------------

        private void DoFireUnavoidableError(String description)
        {
            if (UnavoidableError != null) UnavoidableError(description);
        }
        
        private void DoFirePrinted()
        {
            if (Printed != null) Printed();
        }

        private void PrintPageEventHandler(Object sender,
            PrintPageEventArgs args)
        {
            // topMargin, zero or negative, shifts the first line of this page up by the part of it
            // already printed on the previous page.
            IDocument document = new Document(settings, args.Graphics, topMargin);
            Int32 firstLineIdx = this.currentLine;
            // Assume a single page; set to true only when a line crosses the bottom edge.
            args.HasMorePages = false;
            // Cleared at once so the offset applies only to the page right after an overflow.
            topMargin = 0;
            for (Int32 lineIdx = firstLineIdx; lineIdx < lines.Count; lineIdx++)
            {
                Int32 currentTopY = document.CurrentTopLeft.Y;
                // The line is drawn first and checked afterwards. A line that crosses the bottom
                // is partly printed here and printed again on the next page.
                document.Draw(lines[lineIdx]);
        
                // Overflow test: the new top position lies below the printable area.
                if (document.CurrentTopLeft.Y - document.Graphics.VisibleClipBounds.Top >
                    document.Graphics.VisibleClipBounds.Height)
                {
                    //Вычислим высоту ненапечатанной строки документа
                    topMargin = -(Int32)(document.Graphics.VisibleClipBounds.Top +
                        document.Graphics.VisibleClipBounds.Height - currentTopY);
                    // The next page restarts with this same line.
                    currentLine = lineIdx;
                    args.HasMorePages = true;
                    break;
                }
            }
        }
        #endregion
    }
}
