using System;
using System.Threading;

using log4net;
using System.Reflection;

namespace FrPrinter
{
	/// <summary> 
	/// Обёртка для драйвера принтера.
	/// </summary>
	public class FrDriverWrapper
	{
		/// <summary>
		/// Every driver call goes through SetProperty, GetProperty or InvokeMethod. COM failures
		/// therefore always reach callers as PrinterException, and result codes are checked in one
		/// place.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Values combine as bits and OperationComplete tests each bit separately, so any new flag
		/// needs its own power of two.
		/// </summary>
		[Flags()]
		private enum OperationFlag
		{
			/// <summary>
			/// With no flag, an unsupported command, an expired session and a wrong mode all count
			/// as success.
			/// </summary>
			None = 0,
			/// <summary>
			/// An unsupported command, an expired session or a wrong mode throws instead of
			/// counting as success.
			/// </summary>
			Critical = 1,
			/// <summary>
			/// A full buffer throws BufferOverflowException at once instead of being waited out.
			/// </summary>
			NoWaitBuffer = 2,
		}

		/// <summary>
		/// Milliseconds one InvokeMethod call may spend retrying. With 200 ms pauses that is about
		/// 25 attempts; with 2000 ms pauses it is about four.
		/// </summary>
		private const int MAX_OPERATION_TIME = 5000;

		protected ComObject driver;
		public FrDriverWrapper()
		{
			driver = new ComObject("Addin.DrvFR");
		}

		#region Доступ к свойствам COM-объекта

		/// <summary> 
		/// Устанавливает значение для указанного свойства драйвера принтера.
		/// </summary>
		/// <param name="name"> Название свойства. </param>
		/// <param name="val"> Значение. </param>
		private void SetProperty(string name, object val)
		{
			// Only ComException is wrapped here; any other exception passes through unchanged.
			try
			{
				driver.SetProperty(name, val);
			}
			catch (ComException e)
			{
				throw new PrinterException("Невозможно выставить значение свойства '" + name + "' драйвера принтера", e);
			}
		}

		/// <summary> 
		/// Получает значение указанного свойства драйвера принтера.
		/// </summary>
		/// <param name="name"> Название свойства.</param>
		/// <param name="expectedType"> Ожидаемый тип значения.</param>
		/// <returns> Значение свойства.</returns>
		private object GetProperty(string name, Type expectedType)
		{
			try
			{
				return  driver.GetProperty(name, expectedType);
			}
			catch (ComException e)			
			{
				throw new PrinterException("Невозможно получить значение свойства '" + name + "' драйвера принтера", e);
			}
		}

		/// <summary> 
		/// Вызывает метод драйвера принтера.
		/// </summary>
		/// <param name="methodName"> Название метода. </param>
		/// <param name="operationFlags"> Флаги операции.</param>
		private void InvokeMethod(string methodName, OperationFlag operationFlags)
		{
			try
			{
				// The start time is taken once, so the limit covers all retries together rather
				// than each attempt.
				int tick = Environment.TickCount;
				do {
					// The command itself is sent again on every retry, not just polled. A busy or
					// disconnected printer receives it repeatedly until a result ends the loop.
					driver.InvokeMethod(methodName);
				} while (!OperationComplete(tick, operationFlags));
			}
			catch (ComException e)
			{
				// Exceptions thrown by OperationComplete are PrinterException subclasses and are
				// not caught here, so callers see the specific type.
				throw new PrinterException("Невозможно выполнить метод '" + methodName + "' драйвера принтера", e);
			}
		}

		/// <summary> 
		/// Проверяет, не превышено ли время выполнения операции.
		/// </summary>
		/// <param name="startTick"> Начальное значение счётчика миллисекунд.</param>
		private void CheckOperationTimeout(int startTick)
		{
			int currntTick = Environment.TickCount;
			// Elapsed time is the tick difference. For example, start 1000 and now 6200 gives
			// 5200, which exceeds 5000 and throws.
			if (currntTick - startTick > MAX_OPERATION_TIME)
			{
				log.Debug("Превышено максимальное время ожидания исполнения команды принтера");
				throw new OperationTimeoutException("Превышено максимальное время ожидания исполнения команды");
			}
		}

		/// <summary> 
		/// Проверяет код возврата и, если команда принтера не была выполнена,
		/// бросает исключение.
		/// </summary>
		private bool OperationComplete(int startTick, OperationFlag operationFlags)
		{
			// Read right after the invoke, so it holds that call's result.
			int code = ResultCode;
			DriverResultCode driverResultCode = (DriverResultCode) code;
			// False makes InvokeMethod send the command again, true ends the loop, and an
			// exception leaves it.
			switch (driverResultCode)
			{
				case DriverResultCode.Ok:
					return true;
				case DriverResultCode.PrintingPreviousCommand:
					log.Debug("Ожидание печати предыдущей команды");
					// The limit is checked before the pause, so the last attempt can run past 5000
					// ms by up to one pause.
					CheckOperationTimeout(startTick);
					Thread.Sleep(200);
					return false;
				case DriverResultCode.NoConnection:
					log.Debug("Нет связи с принтером, ожидание");
					CheckOperationTimeout(startTick);
					Thread.Sleep(200);
					return false;
				case DriverResultCode.BufferOverflow:
					// With NoWaitBuffer the overflow is reported at once. Without it, the pause is
					// ten times longer than for a busy printer.
					if ((operationFlags & OperationFlag.NoWaitBuffer) != 0)
					{
						log.Debug("Буфер переполнен");
						throw new BufferOverflowException("Буфер переполнен.");
					}
					log.Debug("Буфер чека переполнен, ожидание");
					CheckOperationTimeout(startTick);
					Thread.Sleep(2000);
					return false;
				case DriverResultCode.DriverCommandNotSupported:
				case DriverResultCode.FrCommandNotSupported:
					log.Debug("Команда не поддерживается данным принтером");
					// Non-critical commands treat "not supported" as done, so optional features
					// simply do nothing on printers that lack them.
					if ((operationFlags & OperationFlag.Critical) != 0)
					{
						throw new UnsupportedCommandException("Не поддерживается критическая команда");
					}
					return true;
				// Session expiry and wrong mode follow the same rule: only critical operations
				// raise, and other operations return true so the caller proceeds.
				case DriverResultCode.SessionExpired:
					log.Debug("Смена превысила 24 часа.");
					if ((operationFlags & OperationFlag.Critical) != 0)
					{
						throw new SessionExpiredException("Смена превысила 24 часа.");
					}
					return true;
				case DriverResultCode.IncorrectMode:
					log.Debug("Команда не поддерживается в данном режиме.");
					if ((operationFlags & OperationFlag.Critical) != 0)
					{
						throw new IncorrectModeException("Команда не поддерживается в данном режиме.");
					}
					return true;
				// Paper and cutter errors throw whatever the flags are.
				case DriverResultCode.OutOfPaper:
					log.Debug("Кончилась чековая лента");
					throw new OutOfPaperException("Кончилась чековая лента");
				case DriverResultCode.CutterError:
					log.Debug("Ошибка отрезчика");
					throw new CutterErrorException("Не удалось отрезать чек");
				// Any other code ends the call, and the message carries the raw code and the
				// driver's own description.
				default:
					throw new UnknownPrinterException("Неизвестная ошибка драйвера принтера (" + code + "): " + ResultCodeDescription);
			}
		}
		#endregion

		#region Свойства драйвера принтера

		/// <summary> 
		/// Возвращает версию драйвера.
		/// </summary>
		public string ECRSoftVersion
		{
			get { return (string)GetProperty("ECRSoftVersion", typeof(string)); }
		}
		/// <summary> 
		/// Возвращает версию сборки драйвера.
		/// </summary>
		public int ECRBuild
		{
			get { return (int)GetProperty("ECRBuild", typeof(int)); }
		}
		/// <summary> 
		/// Возвращает код результата выполнения команды.
		/// </summary>
		public int ResultCode
		{
			get
			{
				return (int)GetProperty("ResultCode", typeof(int));
			}
		}
		/// <summary> 
		/// Возвращает описание кода результата выполнения команды.
		/// </summary>
		public string ResultCodeDescription
		{
			get { return (string)GetProperty("ResultCodeDescription", typeof(string)); }
		}
		/// <summary> 
		/// Возращает режим принтера.
		/// </summary>
		public int ECRMode
		{
			get { return (int)GetProperty("ECRMode", typeof(int)); }
		}
		/// <summary> 
		/// Возращает подрежим принтера.
		/// </summary>
		public int ECRAdvancedMode
		{
			get { return (int)GetProperty("ECRAdvancedMode", typeof(int)); }
		}
		/// <summary> 
		/// Устанавливает тип чека.
		/// </summary>
		public int CheckType
		{
			// Setters only store a value in the driver. It takes effect when a later command is
			// invoked, so set it before that command.
			set { SetProperty("CheckType", value); }
		}
		/// <summary> 
		/// Устанавливает печатаемую строку.
		/// </summary>
		public string StringForPrinting
		{
			set { SetProperty("StringForPrinting", value); }
		}
		/// <summary> 
		/// Устанавливает тип шрифта для печати строки.
		/// </summary>
		public int FontType
		{
			set { SetProperty("FontType", value); }
		}
		/// <summary> 
		/// Устанавливает строку для печати штриход.
		/// </summary>
		public string BarCode
		{
			set { SetProperty("BarCode", value); }
		}
		/// <summary> 
		/// Номер строки для печати штриход.
		/// </summary>
		public int LineNumber
		{
			set { SetProperty("LineNumber", value); }
		}
		/// <summary> 
		/// Устанавливает тип штрих-кода.
		/// </summary>
		public int BarcodeType
		{
			set { SetProperty("BarcodeType", value); }
		}
		/// <summary> 
		/// Устанавливает количество единиц товара.
		/// </summary>
		public double Quantity
		{
			set { SetProperty("Quantity", value); }
		}
		/// <summary> 
		/// Устанавливает цену товара.
		/// </summary>
		public decimal Price
		{
			set { SetProperty("Price", value); }
		}
		/// <summary> 
		/// Устанавливает сумму 1.
		/// </summary>
		public decimal Summ1
		{
			set { SetProperty("Summ1", value); }
		}
		/// <summary> 
		/// Устанавливает сумму 2.
		/// </summary>
		public decimal Summ2
		{
			set { SetProperty("Summ2", value); }
		}
		/// <summary> 
		/// Устанавливает номер таблицы ФР (0..255).
		/// </summary>
		public int TableNumber
		{
			set { SetProperty("TableNumber", value); }
		}
		/// <summary> 
		/// Устанавливает номер строки таблицы ФР.
		/// </summary>
		public int RowNumber
		{
			set { SetProperty("RowNumber", value); }
		}
		/// <summary> 
		/// Устанавливает номер поля таблицы ФР.
		/// </summary>
		public int FieldNumber
		{
			set { SetProperty("FieldNumber", value); }
		}
		/// <summary> 
		/// Устанавливает значение поля в целочисленном формате.
		/// </summary>
		public int ValueOfFieldInteger
		{
			set { SetProperty("ValueOfFieldInteger", value); }
		}
		/// <summary> 
		/// Устанавливает способ вывода чека.
		/// </summary>
		public int ReceiptOutputType
		{
			set { SetProperty("ReceiptOutputType", value); }
		}
		/// <summary> 
		/// Возвращает true, если датчик наличия бумаги значит, что бумага есть.
		/// </summary>
		public bool ReceiptRibbonOpticalSensor
		{
			// True means paper is detected; IsLowPaper returns the negation.
			get { return (bool)GetProperty("ReceiptRibbonOpticalSensor", typeof(bool)); }
		}
		#endregion

		#region Методы драйвера принтера

		/// <summary> 
		/// Возвращает статус печатающего устройства (ККМ).
		/// </summary>
		public void GetECRStatus()
		{
			InvokeMethod("GetECRStatus", OperationFlag.Critical);
		}
		/// <summary> 
		/// Возвращает краткий статус печатающего устройства (ККМ).
		/// </summary>
		public void GetShortECRStatus()
		{
			// Refreshes the status that Firmware then reads through ECRMode, ECRAdvancedMode and
			// ReceiptRibbonOpticalSensor.
			InvokeMethod("GetShortECRStatus", OperationFlag.Critical);
		}
		/// <summary> 
		/// Открывает чек.
		/// </summary>
		public void OpenCheck()
		{
			InvokeMethod("OpenCheck", OperationFlag.Critical);
		}
		/// <summary> 
		/// Отменяет чек.
		/// </summary>
		public void CancelCheck()
		{
			InvokeMethod("CancelCheck", OperationFlag.Critical);
		}
		/// <summary> 
		/// Закрывает чек.
		/// </summary>
		public void CloseCheck()
		{
			InvokeMethod("CloseCheck", OperationFlag.Critical);
		}
		/// <summary> 
		/// Печатает строку.
		/// </summary>
		public void PrintString()
		{
			InvokeMethod("PrintString", OperationFlag.Critical);
		}
		/// <summary> 
		/// Печатает строку заданным шрифтом.
		/// </summary>
		public void PrintStringWithFont()
		{
			InvokeMethod("PrintStringWithFont", OperationFlag.Critical);
		}
		/// <summary> 
		/// Печатает штрих-код.
		/// </summary>
		public void PrintBarCode()
		{
			// Barcode, report-from-buffer, presenter and output commands use no flags. On printers
			// without these commands they return without error.
			InvokeMethod("PrintBarCode", OperationFlag.None);
		}
		/// <summary> 
		/// Печатает штрих-код, сгенерированный принтером.
		/// </summary>
		public void PrintBarcodeGraph()
		{
			InvokeMethod("PrintBarcodeGraph", OperationFlag.None);
		}
		/// <summary> 
		/// Регистрация товара и печать строки товара по параметрам, заполненным в свойствах класса.
		/// </summary>
		public void Sale()
		{
			InvokeMethod("Sale", OperationFlag.Critical);
		}
		/// <summary> 
		/// Обрезает чек.
		/// </summary>
		public void CutCheck()
		{
			InvokeMethod("CutCheck", OperationFlag.Critical);
		}
		/// <summary> 
		/// Печать Z-отчета из буфера.
		/// </summary>
		public void PrintZReportFromBuffer()
		{
			InvokeMethod("PrintZReportFromBuffer", OperationFlag.None);
		}
		/// <summary> 
		/// Печать отчета с гашением.
		/// </summary>
		public void PrintReportWithCleaning()
		{
			InvokeMethod("PrintReportWithCleaning", OperationFlag.Critical);
		}
		/// <summary> 
		/// Печать Z-отчета с кассовой отчетностью в буфер.
		/// </summary>
		public void PrintZReportInBuffer()
		{
			// This is the only NoWaitBuffer call: a full buffer throws BufferOverflowException
			// instead of waiting.
			InvokeMethod("PrintZReportInBuffer", OperationFlag.NoWaitBuffer);
		}
		/// <summary> 
		/// Запись в таблицу ФР нового значения поля.
		/// </summary>
		public void WriteTable()
		{
			InvokeMethod("WriteTable", OperationFlag.Critical);
		}
		/// <summary> 
		/// Вброс документа.
		/// </summary>
		public void PresenterPush()
		{
			InvokeMethod("PresenterPush", OperationFlag.None);
		}
		/// <summary> 
		/// Вывод буфера печати документа.
		/// </summary>
		public void OutputReceipt()
		{
			InvokeMethod("OutputReceipt", OperationFlag.None);
		}
		/// <summary> 
		/// Продолжение печати.
		/// </summary>
		public void ContinuePrint()
		{
			InvokeMethod("ContinuePrint", OperationFlag.Critical);
		}

		#endregion

	}
}
