using EldeLia;

using log4net;
using System.Reflection;

namespace FrPrinter
{
	/// <summary> 
	/// Класс описывает фабрику прошивок.
	/// </summary>
	class FirmwareFactory
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary> 
		/// Текущая прошивка.
		/// </summary>
		private Firmware currentFirmware = null;

		/// <summary> 
		/// Создаёт прошивку для принтера.
		/// </summary>
		/// <param name="settings"> Настройки печати.</param>
		/// <exception cref="PrinterInitializationException"> 
		/// Ошибка инициализации принтера.
		/// </exception>
		public FirmwareFactory(Settings settings)
		{
			// Declared outside the try so that every fallback firmware below reuses the same
			// driver instance.
			FrDriverWrapper driver = null;
			try 
			{
				driver = new FrDriverWrapper(); 

				// The status is read before any firmware constructor reads the version properties.
				driver.GetECRStatus();

				// Firmwares are tried in this order: Firmware1, Firmware2, Firmware3, and finally
				// Firmware, which accepts any version.
				currentFirmware = new Firmware1(driver, settings);
			}
			catch (FirmwareException e)
			{
				log.Error("Ошибка прошивки.", e);
				try	{
					// An exception thrown inside this handler is not caught by the
					// PrinterException clause below, so it leaves the constructor unchanged.
					currentFirmware = new Firmware2(driver, settings);
				}
				catch (PrinterInitializationException pie)
				{
					throw pie;
				}
				catch (FirmwareException)
				{
					log.Error("Ошибка прошивки.", e);
					try {
						currentFirmware = new Firmware3(driver, settings);
					}
					catch (PrinterInitializationException pie)
					{
						throw pie;
					}
					catch (FirmwareException) {
						log.Warn("Неизвестная версия прошивки. Используется базовый алгоритм работы.");
						currentFirmware = new Firmware(driver, settings);
					}
				}
			}	
			catch (PrinterException pe)
			{
				log.Error("Ошибка инициализации принтера", pe);
				throw new PrinterInitializationException("Ошибка инициализации принтера", pe);
			}
		}

		/// <summary> 
		/// Возвращает текущую прошивку.
		/// </summary>
		/// <returns> Текущая прошивка. </returns>
		public Firmware GetFirmware()
		{
			return currentFirmware;
		}
	}
}
