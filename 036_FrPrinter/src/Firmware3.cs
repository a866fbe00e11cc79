using EldeLia;

using log4net;
using System.Reflection;

namespace FrPrinter
{
	/// <summary>
	/// Прошивки A.4 и A.7.
	/// </summary>
	class Firmware3 : Firmware
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		// Проверяемые номера прошивок.
		private const string version1 = "A.4";
		/// <summary>
		/// A.4 matches only with one of these seven builds, and A.7 only with 27436. For example,
		/// A.4 with 9968 matches, but A.4 with 27436 does not.
		/// </summary>
		private const int build1_1 = 6861;
		private const int build1_2 = 1326;
		private const int build1_3 = 19211;
		private const int build1_4 = 35215;
		private const int build1_5 = 9968;
		private const int build1_6 = 18124;
		private const int build1_7 = 19214;
        private const string version2 = "A.7";
        private const int build2_1 = 27436;

		/// <summary> 
		/// Конструктор прошивки.
		/// </summary>
		/// <param name="driver"> Драйвер принтера.</param>
		/// <param name="settings"> Настройки печати.</param>
		/// <exception cref="PrinterException"> Ошибка при инициализации принтера.</exception>
		/// <exception cref="FirmwareException"> 
		/// Не удаётся определить корректность прошивки.
		/// </exception>
		public Firmware3(FrDriverWrapper driver, Settings settings)
			: base(driver, settings)
		{}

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
				log.Debug("Проверка Firmware3 для версии " + driverVersion +	"." + driverBuild + ".");
			}
			// Versions are compared as exact, case-sensitive strings. && binds tighter than ||, so
			// the A.7 test stands on its own.
			return (driverVersion == version1 && 
				(driverBuild == build1_1 ||	driverBuild ==	build1_2 ||	driverBuild == build1_3 ||
				driverBuild == build1_4 || driverBuild == build1_5 || driverBuild == build1_6 || driverBuild == build1_7)) ||
				driverVersion == version2 && driverBuild == build2_1;
		 }
	}
}
