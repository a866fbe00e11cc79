using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Threading;
using log4net;
using EldeLia;
using QuavovelDeviceInterface;

namespace FrPrinter
{
    /// <summary>
    /// Drives a receipt printer through a Firmware object chosen at Initialize. Settings are loaded
    /// first, a factory picks the firmware, and ResetMode runs. Until then firmware is null, so
    /// Initialize must come before any printing call. Print takes a Check, looks up a handler for
    /// each line by its exact runtime type, sends the line to the firmware, then cuts, waits,
    /// releases and checks status. Outcomes reach callers only through events. Printed and LowPaper
    /// fire on success. NoPaper, UnavoidableError and NotSupported fire on failures. In fiscal
    /// mode, OpenCheck and CloseCheck also go to the firmware.
    /// </summary>
    public class Printer : IPrinter, IDevice
	{
		#region [ Variables ]

        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private DeviceType type = DeviceType.None;

        /// <summary>
        /// Maps a line's Type to its handler; lookup uses GetType(), so a subclass of a registered
        /// line type would find no entry.
        /// </summary>
        private Hashtable processLines = new Hashtable();

		internal delegate void ProcessMethod(object line);

        /// <summary>
        /// Private backing events; the public events below only forward add and remove to these.
        /// </summary>
        private event VoidHandler _lowPaper;
        private event VoidHandler _noPaper;
        private event VoidHandler _printed;
        private event ErrorHandler _notSupported;
        private event ErrorHandler _unavoidableError;

        private event QuavovelDeviceNotificationHandler _onResetRequest;

		/// <summary>
		/// Stays null until Initialize succeeds.
		/// </summary>
		private Firmware firmware = null;

		private Settings settings = new Settings();

        #endregion

		public Printer() 
		{
            type = DeviceType.None;				

			// Registers one handler for each of the five line types that Check accepts.
			processLines.Add(typeof(TextLine),  
                new ProcessMethod(ProcessTextLine));
			processLines.Add(typeof(FeedLine),  
                new ProcessMethod(ProcessFeedLine));
			processLines.Add(typeof(ImageLine), 
                new ProcessMethod(ProcessImageLine));
            processLines.Add(typeof(BarcodeLine), 
                new ProcessMethod(ProcessBarcodeLine));
            processLines.Add(typeof(SaleLine), 
                new ProcessMethod(ProcessSaleLine));
		}


		#region [ IPrinter Members ]

        public event VoidHandler LowPaper 
        {
            add { _lowPaper += value; }
            remove { _lowPaper -= value; }
        }

        public event VoidHandler NoPaper 
        {
            add { _noPaper += value; }
            remove { _noPaper -= value; }
        }

        public event VoidHandler Printed
        {
            add { _printed += value; }
            remove { _printed -= value; }
        }

        public event ErrorHandler NotSupported
        {
            add { _notSupported += value; }
            remove { _notSupported -= value; }
        }

        public event ErrorHandler UnavoidableError
        {
            add { _unavoidableError += value; }
            remove { _unavoidableError -= value; }
        }

        /// <summary>
        /// Any failure while loading settings, choosing firmware or resetting is rethrown as
        /// PrinterInitializationException, with the original exception kept as the inner exception.
        /// </summary>
        public void Initialize(System.Xml.XmlNode xmlNode)
        {
            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Инициализация принтера.");
                }

                settings.Load(xmlNode);
                    
                FirmwareFactory firmwareFactory = new FirmwareFactory(settings);
                    
                firmware = firmwareFactory.GetFirmware();
                    
                // Runs only after firmware is assigned, because ResetMode calls into it.
                ResetMode();
            }
            catch (Exception ex)
            {
                throw new PrinterInitializationException(
                    "Ошибка инициализации принтера.", ex);
            }
        }

		/// <summary>
		/// In non-fiscal mode this returns true without contacting the firmware. In fiscal mode a
		/// PrinterException is logged and returns false, while other exceptions propagate.
		/// </summary>
		public bool OpenCheck()
		{
            if (settings.IsFiscalMode)
			{
				try 
				{
					firmware.OpenCheck();

					return true;
				}
				catch (PrinterException ex)
				{
				    log.Error("Не удалось открыть фискальный чек", ex);

					return false;
				}
			}
			else
			{
                return true;
			}
		}

		/// <summary>
		/// The firmware is contacted only in fiscal mode; failure is logged and not reported to the
		/// caller.
		/// </summary>
		public void CloseCheck()
		{
            if (settings.IsFiscalMode)
            {
                try
                {
                    firmware.CloseCheck();
                }
                catch (PrinterException ex)
                {
                    log.Error("Не удалось закрыть фискальный чек", ex);
                }
            }
        }

        public ICheck CreateCheck() 
		{
			return new FrPrinter.Check();
		}

		/// <summary>
		/// check must be the FrPrinter.Check returned by CreateCheck. Length is read before
		/// anything is printed. A foreign check or one holding an image line therefore prints
		/// nothing and is reported through NotSupported.
		/// </summary>
		public void Print(ICheck check)
		{
            try
            {
                // Length is computed up front so the wait after cutting can scale with the
                // receipt's height.
                int length = ((FrPrinter.Check)check).Length;

                firmware.StartPrinting();

                // Gives the printer a fixed 300 ms after StartPrinting before the first line is
                // sent.
                Thread.Sleep(300);

                foreach (Object line in (FrPrinter.Check)check)
                {
                    // Exact-type lookup in the table filled by the constructor.
                    ProcessMethod processMethod =
                        (ProcessMethod)processLines[line.GetType()];

                    processMethod(line);
                }

                firmware.Cut();

                // Waits 3 ms per unit of height. For example, a Length of 150 sleeps 450 ms before
                // the check is released.
                Thread.Sleep(length * 3);

                firmware.ReleaseCheck();

                // The status is refreshed after release, and IsLowPaper is read only after this
                // call.
                firmware.CheckPrinterStatus();

                // Printed is raised before LowPaper, and low paper is reported only when the whole
                // check printed without an exception.
                if (_printed != null)
                {
                    _printed();
                }

                if (firmware.IsLowPaper && _lowPaper != null)
                {
                    _lowPaper();
                }
            }
            catch (OutOfPaperException ex)
            {
                // Running out of paper is reported only through NoPaper, with no message passed.
                log.Error("Ошибка печати чека, кончилась чековая лента", ex);

                if (_noPaper != null)
                {
                    _noPaper();
                }
            }
            catch (PrinterException ex)
            {
                log.Error("Ошибка печати чека", ex);

                if (_unavoidableError != null)
                {
                    _unavoidableError(ex.Message);
                }
            }
            catch (InvalidCastException ex)
            {
                // Invalid or unsupported lines end up here, and their message is passed to
                // NotSupported.
                log.Error("Ошибка печати чека", ex);

                if (_notSupported != null)
                {
                    _notSupported(ex.Message);
                }
            }
        }

        /// <summary>
        /// Report failures are only logged; no event is raised.
        /// </summary>
        public void PrintReport()
        {
            try
            {
                firmware.PrintReport();
            }
            catch (PrinterException ex)
            {
                log.Error("Ошибка печати отчета", ex);
            }
        }

		#endregion

		#region [ Private Methods ]

		/// <summary>
		/// In fiscal mode this calls Prepare and then CloseCheck. A PrinterException from either
		/// call is swallowed so Initialize still succeeds, but if Prepare throws, CloseCheck is
		/// skipped.
		/// </summary>
		private void ResetMode()
		{
            if (settings.IsFiscalMode)
            {
                try
                {
                    log.Debug("Фискальный режим - подготовка печати...");
                    firmware.Prepare();

                    log.Debug("Фискальный режим - закрытие чека...");
                    firmware.CloseCheck();
                }
                catch (PrinterException)
                {
                    // Не документированная возможность драйвера,
                    // закрытия чека в открытом состоянии
                }
            }
        }

		private void ProcessTextLine(object line)
		{
			TextLine textLine = (FrPrinter.TextLine)line;
			firmware.PrintTextString(textLine.Text, textLine.Font);
		}

		private void ProcessFeedLine(object line)
		{
			FeedLine feedLine = (FrPrinter.FeedLine)line;
			// The feed is sent as the line's Quantity, while Check.Length counts the same line by
			// its Height.
			firmware.Feed(feedLine.Quantity);
		}

		private void ProcessImageLine(object line)
		{
            // Nothing is printed for the line; only NotSupported is raised, with a fixed message.
            if (_notSupported != null)
            {
                _notSupported("Печать рисунков не поддерживается.");
            }
		}

		private void ProcessBarcodeLine(object line)
		{
			BarcodeLine barcodeLine = (BarcodeLine)line;
            firmware.PrintBarcode(barcodeLine.Text, barcodeLine.BarcodeType,
                barcodeLine.Height);
        }
        
        private void ProcessSaleLine(object line)
        {
            SaleLine saleLine = (SaleLine)line;
            firmware.PrintSale(saleLine.SaleInformation);
        }

		#endregion

        #region IDevice Members

        public event QuavovelDeviceNotificationHandler OnResetRequest
        {
            add { _onResetRequest += value; }
            remove { _onResetRequest -= value; }
        }

        private QuavovelDeviceNotificationHandler _onSystemRebootRequest = null;
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest
        {
            add { _onSystemRebootRequest += value; }
            remove { _onSystemRebootRequest -= value; }
        }

        public void PowerUp()
        {
        }

        /// <summary>
        /// Initialised to DeviceType.None by the constructor and freely settable afterwards.
        /// </summary>
        public DeviceType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        #endregion
    }
}
