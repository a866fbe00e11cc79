using System;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Class представляет пакет ответа сервера.
	/// </summary>
	internal class ResponsePacket
	{
		/// <summary>
		/// Layout: bytes 0-15 session id, 16 attempt, 17 error, 18 onward the message.
		/// </summary>
		private Guid sessionId;  // 16 bytes
		private byte attempt;  // 1 byte
		private byte error;  // 1 byte
																		
		private byte[] message = null;

		/// <summary>
		/// Конструктор объекта по массиву байтов.
		/// </summary>
		/// <param name="bytes">Массив байтов.</param>
		public ResponsePacket(byte[] bytes)
		{
			Deserialize(bytes);
		}

		#region Свойства
		
		/// <summary>
		/// Ид сессии. Является универсальным уникальным идентификатором GUID.
		/// </summary>
		public Guid SessionId
		{
			get { return sessionId; }
		}

		/// <summary>
		/// Номер попытки отправки пакета.
		/// </summary>
		public byte Attempt
		{
			get { return attempt; }
		}
		
		/// <summary>
		/// Ошибка, сообщенная удаленным сервером во время обработки запроса.
		/// </summary>
		public byte Error
		{
			get { return error; }
		}
		
		/// <summary>
		/// Возвращает информационное сообщение пакета.
		/// </summary>
		public byte[] Message
		{
			get { return message; }
		}

	#endregion

		#region Status

		/// <summary>
		/// Код сообщения об ошибке, когда ошибка равна 0.
		/// </summary>
		public static byte StatusOK = 0;
	
	#endregion

		#region	Сериализация/десериализация объекта

		/// <summary>
		/// Класс может объявлять Deserialize для десериализации экземпляра класса потока.
		/// </summary>
		/// <param name="bytes">Массив байтов.</param>
		private void Deserialize(byte[] bytes)
		{
			// Input shorter than 18 bytes makes BlockCopy or GetByte throw; exactly 18 bytes gives
			// an empty message.
			byte[] sessionBytes = new byte[16];
			Buffer.BlockCopy(bytes, 0, sessionBytes, 0, 16);
			// The Guid is built from its raw byte form, the same layout RequestPacket writes with
			// ToByteArray.
			sessionId = new Guid(sessionBytes);

			attempt = Buffer.GetByte(bytes, 16);
			error = Buffer.GetByte(bytes, 17);

			message = new byte[bytes.Length - 18];
			Buffer.BlockCopy(bytes, 18, message, 0, bytes.Length - 18);
		}
		
		#endregion
	}


	}
