using System;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Description of RequestPacket.
	/// </summary>
	public class RequestPacket
	{
		#region Assembling

		//      0 - 15  16 bytes  SessionId
		//      16      1 byte    Attempt

		//      17 - 32 16 bytes  sender Id
		//      33 - 48 16 bytes  receiver Id

		//      49           N  bytes a packet body
		private const int ClosedHeaderLength = 49;

		private byte[] bytes;          // N bytes
		private Guid sessionId;          // 16 bytes
		private byte attempt;               // 1 byte
		private Guid senderId;           // 16 bytes
		private Guid receiverId;         // 16 Bytes

		/// <summary>
		/// Конструктор объекта. Идентификатор сессии создается автоматически.
		/// </summary>
		/// <param name="senderId">Идентификатор отправителя.</param>
		/// <param name="receiverId">Идентификатор получателя.</param>
		/// <param name="bytes">Содержимое пакета для отправки.</param>
		public RequestPacket(Guid senderId, Guid receiverId, byte[] bytes)
		{
			this.bytes = bytes;
			sessionId = System.Guid.NewGuid();
			attempt = 0;
			this.senderId = senderId; 
			this.receiverId = receiverId;
		}

		/// <summary>
		/// Конструктор объекта.
		/// </summary>
		/// <param name="senderId">Идентификатор отправителя.</param>
		/// <param name="receiverId">Идентификатор получателя.</param>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <param name="attemptCount">Номер попытки отправки.</param>
		/// <param name="buffer">Содержимое пакета для отправки.</param>
		public RequestPacket(Guid senderId, Guid receiverId, Guid sessionId, 
                             byte attemptCount, byte[] buffer)
		{
			this.bytes = buffer;
			this.sessionId = sessionId;
			this.attempt = attemptCount;
			this.senderId = senderId; 
			this.receiverId = receiverId;
		}

		/// <summary>
		/// Преобразование свойств объекта в массив байтов.
		/// </summary>
		/// <returns>Структура представленная как массив байтов.</returns>
		public byte[] Serialize()
		{
			// The result is 49 header bytes plus the body, so a 10-byte body gives 59 bytes; a
			// null body throws here.
			byte[] serialized = new byte[ClosedHeaderLength + bytes.Length];
			// A Guid is always 16 bytes, so each id fills its slot exactly.
			Buffer.BlockCopy(sessionId.ToByteArray(), 0, serialized, 0, 16);
			Buffer.SetByte(serialized, 16, attempt);
			Buffer.BlockCopy(senderId.ToByteArray(), 0, serialized, 17, 16);
			Buffer.BlockCopy(receiverId.ToByteArray(), 0, serialized, 33, 16);
			Buffer.BlockCopy(bytes, 0, serialized, ClosedHeaderLength, bytes.Length);
			return serialized;
		}
		
		/// <summary>
		/// Увеличение счетчика попыток отправки пакета
		/// на 1. Вызывает исключение, когда нужно принять решение о том, что
		/// пакет невозможно доставить на сервер.
		/// </summary>
		/// <returns>Количество переданных.</returns>
		public int IncrementAttempt()
		{
			// The counter stops at 255; once it is reached every further call throws and the count
			// stays unchanged.
			if (attempt < byte.MaxValue)
			{
				// Returns the new value, so the first retry of a fresh packet returns 1.
				return attempt += 1;
			}
			throw new AttemptException(@"Переполнение счетчика попыток отправки запроса на сервер.");
		}
		
		/// <summary>
		/// Идентификатор сессии.
		/// </summary>
		public Guid Id
		{
			get { return sessionId; }
		}

		/// <summary>
		/// Содержимое пакета
		/// </summary>
		public byte[] Bytes
		{
			get { return bytes; }
		}

		/// <summary>
		/// Номер попытки отправки пакета.
		/// </summary>
		public byte Attempt
		{
			get { return attempt; }
		}

		/// <summary>
		/// Идентификатор отправителя.
		/// </summary>
		public Guid SenderId
		{
			get { return senderId; }
		}

		/// <summary>
		/// Идентификатор получателя
		/// </summary>
		public Guid ReceiverId
		{
			get { return receiverId; }
		}
		#endregion
	}
}
