using System;
using System.Reflection;
using System.Threading;

using log4net;

using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.Hatch.PlumeCommunicator;
using SydeVia.Larus.Plume;
using SydeVia.Larus.Plume.Plume101;



namespace LarusTechnicalServerAdapter
{
	/// <summary>
	/// Объекты этого класса отсылают сообщения на сервер
	/// технического мониторинга.
	/// </summary>
	internal class Sender
	{
		/// <summary>
		/// Логгер класса.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Объект синхронизации проверки и смены флага приостановки.
		/// </summary>
		private static readonly object pauseLock = new object();

		/// <summary>
		/// Массив байт, содержащий отсылаемый запрос.
		/// </summary>
		private byte[] parcel;

		/// <summary>
		/// Логическая переменная, отвечающая за выбор метода отправки запроса на
		/// сервер, буферизированный либо синхронный.
		/// </summary>
		private bool isBuffered;

		/// <summary>
		/// Указатель на адаптер сервера технического мониторинга.
		/// </summary>
		private TechnicalServerAdapter adapter;


		/// <summary>
		/// Конструктор с заполнением свойств.
		/// </summary>
		/// <param name="parcel">Массив байт, содержащий отсылаемый запрос.</param>
		/// <param name="isBuffered">Логическая переменная, отвечающая за выбор метода отправки запроса на
		/// сервер, буферизированный либо синхронный.</param>
		/// <param name="adapter">Указатель на адаптер сервера технического мониторинга.</param>
		public Sender(byte[] parcel, bool isBuffered, TechnicalServerAdapter adapter)
		{
			this.parcel = parcel;
			this.isBuffered = isBuffered;
			this.adapter = adapter;
		}

		/// <summary>
		/// Отсылает сообщение на сервер технического монторинга.
		/// </summary>
		public void Send()
		{
			// Each call runs on its own thread and returns before sending finishes; failures reach
			// only the log.
			Thread thread = new Thread(SendThread);
			thread.Start();
		}

		/// <summary>
		/// Цикл выполнения потока по отсылке сообщений на сервер.
		/// </summary>
		private void SendThread()
		{
			try
			{
				if (isBuffered)
				{
					adapter.Communicator.BufferedCastRequest(parcel);
					// A buffered send gets no reply, so availability and reboot requests are
					// checked only on synchronous sends.
					return;
				}

				byte[] reply = adapter.Communicator.CastRequest(parcel);
				CheckReply(reply);
			}
			catch (RequestCastException ex)
			{
				string way = isBuffered ? "буферизированной" : "синхронной";
				log.Warn("Ошибка " + way + " отправки пакета.", ex);
			}
			catch (Exception ex)
			{
				// Catches every other failure so no exception escapes the thread, which would end
				// the process.
				log.Error("Непредвиденная ошибка выполнения потока отправки.", ex);
			}
		}

		/// <summary>
		/// Проверяет полученный ответ от сервера.
		/// </summary>
		/// <param name="reply">Массив байт, с ответом от сервера.</param>
		private void CheckReply(byte[] reply)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Получен ответ от сервера технического мониторинга.");
			}

			Response response = null;

			BinaryDeserializer bd;
			try
			{
				bd = new BinaryDeserializer(reply);
				response = (Response)bd.Deserialize(typeof(Response));
			}
			catch (DeserializeException ex)
			{
				log.Error("Ошибка преобразования запроса от технического сервера.", ex);
				// A reply that cannot be read leaves the pause state unchanged and starts no
				// reboot.
				return;
			}

			if (log.IsDebugEnabled)
			{
				log.Debug("Флаг доступности терминала установлен в " + response.TerminalEnabled);
			}

			// Проверка флага доступности терминала.
			lock (pauseLock)
			{
				if (response.TerminalEnabled)
				{
					// The flag remembers the last pause state, so a reply repeating the same
					// availability raises no event; only a change from paused to enabled raises the
					// resume event.
					if (adapter.IsPauseRequested)
					{
						adapter.IsPauseRequested = false;

						if (log.IsDebugEnabled)
						{
							log.Debug("Событие ResumeRequestEvent.");
						}

						adapter.RaiseResumeRequestEvent();
					}
				}
				else
				{
					// Likewise, the pause event is raised once per change to disabled. The flag is set
					// before the event is raised.
					if (!adapter.IsPauseRequested)
					{
						adapter.IsPauseRequested = true;

						if (log.IsDebugEnabled)
						{
							log.Debug("Событие PauseRequestEvent.");
						}

						adapter.RaisePauseRequestEvent();
					}
				}
			}

			// Проверка запроса на перезагрузку.
			if (response.ResponseType == ResponseType.Reboot)
			{
				RebootResponseItem item = (RebootResponseItem)response[response.IndexOf(ResponseType.Reboot)];

				if (log.IsDebugEnabled)
				{
					log.Debug("Пришел запрос на перезагрузку с идентификатором: " + item.RebootId);
				}

				adapter.DispatchRebootRequest(item.RebootId);
			}
		}
	}
}
