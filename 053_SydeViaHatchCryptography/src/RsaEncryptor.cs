using System;
using System.Security.Cryptography;
using System.Threading;
using System.Runtime.InteropServices;

namespace SydeVia.Hatch.Cryptography
{
	/// <summary>
	/// Класс осуществляет шифрование по алгоритму RSA ( http://ru.wikipedia.org/wiki/RSA ).
	/// </summary>
	[ComVisible(false)]
	public class RsaEncryptor
	{
		private RSACryptoServiceProvider rsa;
		/// <summary>
		/// One mutex per instance serialises all four operations on rsa. Because it is released in
		/// finally on the same thread, an exception cannot leave it held.
		/// </summary>
		private Mutex mutex=new Mutex();

		/// <summary>
		/// Создает объект для шифрования с указанным открытым ключом.
		/// </summary>
		/// <param name="key">Ключ шифрования.</param>
		public RsaEncryptor(Key key)
		{
			var cspParams = new CspParameters();
			cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
			// The container's generated key is replaced by the imported one.
			this.rsa = new RSACryptoServiceProvider(cspParams);
			try
			{
			// With a public-only key, Encrypt and VerifyHash work, while Decrypt and SignHash
			// throw CryptographicException.
			this.rsa.FromXmlString(key.ToString());
			}
			catch (System.NullReferenceException)
			{
				throw new System.ArgumentException("Некорректный формат ключа.","key");
			}
		}
				
		/// <summary>
		/// Зашифрование данных.
		/// </summary>
		/// <param name="source">Данные подлежащие зашифрованию.</param>
		/// <returns>Зашифрованные данные.</returns>
		public byte[] Encrypt(byte[] source)
		{
			// Ожидаем когда контейнер освободится другим потоком, если он занят
			mutex.WaitOne();
			try
			{
				// Шифруем данные
				return rsa.Encrypt(source, false);
			}
			finally
			{
				// Освобождаем Mutex
				mutex.ReleaseMutex();
			}
			
		}

		/// <summary>
		/// Дешифрация данных.
		/// </summary>
		/// <param name="source">Данные подлежащие расшифровке.</param>
		/// <returns>Расшифрованные данные.</returns>
		public byte[] Decrypt(byte[] source)
		{
			// Ожидаем когда контейнер освободится другим потоком, если он занят
			mutex.WaitOne();
			try
			{
				// Расшифровываем данные
				return rsa.Decrypt(source, false);
			}
			finally
			{
				// Освобождаем Mutex
				mutex.ReleaseMutex();
			}
		}
				
		/// <summary>
		/// Подписываем хеш.
		/// </summary>
		/// <param name="hash">Данные хеша подлежащие подписи.</param>
		/// <returns>Цифровая подпись хеша.</returns>
		public byte[] SignHash(byte[] hash)
		{
			// Ожидаем когда контейнер освободится другим потоком, если он занят
			mutex.WaitOne();
			try
			{
				// Подписываем
				return rsa.SignHash(hash, CryptoConfig.MapNameToOID("SHA1"));
			}
			finally
			{
				// Освобождаем Mutex
				mutex.ReleaseMutex();
			}
         
		}

		/// <summary>
		/// Проверка подписи.
		/// </summary>
		/// <param name="signedHash">Данные на которых производится проверка.</param>
		/// <param name="signature">Цифровая подпись.</param>
		/// <returns>True - верифицировано, False - не удалось.</returns>
		public bool VerifyHash(byte[] signedHash, byte[] signature)
		{
			// Ожидаем когда контейнер освободится другим потоком, если он занят
			mutex.WaitOne();
			try
			{
				// Проверяем
				return rsa.VerifyHash(signedHash, CryptoConfig.MapNameToOID("SHA1"), signature);
			}
			finally
			{
				// Освобождаем Mutex
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Длина ключа в битах.
		/// </summary>
		public int KeySize
		{
			get {return rsa.KeySize;}
		}

		/// <summary>
		/// Длина блока, для созданного ключа, в байтах.
		/// </summary>
		public int BlockSize
		{
			get 
			{
				// Rounds up to whole bytes. For example, 512 bits gives 64 and 515 bits gives 65.
				if (rsa.KeySize % 8 > 0)
				{
					return rsa.KeySize/8 + 1;   
				}
				else return  rsa.KeySize/8;
			}

		}



	}
}
