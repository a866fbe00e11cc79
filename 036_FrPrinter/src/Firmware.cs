using System;

using EldeLia;

using log4net;
using System.Reflection;
using System.Threading;

namespace FrPrinter
{
	/// <summary> 
	/// Базовый класс, описывающий прошивку. Используется в случае,
	/// когда не удаётся определить корректную прошивку.
	/// </summary>
	class Firmware
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// errorCode and errorDescription are filled only by GetError.
		/// </summary>
		protected string	errorDescription;
		protected int		errorCode;
		protected FrDriverWrapper	driver;
		protected Settings	settings;
		private System.Collections.Hashtable fonts = new System.Collections.Hashtable();
		/// <summary>
		/// Set by a fiscal operation and cleared by Cut or CloseCheck. While it is set, Cut skips
		/// cutting once.
		/// </summary>
		private bool isFiscal = false;

		/// <summary> 
		/// Конструктор прошивки.
		/// </summary>
		/// <param name="driver"> Драйвер принтера.</param>
		/// <param name="settings"> Настройки печати.</param>
		/// <exception cref="PrinterException"> Ошибка при инициализации принтера.</exception>
		/// <exception cref="FirmwareException"> 
		/// Не удаётся определить корректность прошивки.
		/// </exception>
		public Firmware(FrDriverWrapper driver, Settings settings)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Создание Firmware.");
			}

			this.driver = driver;
			this.settings = settings;
			// IsSuitableVersion is virtual and runs here, before any derived constructor body.
			// Overrides must rely only on constants and their arguments.
			string driverVersion = this.driver.ECRSoftVersion;
			int driverBuild = this.driver.ECRBuild;
			// The base version always passes, so this class never throws FirmwareException itself.
			// The driver reads above can still throw PrinterException.
			if (!IsSuitableVersion(driverVersion, driverBuild))
				throw new FirmwareException("Неправильная версия прошивки.");
		}

		protected void WaitForLongOperation()
		{
			// Polls every 100 ms with no time limit, unlike InvokeMethod. It returns only when the
			// mode is neither 0 nor 12 and the submode is neither 4 nor 5.
			while (true)
			{
				driver.GetShortECRStatus();
				int mode = driver.ECRMode;
				int submode = driver.ECRAdvancedMode;
                switch (mode)
				{
                    case 0:
                    case 12:
						break;
					default:
                        if (submode != 4 && submode != 5)
                            return;
						break;
				}
				Thread.Sleep(100);
			}
		}

		// Проверяет необходимые условия для печати: наличие чековой ленты.
		// Если эти условия не выполняются, бросает исключение.
		public void CheckPrinterStatus()
		{
			// Only submodes 1 and 2 stop printing here; any other state passes.
			driver.GetShortECRStatus();
			int submode = driver.ECRAdvancedMode;
			if (submode == 1 || submode == 2) // Лента закончилась
				throw new OutOfPaperException("Отсутствует чековая лента");
		}

		/// <summary> Проверяет, подходит ли данная версия и билд драйвера для этой
		/// прошивки.
		/// </summary>
		/// <param name="driverVersion">Версия драйвера.</param>
		/// <param name="driverBuild">Билд драйвера.</param>
		/// <returns>True, если данная версия и билд драйвера для этой прошивки.
		/// </returns>
		// Базовая реалиация возвращает всегда true. Переопределить в наследуемых
		// классах.
		protected virtual bool IsSuitableVersion(string driverVersion, int driverBuild)
		{
			return true;
		}

		#region Печать чека

		/// <summary> 
		/// Открывает чек.
		/// </summary>
		public virtual void OpenCheck()
		{
			if (Mode == 8) // Если чек уже открыт - игнорируем 
				return;

			driver.CheckType = 0; // чек внесения
			// Only session expiry and wrong mode are retried, and only once, after saving the Z
			// report. Any other error, or a second failure, propagates and leaves isFiscal
			// unchanged.
			try	
			{
				driver.OpenCheck();
			}
			catch (SessionExpiredException) 
			{
				log.Debug("Не удалось открыть чек из-за истекшей смены ФР.");
				RetryOpenCheck();
			}
			catch (IncorrectModeException) 
			{
				log.Debug("Не удалось открыть чек из-за неправильного режима работы ФР.");
				RetryOpenCheck();
			}
			isFiscal = true;
		}

		public void RetryOpenCheck()
		{
			// If the buffer is full, SaveReport throws BufferOverflowException and the check is
			// not reopened.
			SaveReport();
			log.Debug("Повторная попытка открытия чека.");
			driver.CheckType = 0; // чек внесения
			driver.OpenCheck();
		}

		/// <summary> 
		/// Закрывает чек.
		/// </summary>
		public virtual void CloseCheck()
		{
			// The flag is cleared first, so a later Cut cuts even if cancelling fails. An open
			// check is cancelled here; sales are closed in PrintSale.
			isFiscal = false;
			if (Mode == 8)
				driver.CancelCheck();
		}

		/// <summary> 
		/// Вызывает обработку чека в соответствии с форматом прошивки.
		/// </summary>
		public virtual void StartPrinting()
		{
		}

		/// <summary> 
		/// Печатает строку текста.
		/// </summary>
		/// <param name="text"> Текст.</param>
		/// <param name="font"> Шрифт.</param>
		public virtual void PrintTextString(string text, FrFont font)
		{
			// Each line is printed as a separate command. An empty text still prints one empty
			// line, and '\r' characters are kept in the lines.
			string[] strings = text.Split('\n');
			foreach (string s in strings)
			{
				driver.StringForPrinting = s;
				driver.FontType = font.Type;
				driver.PrintStringWithFont();
			}
		}

		/// <summary> 
		/// Печатает заданное число пустых строк.
		/// </summary>
		/// <param name="quantity"> Число пустых строк.</param>
		public virtual void Feed(int quantity)
		{
			// A zero or negative quantity prints nothing. Each blank line is sent as a single
			// space.
			for (int i = 0; i < quantity; i++)
			{
				driver.StringForPrinting = " ";
				driver.PrintString();
			}
		}

		/// <summary> 
		/// Печать штрих-кода.
		/// </summary>
		/// <param name="text"> Текст для печати штрих-кода.</param>
		/// <param name="barcodeType"> Тип штрих-кода.</param>
		/// <param name="height"> Высота штрих-кода в строках.</param>
		public virtual void PrintBarcode(string text, BarcodeType barcodeType,
			int height)
		{
			driver.BarCode = text;
			// Set for every type, including InPrinter, which leaves BarcodeType untouched.
			driver.LineNumber = height;
			switch (barcodeType)
			{
				case BarcodeType.InPrinter:
					driver.PrintBarCode();
					break;
				case BarcodeType.PDF417:
					driver.BarcodeType = 0; // PDF417
					driver.PrintBarcodeGraph();
					break;
				case BarcodeType.QR:
					driver.BarcodeType = 1; // QR
					driver.PrintBarcodeGraph();
					break;
				case BarcodeType.Code128:
					driver.BarcodeType = 2; // Code128
					driver.PrintBarcodeGraph();
					break;
				// Unknown types are only logged; nothing is printed and the caller gets no error.
				default:
					log.Error("Не поддерживается печать данного типа штрих-кода: " + barcodeType.ToString());
					break;
			}
		}

		/// <summary> 
		/// Печатает информацию о продаже.
		/// </summary>
		/// <param name="sale"> Информация о продаже.</param>
		public virtual void PrintSale(SaleInformation sale)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Режим ФР: " + Mode);
				log.Debug("Подрежим ФР: " + Submode);
			}

			try 
			{
				// Set before the sale so that a following Cut is skipped. Only
				// IncorrectModeException clears it; other errors leave it set.
				isFiscal = true;

				driver.Quantity = sale.Quantity;
				driver.Price = sale.Price;
				driver.StringForPrinting = sale.Name;
				driver.Sale();

				if (log.IsDebugEnabled)
				{
					log.Debug("Произведена продажа.");
				}

				// The total is price times quantity, for example 12.50 × 2 = 25.00. It is sent in
				// full, as Summ1 for cash or as Summ2 for electronic payment.
				decimal summ = sale.Price * Convert.ToDecimal(sale.Quantity);
				// Other payment types leave Summ1 and Summ2 unset here.
				switch (sale.OutgoingType)
				{
					case OutgoingType.Cash:
						driver.Summ1 = summ;
						driver.Summ2 = 0;
						break;
					case OutgoingType.ElectronicPayment:
						driver.Summ1 = 0;
						driver.Summ2 = summ;
						break;

				}
				// Cleared so that the sale name is not reused when the check is closed.
				driver.StringForPrinting = System.String.Empty;
				driver.CloseCheck();
				// Returns only once the printer has left its busy states.
				WaitForLongOperation();

				if (log.IsDebugEnabled)
				{
					log.Debug("Произведено закрытие чека.");
				}
			} 
			catch (IncorrectModeException) 
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("Не удалось произвести фискальную регистрацию покупки.");
				}
				isFiscal = false;
			}
		}

		/// <summary>
		/// Обрезает чек.
		/// </summary>
		public virtual void Cut()
		{
			// After a fiscal check, the cut is skipped once and the flag is cleared.
			if (!isFiscal)
			{
				Feed(6);
				try
				{
					driver.CutCheck();
					// CutAttemptCount is the total number of attempts. For example, 3 means the
					// first cut plus two retries, and 1 or less means no retry.
					if (settings.CutAttemptCount > 1)
					{
						Feed(1);
					}
				} 
				catch (CutterErrorException e)
				{
					for (int i = 1; i < settings.CutAttemptCount; i++)
					{
						try
						{
							driver.CutCheck();
							Feed(1);
							return;
						}
						catch (CutterErrorException)
						{
						}
					}
					// Rethrows the first cutter error once every retry has failed.
					throw e;
				}
			}
			else
			{
				isFiscal = false;
			}
		}

		/// <summary> 
		/// Освобождает чек.
		/// </summary>
		public virtual void ReleaseCheck()
		{
		}

		/// <summary> 
		/// Подготавливает принтер к запуска печати. Вызывается после
		/// создания и инициализации класса Printer.
		/// </summary>
		public virtual void Prepare()
		{
			log.Debug("Подготовка принтера.");
			int mode = Mode; int submode = Submode;
			// Only this state triggers ContinuePrint. Mode and submode were read once just above.
			if (mode == 0x8 && submode == 3) // Ждём печати из-за предыдущей ошибки
			{
				log.Debug("В Принтере есть не допечатанный чек, пытаемся продолжить печать(Mode:" + mode + " Submode: " + submode + ")...");
				try
				{
					driver.ContinuePrint();
					Thread.Sleep(200);
					log.Debug("Ждём завершение печати...");
					WaitForLongOperation();
					Thread.Sleep(200);
				}
				catch (PrinterException e)
				{
					// A failure here is only logged, and Prepare returns normally.
					log.Warn("Не удалось продолжить печать (Mode: " + Mode + " Submode: " + Submode + ").", e);
				}
			}
		}

		/// <summary> 
		/// Распечатывает отчёт.
		/// </summary>
		public virtual void PrintReport()
		{
			log.Debug("Печать отчетов из буфера.");
			try
			{
				// Each report step is attempted and waited for separately, so a failure in one
				// does not stop the other.
				driver.PrintZReportFromBuffer();
			}
			catch (PrinterException e)
			{
				log.Warn("Не удалось распечатать z-отчет из буфера.", e);
			}
			WaitForLongOperation();
            try
            {
                driver.PrintReportWithCleaning();
            }
            catch (PrinterException e)
            {
                log.Warn("Не удалось распечатать текущий z-отчет.", e);
            }
			WaitForLongOperation();
		}
		#endregion

		#region Свойства Firmware

		/// <summary> 
		/// Возвращает true, если лента заканчивается.	Иначе false.
		/// </summary>
		public bool IsLowPaper
		{
			get
			{
				// Every read sends a status request first, so the value reflects the current
				// sensor.
				driver.GetShortECRStatus();
				return !driver.ReceiptRibbonOpticalSensor;
			}
		}

		/// <summary> 
		/// Возвращает описание ошибки при печати.
		/// </summary>
		public string ErrorDescription
		{
			get { return errorDescription; }
		}

		/// <summary> 
		/// Возвращает код ошибки при печати.
		/// </summary>
		public int ErrorCode
		{
			get { return errorCode; }
		}

		/// <summary> 
		/// Возвращает код режима ККТ.
		/// </summary>
		protected int Mode
		{
			get
			{
				// Mode and Submode each send their own status request, so reading both costs two
				// round trips.
				driver.GetShortECRStatus();
				return driver.ECRMode;
			}
		}

		/// <summary> 
		/// Возвращает код подрежима ККТ.
		/// </summary>
		protected int Submode
		{
			get
			{
				driver.GetShortECRStatus();
				return driver.ECRAdvancedMode;
			}
		}

		/// <summary> 
		/// True, если была ошибка.
		/// </summary>
		protected bool IsError
		{
			get { return (driver.ResultCode != 0); }
		}

		/// <summary> 
		/// True, если была критическая ошибка.
		/// </summary>
		protected bool IsCriticalError
		{
			get
			{
				int res = driver.ResultCode;
				switch (res)
				{
					// Codes 0, 5, 7, 8 and 9 count as non-critical; any other code is critical.
					case 0:
					case 5:
					case 7:
					case 8:
					case 9:
						return false;
					default:
						return true;
				}
			}
		}

		/// <summary> 
		/// Сохраняет информацию об ошибке.
		/// </summary>
		/// <returns> Возвращает значение результата работы => ошибка.</returns>
		protected OperationResult GetError()
		{
			// Records the code and description for ErrorCode and ErrorDescription, and always
			// returns Error.
			errorCode = driver.ResultCode;
			errorDescription = driver.ResultCodeDescription;

			return OperationResult.Error;
		}

		/// <summary> 
		/// Записывает информацию об ошибке в лог.
		/// </summary>
		protected void LogError()
		{
			int resultCode = driver.ResultCode;
			// Code 0 is never logged.
			if (log.IsErrorEnabled && resultCode != 0)
			{
				log.Error("Ошибка печати (" + resultCode + "): " + driver.ResultCodeDescription);
			}
		}
		#endregion

		protected void SaveReport()
		{
			log.Debug("Сохранение z-отчета в буфер.");
			// Uses NoWaitBuffer, so a full buffer throws at once instead of waiting.
			driver.PrintZReportInBuffer();
			WaitForLongOperation();
		}
	}
}
