/*
 * Sends request packets to a server through a NetworkOutlet, either synchronously through
 * CastRequest or through a send buffer that a background thread, started in the constructor,
 * drains. Both paths go through Exchange, which runs one network exchange at a time and checks
 * that the reply matches the session and reports success. The sender thread retries a packet after
 * a communication error and moves it to the failed buffer when its reply is bad or its attempts
 * run out.
 */
using System;
using System.Reflection;
using System.Threading;
using log4net;
using SydeVia.Hatch.NetworkOutlet;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Механизм протокола: синхронный обмен запрос-ответ и отправка буферизованных пакетов фоновым
	/// потоком, пока есть сеть. Пакет, не дошедший из-за сбоя связи, повторяется через sleepTimeout с
	/// увеличенным номером попытки; пакет с испорченным ответом или исчерпанными попытками уходит в
	/// буфер отказавших пакетов.
	/// </summary>
	internal abstract class Protocol
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private Guid applicationId;
		private Guid senderId;
		private Guid receiverId;
		private NetworkOutlet.NetworkOutlet outlet;
		private IBuffer sendPackets;
		private IBuffer failedPackets;
		private int sleepTimeout;
		private NetworkAvailableHandler networkIndicator;
		/// <summary>
		/// BufferedCastRequest sets this so that the sender thread stops waiting before
		/// sleepTimeout ends.
		/// </summary>
		private AutoResetEvent packetQueued = new AutoResetEvent(false);
		// Encryptor наследника хранит состояние между шифрованием и расшифровкой, поэтому обмены идут по одному.
		private object exchangeLock = new object();

		/// <summary>
		/// Буферизованный пакет доставлен.
		/// </summary>
		public event PacketBufferStateChangedMarkedHandler PacketTransmitDoneEvent;

		protected Protocol(Guid applicationId, Guid senderId, Guid receiverId, string server, int port,
			int communicationTimeout, int maxConnectionCount, IBuffer sendPackets, IBuffer failedPackets,
			int sleepTimeout, int connectionLifeTime, NetworkAvailableHandler networkIndicator)
		{
			this.applicationId = applicationId;
			this.senderId = senderId;
			this.receiverId = receiverId;
			this.sendPackets = sendPackets;
			this.failedPackets = failedPackets;
			this.sleepTimeout = sleepTimeout;
			this.networkIndicator = networkIndicator;
			outlet = new NetworkOutlet.NetworkOutlet(server, port, communicationTimeout, maxConnectionCount, connectionLifeTime);

			Thread sender = new Thread(SendBufferedPackets);
			sender.IsBackground = true;
			sender.Start();
		}

		protected virtual byte[] SerializePacket(RequestPacket packet)
		{
			return packet.Serialize();
		}

		protected virtual byte[] GetResponse(byte[] message)
		{
			return outlet.GetResponse(message);
		}

		/// <summary>
		/// Синхронный запрос. Любой сбой становится RequestCastException.
		/// </summary>
		public ResponsePacket CastRequest(byte[] parcel)
		{
			try
			{
				// Only CommunicationException and BadPacketException are wrapped; any other
				// exception propagates as it is.
				return Exchange(new RequestPacket(senderId, receiverId, parcel));
			}
			catch (CommunicationException e)
			{
				throw new RequestCastException("Ошибка связи с сервером.", e);
			}
			catch (BadPacketException e)
			{
				throw new RequestCastException(e.Message, e);
			}
		}

		/// <summary>
		/// Ставит пакет в очередь на отправку и возвращает его идентификатор.
		/// </summary>
		public Guid BufferedCastRequest(byte[] parcel)
		{
			RequestPacket packet = new RequestPacket(senderId, receiverId, parcel);
			sendPackets.PushBack(packet);
			// The packet is stored before the signal, so the woken thread can find it; the
			// returned id matches the later PacketTransmitDoneEvent.
			packetQueued.Set();
			return packet.Id;
		}

		public long TransmitBufferSize
		{
			get { return sendPackets.Count; }
		}

		private ResponsePacket Exchange(RequestPacket packet)
		{
			ResponsePacket response;
			// Only the network call and the reply parsing are under the lock; the session and
			// status checks run outside it.
			lock (exchangeLock)
			{
				byte[] reply = GetResponse(SerializePacket(packet));
				try
				{
					response = new ResponsePacket(reply);
				}
				catch (Exception e)
				{
					throw new BadPacketException("Ответ сервера короче заголовка.", e);
				}
			}
			if (response.SessionId != packet.Id)
			{
				throw new BadPacketException("Ответ сервера относится к другой сессии.", null);
			}
			if (response.Error != ResponsePacket.StatusOK)
			{
				throw new BadPacketException("Сервер сообщил об ошибке " + response.Error + ".", null);
			}
			return response;
		}

		private void SendBufferedPackets()
		{
			while (true)
			{
				try
				{
					// The network indicator is checked before each packet, and when it reports
					// false the remaining packets wait for the next wake-up.
					while (sendPackets.Count > 0 && networkIndicator())
					{
						// Peek rather than Poke keeps the packet at the head of the buffer until
						// its exchange has ended.
						RequestPacket packet = sendPackets.Peek();
						try
						{
							try
							{
								Exchange(packet);
							}
							catch (CommunicationException e)
							{
								log.Warn("Ошибка отправки буферизованного пакета, повтор через " + sleepTimeout + " мс.", e);
								// Break leaves the packet at the head, to be retried after the
								// wait; if IncrementAttempt throws AttemptException, the filter
								// below moves the packet to the failed buffer.
								packet.IncrementAttempt();
								break;
							}
							sendPackets.Poke();
							if (PacketTransmitDoneEvent != null)
							{
								PacketTransmitDoneEvent(packet.Id);
							}
						}
						catch (Exception e) when (e is BadPacketException || e is AttemptException)
						{
							log.Error("Пакет " + packet.Id + " не доставлен и перенесен в буфер отказавших пакетов.", e);
							// Poke returns the head, which is the packet just peeked, and it goes
							// to the failed buffer without further retries.
							failedPackets.PushBack(sendPackets.Poke());
						}
					}
				}
				catch (Exception e)
				{
					// Any other error, such as one from the network indicator or an event handler,
					// is logged and the loop keeps running; a packet not yet removed is retried.
					log.Error("Ошибка потока отправки буферизованных пакетов.", e);
				}
				// Waits up to sleepTimeout milliseconds, for example 5000, or less when a new
				// packet is queued.
				packetQueued.WaitOne(sleepTimeout);
			}
		}
	}
}
