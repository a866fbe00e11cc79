/*
 * Holds RSA key sizes in bits used for key generation.
 */
namespace SydeVia.Hatch.Cryptography
{
	/// <summary>
	/// Константы.
	/// </summary>
	internal sealed class Constants
	{
		public const int defaultKeySize=512;
		/// <summary>
		/// Generate(int) rejects sizes outside 384..1024 inclusive, e.g. 383 or 1025.
		/// </summary>
		public const int minKeySize=384;
		public const int maxKeySize=1024;

		private Constants(){}
	}
}
