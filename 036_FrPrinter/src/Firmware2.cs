/*
 * Specialises Firmware1 for one driver version string combined with one of five build numbers.
 * Releasing a check here first sets the driver's receipt output type to 2 and then calls
 * OutputReceipt. Everything else is inherited from Firmware1.
 */
using System;
using System.Reflection;
using log4net;

namespace FrPrinter
{
	internal class Firmware2 : Firmware1
	{
		#region [ Variables ]

        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType); 

		private const String version = "A.6";

		private const int build1 = 20812;
		private const int build2 = 26396;
		private const int build3 = 23020;
		private const int build4 = 27885;
		private const int build5 = 24958;

		#endregion

		public Firmware2(FrDriverWrapper driver, Settings settings) : base(driver, settings)
		{
		}


		#region [ Public Methods ]

		public override void ReleaseCheck() 
		{
            // The output type is assigned before OutputReceipt so the driver releases the receipt
            // using that mode.
            driver.ReceiptOutputType = 2;
            driver.OutputReceipt();
		}


		#endregion

		#region [ Private Methods ]

		/// <summary>
		/// Returns true only when both parts match. The version must equal the constant exactly,
		/// using ordinal string comparison, and the build must be one of the five listed values.
		/// Any other combination returns false.
		/// </summary>
		protected override bool IsSuitableVersion(String driverVersion, int driverBuild)
		{
            if (log.IsDebugEnabled)
            { 
                log.Debug("Проверка Firmware2 для версии " + driverVersion + "." + driverBuild + ".");
            }

			if (driverVersion == version)
			{
				if (driverBuild == build1 ||
					driverBuild == build2 ||
					driverBuild == build3 ||
					driverBuild == build4 ||
					driverBuild == build5)
				{
                    return true;
				}
			}

            return false;
        }

		#endregion
	}
}
