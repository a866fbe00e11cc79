namespace SydeVia.Larus.Plume
{
	/// <summary>
	/// Перечень версий протоколов устройства PLUME.
	/// </summary>
	public sealed class PlumeVersions
	{
		/// <summary>
		/// Версия протокола PLUME/Базовая.
		/// </summary>
		public const uint Version10 = 0x1000000;

		/// <summary>
		/// Версия протокола PLUME/Расширенная с контрольными суммами и NET ID.
		/// </summary>
		public const uint Version101 = 0x1000100;
		
		/// <summary>
		/// The private constructor prevents instances; the class only holds constants.
		/// </summary>
		private PlumeVersions()
		{}
	}
}
