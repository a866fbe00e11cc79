using EldeLia;

using log4net;
using System.Reflection;

namespace FrPrinter
{
	/// <summary> 
	/// Прошивка A.6 билд 18432.
	/// </summary>
	class Firmware1 : Firmware
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		// Проверяемая версия прошивки.
		private const string version = "A.6";
		/// <summary>
		/// Only version A.6 together with exactly this build selects this firmware.
		/// </summary>
		private const int build = 18432;

		/// <summary> 
		/// Конструктор прошивки.
		/// </summary>
		/// <param name="driver"> Драйвер принтера.</param>
		/// <param name="settings"> Настройки печати.</param>
		/// <exception cref="PrinterException"> Ошибка при инициализации принтера.</exception>
		/// <exception cref="FirmwareException"> 
		/// Не удаётся определить корректность прошивки.
		/// </exception>
		public Firmware1(FrDriverWrapper driver, Settings settings)
			: base(driver, settings)
		{}

		#region Печать чека

		/// <summary> 
		/// Открывает чек. Пустой метод.
		/// </summary>
		public override void OpenCheck()
		{
		}

		/// <summary> 
		/// Закрывает чек. Пустой метод.
		/// </summary>
		public override void CloseCheck()
		{
		}

		/// <summary>
		/// Fiscal sales always throw here, so callers must handle UnsupportedCommandException.
		/// </summary>
		public override void PrintSale(SaleInformation sale)
		{
			throw new UnsupportedCommandException(
				"Печать фискальных чеков не поддерживается данным принтером");
		}

		/// <summary>
		/// This firmware neither saves nor prints reports.
		/// </summary>
		public override void PrintReport()
		{
		}

		/// <summary> 
		/// Вызывает обработку чека в соответствии с форматом прошивки.
		/// </summary>
		public override void StartPrinting()
		{
			// Проверяем необходимые условия для печати
			CheckPrinterStatus();
			// Настройка для снятия чека
			driver.TableNumber = 1;
			driver.RowNumber = 1;
			driver.FieldNumber = 12;
			driver.ValueOfFieldInteger = 1; // Снять документ
			// WriteTable is critical, so PresenterPush runs only after the value has been written.
			// A missing ribbon has already thrown above, before the table is touched.
			driver.WriteTable();
			driver.PresenterPush();
		}

		/// <summary> 
		/// Снимает чек.
		/// </summary>
		public override void ReleaseCheck()
		{
			// Uses the same table field as StartPrinting but with value 3. The push is sent only
			// if the write succeeds.
			driver.TableNumber = 1;
			driver.RowNumber = 1;
			driver.FieldNumber = 12;
			driver.ValueOfFieldInteger = 3; // Выбросить диагностический документ
			driver.WriteTable();
			driver.PresenterPush();
		}
		#endregion

		/// <summary> Проверяет, подходит ли данная версия и билд драйвера для этой
		/// прошивки.
		/// </summary>
		/// <param name="driverVersion">Версия драйвера.</param>
		/// <param name="driverBuild">Билд драйвера.</param>
		/// <returns>True, если данная версия и билд драйвера для этой прошивки.
		/// </returns>
		protected override bool IsSuitableVersion(string driverVersion,
			int driverBuild)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Проверка Firmware 1 для версии " + driverVersion +
					"."	+ driverBuild +	".");
			}
			// Both the version string and the build must match exactly.
			return driverVersion == version && driverBuild == build; 
		}
	}
}
