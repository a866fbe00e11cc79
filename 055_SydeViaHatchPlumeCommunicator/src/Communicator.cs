using System;
using SydeVia.Hatch.NetworkOutlet;
using SydeVia.Hatch.Cryptography;
using SydeVia.Hatch.PlumeCommunicator.FileBasedPacketBuffer;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Рабочий класс, исполняющий запросы приложения к удаленному серверу.
	/// </summary>
	public class Communicator
	{
		private NetworkAvailableHandler networkAvailable;

		private Protocol network;

		/// <summary>
		/// Событие сигнализирует о том, что есть пакеты на отсылку.
		/// </summary>
		public event PacketBufferStateChangedHandler PacketBufferStateChangedEvent;

		/// <summary>
		/// Событие сигнализирует о том, что один пакет передан.
		/// </summary>
		public event PacketBufferStateChangedMarkedHandler PacketSendEvent;

		/// <summary>
		/// Инициализирует объект с использованием базового 
		/// механизма буферизации пакетов
		/// </summary>
		public Communicator(NetworkAvailableHandler networkAvailable, 
			Guid applicationId, Guid senderId, Guid receiverId, 
			RsaEncryptor applicationEncryptor, RsaEncryptor serverEncryptor, 
			string server, int port, int communicationTimeout, int sleepTimeout,
			int connectionLifeTime, 
			IBuffer trasmittedPackets, IBuffer failedPackets)
		{
			this.networkAvailable = networkAvailable;
			// The maximum connection count is passed as zero; timeouts arrive in seconds and are
			// converted here, so 30 becomes 30000 ms.
			network = new EncryptedProtocol(
			    applicationId, senderId, receiverId,
				applicationEncryptor, serverEncryptor,
				server, port, ToMilliseconds(communicationTimeout),
				0,
				trasmittedPackets, failedPackets,
				ToMilliseconds(sleepTimeout), ToMilliseconds(connectionLifeTime),
				networkAvailable);
			// Resolves to the Guid overload, so each delivered packet raises both the buffer
			// change event and the send event.
			network.PacketTransmitDoneEvent += OnPacketBufferStateChanged;
		}
		
		/// <summary>
		/// Инициализирует объект с использованием файлового 
		/// механизма буферизации пакетов
		/// </summary>
		public Communicator(NetworkAvailableHandler networkAvailable,
			Guid applicationId, Guid senderId, Guid receiverId, 
			RsaEncryptor applicationEncryptor, RsaEncryptor serverEncryptor, 
			string server, int port, int communicationTimeout, int sleepTimeout,
			string filenamePrefix)
				: this(networkAvailable, 
					applicationId, senderId, receiverId,
					applicationEncryptor, serverEncryptor, 
					server, port,
					communicationTimeout, sleepTimeout, 0,
					new PacketBuffer(filenamePrefix), new BadPacketBuffer(filenamePrefix))
		{
			
		}
		
		/// <summary>
		/// Синхронный вызов.
		/// </summary>
		/// <param name="parcel">Содержимое пакета для отправки посредством протокола.</param>
		public byte[] CastRequest(byte[] parcel)
		{
			// The network check is only made for the synchronous call; queued requests are
			// accepted even when the network is down.
			if (networkAvailable())
			{
				return network.CastRequest(parcel).Message;
			}
			throw new RequestCastException(
			    @"Не удалось выполнить синхронный запрос. Объект NetworkIndicator сообщает об отсутствии сети.");
		}

		/// <summary>
		/// Асинхронный вызов.
		/// </summary>
		/// <param name="parcel">Содержимое пакета для отправки посредством протокола.</param>
		public void BufferedCastRequest(byte[] parcel)
		{
			SendAsyncRequest(parcel);
		}

		/// <summary>
		/// Асинхронный вызов.
		/// </summary>
		/// <param name="parcel">Содержимое пакета для отправки посредством протокола.</param>
		public Guid SendAsyncRequest(byte[] parcel)
		{
			// Returns the queued packet's Guid, the same value later reported by PacketSendEvent.
			return network.BufferedCastRequest(parcel);
		}

		/// <summary>
		/// Размер передающего буфера
		/// </summary>
		public long BufferSize
		{
			get { return network.TransmitBufferSize; }
		}

		private void OnPacketBufferStateChanged()
		{
			if (PacketBufferStateChangedEvent != null)
			{
				PacketBufferStateChangedEvent();
			}
		}

		private void OnPacketBufferStateChanged(Guid packeyId)
		{
			// The general buffer change event is raised before the per-packet event.
			OnPacketBufferStateChanged();
			if (PacketSendEvent != null)
			{
				PacketSendEvent(packeyId);
			}
		}

		/// <summary>
		/// No overflow check: values above about 2147483 seconds wrap around to a negative number
		/// of milliseconds.
		/// </summary>
		private static int ToMilliseconds(int seconds)
		{
			return seconds * 1000;
		}
	}
}
