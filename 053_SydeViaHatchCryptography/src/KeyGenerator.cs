using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace SydeVia.Hatch.Cryptography
{
	/// <summary>
	/// Генератор RSA ключа шифровании.
	/// </summary>
	[ComVisible(false)]
	public class KeyGenerator
	{
		private RSACryptoServiceProvider rsa;

		/// <summary>
		/// Создает объект с ключом размер по умолчанию.
		/// </summary>
		public KeyGenerator()
		{
			// 512 bits by default, which gives a BlockSize of 64 bytes.
			Generate();
		}

		/// <summary>
		/// Создает объект с ключом указанного размера.
		/// </summary>
		/// <param name="keySize">Размер ключа в битах.</param>
		public KeyGenerator(int keySize)
		{
			Generate(keySize);
		}

		/// <summary>
		/// Показывает закрытый ключ.
		/// </summary>
		public Key PrivateKey
		{
			// The XML includes the private exponent and CRT parameters, so it can both decrypt and
			// sign.
			get{return new Key(rsa.ToXmlString(true));}
		}

		/// <summary>
		/// Показывает открытый ключ.
		/// </summary>
		public Key PublicKey
		{
			// Only modulus and exponent are included, which is enough for Encrypt and VerifyHash.
			get{return new Key(rsa.ToXmlString(false));}
		}

		/// <summary>
		/// Генерация ключа шифровании размером по умолчанию (512).
		/// </summary>
		public void Generate()
		{
			var cspParams = new CspParameters();
			// Keeps the key container in the machine store rather than the user profile.
			cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
			this.rsa = new RSACryptoServiceProvider(Constants.defaultKeySize, cspParams);
		}

		/// <summary>
		/// Генерация ключа шифровании.
		/// </summary>
		/// <param name="keySize">Размер ключа.</param>
		public void Generate(int keySize)
		{	
			
				// The bounds are inclusive. A size the provider itself rejects will still make its
				// constructor throw.
				if (keySize<Constants.minKeySize || keySize>Constants.maxKeySize)
				{
					throw new ArgumentOutOfRangeException("keySize",keySize,"Размер ключа не может быть меньше "+Constants.minKeySize+" бит и больше "+Constants.maxKeySize+ " бит.");
				}
				var cspParams = new CspParameters();
				cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
				this.rsa = new RSACryptoServiceProvider(keySize, cspParams);
		}
	}
}
