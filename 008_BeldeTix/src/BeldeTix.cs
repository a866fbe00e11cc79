using System;
using System.Xml;
using NordeZa;
using IxteFen;
using PriveRix;
using SydeVia.Hatch.Cryptography;
using SydeVia.Hatch.PlumeCommunicator;

namespace BeldeTix
{
	public class PaymentServerAdapter: IPaymentServer
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#region IPaymentServer Members

		private INetworkIndicator networkIndicator;
		private CommunicatorWrapper communicator;

		private long maxBufferSize;

		/// <summary>
		/// Генерируется, когда буфер неотправленных пакетов изменил свое состояние
		/// </summary>
		public event VoidHandler BufferStateChanged;

		/// <summary>
		/// Производит инициализацию объекта. Должен быть вызван до начала обработки любых запросов.
		/// </summary>
		/// <param name="node">Узел конфигурационного файла, который предназначен для инициализации объекта. Не путать с конфигурационным файлом АСП!</param>
		/// <param name="networkIndicator">Индикатор состояния сетевого соединения.</param>
		public void Initialize(XmlNode node, INetworkIndicator networkIndicator)
		{
			#region Проверка корректности параметров

			if (node == null)
			{
				throw new PaymentServerInitializationException("Для конфигурирования объекта передан пустой узел.");
			}

			if (networkIndicator == null)
			{
				throw new PaymentServerInitializationException("Передан пустой индикатор сетевого соединения.");
			}

			#endregion

			// Assigned before the communicator is built with NetworkAvailable as its callback, so
			// that callback can read the indicator from then on.
			this.networkIndicator = networkIndicator;

			Configurator config = new Configurator(node);

			SydeVia.Hatch.PlumeCommunicator.Communicator c = new SydeVia.Hatch.PlumeCommunicator.Communicator(
				new SydeVia.Hatch.PlumeCommunicator.NetworkAvailableHandler(NetworkAvailable),
				config.ApplicationId,
				config.SenderId,
				config.ReceiverId,
				config.PrivateEncryptor,
				config.PublicEncryptor,
				config.Server,
				config.Port,
				config.SendReceiveTimeout,
				config.SleepTimeout,
				"Obretor_");

			maxBufferSize = config.BufferSize;

			communicator = new CommunicatorWrapper(c);

			communicator.PacketBufferStateChangedEvent += new SydeVia.Hatch.PlumeCommunicator.PacketBufferStateChangedHandler(OnPacketBufferStateChangedEvent);
		}

		/// <summary>
		/// Производит обработку запроса. Выбрасывает исключения, в случае неудачи.
		/// </summary>
		/// <param name="request">Запрос, полученный из адаптера ИС.</param>
		/// <returns>Ответ от АСП.</returns>
		public IReply CastRequest(IRequest request)
		{
			try
			{
				byte[] content = request.Content as byte[];

				// A null Content or any type other than byte[] falls through to
				// UnsupportedRequestException.
				if (content != null)
				{
					return new Reply(communicator.CastRequest(content));
				}

				throw new UnsupportedRequestException("Запрос не может быть обработан. Неизвестный тип запроса.");
			}
			catch (SydeVia.Hatch.PlumeCommunicator.RequestCastException e)
			{
				// Only the communicator's RequestCastException is wrapped.
				// UnsupportedRequestException and other errors pass through unchanged.
				throw new PaymentServerRequestCastException("Не удалось выполнить синхронный запрос.", e);
			}
		}

		/// <summary>
		/// Добавляет запрос в буфер запросов, но не ждет ответа. Ошибки помещения в буфер записываются в журнал.
		/// </summary>
		/// <param name="request">Запрос, полученный из адаптера ИС.</param>
		public void BufferedCastRequest(IRequest request)
		{
			try
			{
				byte[] content = request.Content as byte[];

				if (content == null)
				{
					throw new UnsupportedRequestException("Запрос не может быть обработан. Неизвестный тип запроса.");
				}

				if (!Available)
				{
					throw new PaymentServerRequestCastException("Не удалось выполнить запрос. Буфер платежей полон.");
				}

				communicator.BufferedCastRequest(content);
			}
			catch (Exception e)
			{
				// Every failure here, including the unsupported-type and buffer-full exceptions
				// thrown just above, ends in the log only. The caller gets no exception and no
				// result, so it should check Available first.
				log.Error("Ошибка помещения пакета в буфер.", e);
			}
		}

		/// <summary>
		/// Истина, если объект готов к приему запросов. Ложь, если следует подождать перед отправкой следующего запроса.
		/// </summary>
		public bool Available
		{
			get
			{
				// Strict comparison: with a limit of 100, a buffer of 99 packets still accepts and
				// 100 refuses. Calling this before Initialize fails on the null communicator.
				return communicator.BufferSize < maxBufferSize;
			}
		}
		#endregion

		#region CommunicatorWrapper Events handlers.

		private bool NetworkAvailable()
		{
			try
			{
				return networkIndicator.NetworkAvailable;
			}
			catch (Exception e)
			{
				log.Warn("Ошибка определения состояния сетевого соединения.", e);

				// An indicator that throws counts as no network, so the communicator's callback
				// gets false instead of an exception.
				return false;
			}
		}

		/// <summary>
		/// Обработчик. Вызывается, когда необходимо уведомить внешний мир о том, что буфер неотправленных пакетов изменил свое состояние.
		/// </summary>
		private void OnPacketBufferStateChangedEvent()
		{
			// The event may have no subscribers, so it is raised only when the delegate is not
			// null.
			if (BufferStateChanged != null)
			{
				BufferStateChanged();
			}
		}
		#endregion
	}

	internal class Reply : IReply
	{
		private byte[] content;

		public Reply(byte[] content)
		{
			this.content = content;
		}

		#region IReply Members

		public object Content
		{
			get
			{
				return content;
			}
		}
		#endregion
	}
}
