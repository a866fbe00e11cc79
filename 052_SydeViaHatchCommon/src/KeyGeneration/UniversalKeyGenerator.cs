namespace SydeVia.Hatch.Common.KeyGeneration
{
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Генератор ключей операций: строка заданной длины из случайных десятичных цифр.
	/// </summary>
	[ComVisible(false)]
	public class UniversalKeyGenerator
	{
		private static readonly UniversalKeyGenerator instance = new UniversalKeyGenerator();

		private RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();

		private UniversalKeyGenerator()
		{
		}

		public static UniversalKeyGenerator Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Возвращает новый ключ из length цифр; отрицательная длина - ArgumentOutOfRangeException.
		/// </summary>
		public string GetNewKey(int length)
		{
			StringBuilder key = new StringBuilder(length);
			byte[] bytes = new byte[1];
			lock (random)
			{
				while (key.Length < length)
				{
					random.GetBytes(bytes);
					// 250 делится на 10 без остатка, поэтому цифры равновероятны.
					if (bytes[0] < 250)
					{
						key.Append((char)('0' + bytes[0] % 10));
					}
				}
			}
			return key.ToString();
		}
	}
}
