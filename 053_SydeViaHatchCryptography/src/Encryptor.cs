using System;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices;
using SydeVia.Hatch.Common;

namespace SydeVia.Hatch.Cryptography
{
	/// <summary>
	/// Обеспечивает шифровании данных по алгоритму RSA ( http://ru.wikipedia.org/wiki/RSA ).
	/// </summary>
	[ComVisible(false)]
	public class Encryptor
	{
		/// <summary>
		/// Signs outgoing DES ciphertext and decrypts incoming DES keys, so it must hold the
		/// private key.
		/// </summary>
		private RsaEncryptor privateRsa;
		/// <summary>
		/// Replaced on every Encrypt or Decrypt call. VerifyHash reads it from this field, so the
		/// field must be set before verification runs.
		/// </summary>
		private RsaEncryptor participantRsa;
		private DESCryptoServiceProvider des = new  DESCryptoServiceProvider();
		private SHA1Managed hash = new SHA1Managed();
		/// <summary>
		/// The IV is not written into the output. Both the encrypting and decrypting sides must use
		/// these same eight bytes, which is the DES block size.
		/// </summary>
		private byte[] iv = new byte[] { 0x01, 0x02,0x03,0x04,0x05,0x06,0x07,0x08 };

		/// <summary>
		/// Создает объект для шифрации данных.
		/// </summary>
		/// <param name="privateRsa">Контейер закрытого ключа относительно которого шифрация будет работать.</param>
		public Encryptor(RsaEncryptor privateRsa)
		{
			this.privateRsa = privateRsa;
		}

		/// <summary>
		/// Шифрует данные по алгоритму RSA.
		/// 
		/// Порядок шифрации:
		/// - Генерация ключа симмитричного шифрования (для этого используется алгоритм DES ( http://ru.wikipedia.org/wiki/DES )) (8 байт);
		/// - Шифрация полезных данных с помощью DES (длина сгенерированного массива кратна 8);
		/// - Шифрация ключа симмитричного шифрования с помощью RSA (длина сгенерированного массива кратна размеру ключа);
		/// - Генирация хеша (SHA-1) от зашифрованных DES данных и подписи по алогритму RSA (размер хеша 20 байт);
		/// - Формирование вывода. Вывод представляет из себя последовательность байт: Зашифрованный ключ + Цифровая подпись + DES данные. 
		/// </summary>
		/// <param name="source">Исходные данные.</param>
		/// <param name="participantRsa">Контейнер открытого ключа.</param>
		/// <returns>Зашифрованные данные.</returns>
		public byte[] Encrypt(byte[] source, RsaEncryptor participantRsa)
		{
			this.participantRsa = participantRsa;
			// The output layout is the RSA-encrypted key, then the signature, then the DES data.
			// Decrypt slices the input in exactly this order.
			var bundle = new Bundle();
			// Генерация симмитричного ключа
			byte[] desKey = GenerateDesKey();
			// Кодирование исходных данных по алгоритму DES
			byte[] encryptData = DesEncrypt(source, desKey);
			// Добавление, зашифрованного по алгоритму RSA, ключа симмитричного шифрации в результирующее сообщение
			bundle.Append(participantRsa.Encrypt(desKey));
			// Добавление цифровой подписи в результирующее сообщение
			bundle.Append(HashAndSign(encryptData));
			// Добавление зашифрованных по алгоритму DES данных в результирующее сообщение
			bundle.Append(encryptData);

			return bundle.ToByteArray();
		}

		/// <summary>
		/// Читает данные, шифрует их и возвращает выходной поток.
		/// </summary>
		/// <param name="source">Входной поток.</param>
		/// <param name="participantRsa">Контейер открытого ключа.</param>
		/// <returns>Выходной поток с зашифрованными данными.</returns>
		public Stream Encrypt(Stream source, RsaEncryptor participantRsa)
		{			
			// Source must report Length. The whole content is buffered before encryption, and the
			// cast limits input to int range.
			int length = (int) source.Length;
			byte[] data = new byte[length];				
			source.Read(data,0,length);			
			byte[] encryptByte = Encrypt(data, participantRsa); 
			return new MemoryStream(encryptByte);
		}

		/// <summary>
		/// Дешифрует данные по алгоритму RSA.
		/// </summary>
		/// <param name="encryptedSource">Зашифрованные данные.</param>
		/// <param name="participantRsa">Контейнер открытого ключа.</param>
		/// <returns>Расшифрованные данные.</returns>
		/// <exception cref="SydeVia.Hatch.Cryptography.SignatureException">Неверная цифровая подпись.</exception>
		public byte[] Decrypt(byte[] encryptedSource, RsaEncryptor participantRsa)
		{
			this.participantRsa = participantRsa;
			var bundle = new Bundle(encryptedSource);

			try
			{
				// The encrypted key is as long as the receiver's block and the signature as long
				// as the sender's. With two 512-bit keys: key bytes 0–63, signature 64–127, DES
				// data from 128.
				byte[] sign = bundle.Subarray(privateRsa.BlockSize, this.participantRsa.BlockSize);
				byte[] data = bundle.Subarray(privateRsa.BlockSize + this.participantRsa.BlockSize, bundle.Length);
				// проверка целостности исходного сообщения
				if (!VerifyHash(data, sign))
				{
					throw new SignatureException("Ошибка проверки цифровой подписи!");
				}
				// выделение, зашифрованного по алгоритму RSA, ключа симмитричного шифрации
				byte[] enkeyDES = bundle.Subarray(0, privateRsa.BlockSize);
				// дешифрация ключа симмитричного шифрации
				byte[] keyDES = privateRsa.Decrypt(enkeyDES);            
				// дешифрация данных
				byte[] decryptData = DesDecrypt(data, keyDES);

				return decryptData;
			}
			catch (ArgumentOutOfRangeException e)
			{
				throw new SignatureException("Ошибка проверки цифровой подписи!", e);
			}
			catch (CryptographicException e)
			{
				throw new SignatureException("Ошибка проверки цифровой подписи!", e);
			}
		}

		/// <summary>
		/// Переодично читает данные дешифрует их и пишет в выходной поток.
		/// </summary>
		/// <param name="encryptedSource">Входной поток.</param>
		/// <param name="participantRsa">Контейер открытого ключа.</param>
		/// <returns>Выходной поток с расшифрованными данными.</returns>
        public Stream Decrypt(Stream encryptedSource, RsaEncryptor participantRsa)
        {
            var ms = new MemoryStream();
			// Reads in 256-byte chunks until Read returns 0, so the stream does not need to report
			// Length.
			var buffer=new byte[256];
			int readBytes;
			while((readBytes=encryptedSource.Read(buffer,0,buffer.Length))>0)
            {
                ms.Write(buffer, 0, readBytes);
            }

		
		    ms.Flush();
			ms.Position = 0;
			byte[] data = ms.ToArray ();
			byte[] decryptData = Decrypt (data, participantRsa);
            return new MemoryStream(decryptData);
        }

		/// <summary>
		/// Генерация цифровой подписи.
		/// </summary>
		private byte[] HashAndSign(byte[] source)
		{
			// The SHA-1 digest is always 20 bytes, which is the size SignHash expects for the SHA1
			// OID.
			byte[] hashValue = hash.ComputeHash(source);
			return privateRsa.SignHash(hashValue);            
		}
	
		/// <summary>
		/// Проверка цифровой подписи.
		/// </summary>
		private bool VerifyHash(byte[] source, byte[] signature)
		{
			byte[] hashValue = hash.ComputeHash(source);            
			return participantRsa.VerifyHash(hashValue, signature);
		}

		/// <summary>
		/// Генерация ключа симмитричного шифрования.
		/// </summary>
		private byte[] GenerateDesKey()
		{
			// A DES key is 8 bytes, and the low bit of each byte is parity.
			var key = new byte[8];
			using (var random = new RNGCryptoServiceProvider())
			{
				random.GetBytes(key);
			}

			return key;
		}

		/// <summary>
		/// Шифрация по алогритму DES.
		/// </summary>
		private byte[] DesEncrypt(byte[] source, byte[] desKey)
		{

			ICryptoTransform ict = des.CreateEncryptor(desKey, iv);
						
			// CBC with PKCS7 padding (the provider defaults) rounds output up to the next multiple
			// of 8. For example, 13 bytes become 16 and 16 bytes become 24.
			return ict.TransformFinalBlock(source, 0, source.Length);
		}

		/// <summary>
		/// Дешифрация по алгоритму DES.
		/// </summary>
		private byte[] DesDecrypt(byte[] source, byte[] desKey)
		{           
			ICryptoTransform ict = des.CreateDecryptor(desKey, iv);
			
			// Padding is removed here. A wrong key usually surfaces as CryptographicException,
			// which Decrypt converts.
			return ict.TransformFinalBlock(source, 0, source.Length);
		}
	}
}
