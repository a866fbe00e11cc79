using System;
using SydeVia.Hatch.Cryptography;
using SydeVia.Hatch.NetworkOutlet;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Представляет механизм протокола с ассиметричным шифрованием данных
	/// с двумя ключами. Один - для хоста, другой - для удаленного сервера.
	/// </summary>
	internal class EncryptedProtocol : Protocol
	{
		private RsaEncryptor serverEncryptor;
		private Encryptor encryptor;
		
		/// <summary>
		/// Конструктор объекта.
		/// </summary>
		/// <param name="applicationId">Идентификактор приложения.</param>
		/// <param name="senderId">Идентификактор отправителя.</param>
		/// <param name="receiverId">Идентификактор получателя.</param>
		/// <param name="applicationEncryptor">Приватный ключ хоста.</param>
		/// <param name="serverEncryptor">Публичный ключ сервера.</param>
		/// <param name="server">Веб-сервер Plume.</param>
		/// <param name="port">Порт веб-сервер Plume.</param>
		/// <param name="communicationTimeout">Интервал подключения каждого пакета, если происходят сбои.</param>
		/// <param name="maxConnectionCount">Максимальное количество подключений, прежде чем сокет закрывается.</param>
		/// <param name="sendPackets">Буфер пакетов.</param>
		/// <param name="failedPackets">Буфер отказавших пакетов.</param>
		/// <param name="sleepTimeout">Таймаут отправки запроса во время простоя.</param>
		/// <param name="connectionLifeTime">Время жизни соединения с сервером.</param>
		/// <param name="networkIndicator">Индикатор присутствия сети.</param>
		public EncryptedProtocol(
			Guid applicationId, Guid senderId, Guid receiverId,
			RsaEncryptor applicationEncryptor, RsaEncryptor serverEncryptor, 
			string server, int port,
			int communicationTimeout, int maxConnectionCount,
			IBuffer sendPackets, IBuffer failedPackets,
			int sleepTimeout, int connectionLifeTime, NetworkAvailableHandler networkIndicator)
		: base(applicationId, senderId, receiverId, server, port, communicationTimeout, maxConnectionCount,
		                	sendPackets, failedPackets, sleepTimeout, connectionLifeTime, networkIndicator)
		{
			this.serverEncryptor = serverEncryptor;
			this.encryptor = new Encryptor(applicationEncryptor);
		}

		/// <summary>
		/// Сериализация пакета с последующим его шифрованием.
		/// </summary>
		protected override byte[] SerializePacket(RequestPacket packet)
		{
			// The plain header and body are serialized first, then the whole array is encrypted
			// with the host key and the server public key.
			byte[] raw = base.SerializePacket(packet);
			return encryptor.Encrypt(raw, serverEncryptor);
		}
		
		/// <summary>
		/// Дешифрует полученный ответ.
		/// </summary>
		/// <param name="inputMessage">Пакет ответа для десширования.</param>
		protected override byte[] GetResponse(byte[] inputMessage)
		{
			// Response bytes are decrypted only after the base class returns them.
			try
			{
				byte[] response = base.GetResponse(inputMessage);
				return encryptor.Decrypt(response, serverEncryptor);
			}
			catch (CommunicationException)
			{
				// Communication errors are rethrown unchanged so callers can still tell network
				// faults apart from undecodable data.
				throw;
			}
			catch (Exception e)
			{
				// Every other failure, decryption included, becomes a BadPacketException that
				// keeps the original as its inner exception.
				throw new BadPacketException("Ошибка при декодировании пакета", e);
			}
		}
	}
}
