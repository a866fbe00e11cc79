using System;
using System.Runtime.Remoting.Messaging;

using SybeTia;

using log4net;

namespace RennoVex
{
	public partial class QuavovelRemoteDispatcher
	{

		/// <summary>
		/// Набор событий, добавленных в исходное спецификации, возникающих по разным
		/// поводам от драйверов оборудования или спецификации. Подписчиками являются 
		/// интерфейсы, так как они являются потребителями событий, генерируемых 
		/// спецификацией.
		/// </summary>
		#region События

        public event VoidRemotingHandler Stop
        {
            // Each event stores its subscribers in a private field instead of the
            // compiler-generated one, so ResetConnection can clear all of them. Adding and
            // removing do not lock.
            add
            {
                stop += value;
            }
            remove
            {
                stop -= value;
            }
        }
        public event BoolRemotingHandler Pause
        {
			add
			{
				pause += value;
			}
			remove
			{
				pause -= value;
			}
		}
		public event BoolRemotingHandler Resume
		{
			add
			{
				resume += value;
			}
			remove
			{
				resume -= value;
			}
		}
		public event NamedStringRemotingHandler RequestCompleted
		{
			add
			{
				requestCompleted += value;
			}
			remove
			{
				requestCompleted -= value;
			}
		}
		public event NamedStringRemotingHandler RequestError
		{
			add
			{
				requestError += value;
			}
			remove
			{
				requestError -= value;
			}
		}
		public event VoidRemotingHandler BillAcceptanceStarted
		{
			add
			{
				billAcceptanceStarted += value;
			}
			remove
			{
				billAcceptanceStarted -= value;
			}
		}
		public event VoidRemotingHandler CheckPrinted
		{
			add
			{
				checkPrinted += value;
			}
			remove
			{
				checkPrinted -= value;
			}
		}
		public event VoidRemotingHandler PrinterError
		{
			add
			{
				printerError += value;
			}
			remove
			{
				printerError -= value;
			}
		}
		public event BillAcceptedRemotingHandler BillAccepted
		{
			add
			{
				billAccepted += value;
			}
			remove
			{
				billAccepted -= value;
			}
		}
		public event VoidRemotingHandler BillReturned
		{
			add
			{
				billReturned += value;
			}
			remove
			{
				billReturned -= value;
			}
		}
		public event VoidRemotingHandler BillAcceptorError
		{
			add
			{
				billAcceptorError += value;
			}
			remove
			{
				billAcceptorError -= value;
			}
		}
		public event OperationResponseRemotingHandler CardAccepted
		{
			add
			{
				cardAccepted += value;
			}
			remove
			{
				cardAccepted -= value;
			}
		}
		public event OperationResponseRemotingHandler CardCharged 
		{
			add
			{
				cardCharged += value;
			}
			remove
			{
				cardCharged -= value;
			}
		}
        public event StringResponseRemotingHandler CardEnabled
		{
			add
			{
				cardEnabled += value;
			}
			remove
			{
				cardEnabled -= value;
			}
		}
		public event VoidRemotingHandler CardAuthorizationRequest
		{
			add
			{
				cardAuthorizationRequest += value;
			}
			remove
			{
				cardAuthorizationRequest -= value;
			}
		}

        public event VoidRemotingHandler CardAcceptorReady
        {
            add
            {
                cardAcceptorReady += value;
            }
            remove
            {
                cardAcceptorReady -= value;
            }
        }

        /// <summary>
        /// Событие возникает в ответ на команду AcceptCard.
        /// </summary>
        public event ErrorRemotingHandler CardAcceptorError
        {
            add
            {
                cardAcceptorErrorr += value;
            }
            remove
            {
                cardAcceptorErrorr -= value;
            }
        }

        public event CardResultRemotingHandler CardValueResponse
        {
            add
            {
                cardValueResponse += value;
            }
            remove
            {
                cardValueResponse -= value;
            }
        }

        public event ErrorRemotingHandler SettingsError
		{
			add
			{
				settingsError += value;
			}
			remove
			{
				settingsError -= value;
			}
		}

		public event NamedStringRemotingHandler SimpleDeviceSuccess
		{
			add
			{
				simpleDeviceSuccess += value;
			}
			remove
			{
				simpleDeviceSuccess -= value;
			}
		}

		public event NamedStringRemotingHandler SimpleDeviceFailure
		{
			add
			{
				simpleDeviceFailure += value;
			}
			remove
			{
				simpleDeviceFailure -= value;
			}
		}
		#endregion

        #region Обработчики событий драйверов и спецификации

        /// <summary>
        /// Перечисление всех сформированных обработчиков событий.
        /// </summary>
        #region Объявление обработчиков событий
        // Событие выключения
        private VoidRemotingHandler stop = null;

        // Событие ухода в паузу
        private BoolRemotingHandler pause = null;

        // Событие выхода из паузы
        private BoolRemotingHandler resume = null;

        // Вх. событие протокола - удачное подтверждение запроса
        private NamedStringRemotingHandler requestCompleted = null;

        //  Вх. событие протокола - неудачное потверждение запроса
        private NamedStringRemotingHandler requestError = null;

        // Начался прием банкнот. Вызывается из BillAcceptor.AcceptBill()
        private VoidRemotingHandler billAcceptanceStarted = null;

        // Печать чека завершена. Вызывается из Printer.CheckUp()
        private VoidRemotingHandler checkPrinted = null;

        // Ошибка принтера. Вызывается из Printer.CheckUp()
        private VoidRemotingHandler printerError = null;

        // Банкнота принята. Вызывается из BillAcceptor.CheckUp()
        private BillAcceptedRemotingHandler billAccepted = null;

        // Банкнота возвращена. Вызывается из BillAcceptor.CheckUp()
        private VoidRemotingHandler billReturned = null;

        // Ошибка купюроприемника. Вызывается из BillAcceptor.CheckUp()
        private VoidRemotingHandler billAcceptorError = null;

        // Карта активирована. Вызывается из CardAcceptor.CardRequest()
        private OperationResponseRemotingHandler cardAccepted = null;

        // Карта оплачена. Вызывается из CardAcceptor.ChargeRequest()
        private OperationResponseRemotingHandler cardCharged = null;

        // Карта активирована.
        private StringResponseRemotingHandler cardEnabled = null;

        // Запрос на авторизацию карт-записи сгенерирован. Приходит из CardAcceptor.
        private VoidRemotingHandler cardAuthorizationRequest = null;

        // Событие возникает в конце AcceptCard. Следующий метод - ChargeCard
        private VoidRemotingHandler cardAcceptorReady = null;

        // Событие возникает в ответ на команду accept card 
        private ErrorRemotingHandler cardAcceptorErrorr = null;

        // Ответ на запрос баланса карты
        // Вызывается из CardAcceptor.CheckUP
        private CardResultRemotingHandler cardValueResponse = null;

        // Ошибка настройки устройства. Вызывается из Printer, BillAcceptor, 
        // StoneReader, CardAcceptor при их неудачной инициализации
        private ErrorRemotingHandler settingsError = null;

        // Функциональные блоки (принтер, купюроприемник, карто-приемник, остальные),
        // являющиеся "сырыми" драйверами отправляют событие, если устройство
        // отработало запрошенную инфрмацию.
        private NamedStringRemotingHandler simpleDeviceSuccess = null;

        // Событие вызывается, если устройство не смогло отработать запрос.
        private NamedStringRemotingHandler simpleDeviceFailure = null;

    #endregion

        #region Реализация обработчиков событий

        /// <summary>
        /// Обработчик нажатия кнопки Выключить
        /// </summary>
        public void OnStop()
        {
            // Void events share one fan-out helper. The callback passed in must accept a
            // VoidRemotingHandler, because it casts the delegate back to that type.
            OnVoidRemotingHandler(this.stop, "Stop", this.ForStopHandler);             
        }

        /// <summary>
		/// Обработчик события уход в паузу. 
		/// </summary>
		/// <param name="isPrinterAvailable">Значение доступности принтера.</param>
		public void OnPause(bool isPrinterAvailable)
		{
			// Pause and Resume carry the printer availability to every subscriber unchanged.
			OnBoolRemotingHandler(this.pause, "Pause", isPrinterAvailable, this.ForPauseHandler);
		}
		
		/// <summary>
		/// Обработчик события выход из паузы
		/// </summary>
		/// <param name="isPrinterAvailable">Значение доступности принтера.</param>
		public void OnResume(bool isPrinterAvailable)
		{
			OnBoolRemotingHandler(resume, "Resume", isPrinterAvailable, this.ForResumeHandler);
		}
		
		/// <summary>
		/// Реакция на пришедшее положительное подтверждение удачного выполнения запроса
		/// </summary>
		/// <param name="requestName">Имя запроса</param>
		/// <param name="response">Текст подтверждения</param>
		public void OnRequestCompleted(string requestName, string response)		
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnRequestCompleted");
			}

			// A null field means no one is subscribed, so the event is dropped without any call.
			if(requestCompleted == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На RequestCompleted есть подписчики "
					+ "Их количество: " + requestCompleted.GetInvocationList().Length + ".");
			}

			// The handler is declared outside the try so the catch block knows which subscriber
			// failed.
			NamedStringRemotingHandler eventHandler = null;

			// Each subscriber is started separately from a snapshot of the invocation list. A
			// failure to start one interface does not prevent delivery to the others, and changes
			// to the list during the loop do not affect this pass.
			foreach(NamedStringRemotingHandler subscriber in requestCompleted.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					// BeginInvoke returns at once and the remote call runs on a thread-pool
					// thread. Its outcome arrives only in the callback; the state argument is
					// null.
					eventHandler.BeginInvoke(requestName, response, this.ForRequestCompletedHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					// Only a subscriber whose BeginInvoke threw synchronously is removed from the
					// field. A failure that shows up later, in the callback, leaves the subscriber
					// subscribed.
					requestCompleted -= eventHandler;
				}
			}
		}

		/// <summary>
		/// Реакция на пришедшее отрицательное подтверждение неудачного выполнения запроса
		/// </summary>
		/// <param name="requestName">Имя запроса</param>
		/// <param name="response">Текст подтверждения</param>
		public void OnRequestError(string requestName, string response)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnRequestError");
			}

			if(requestError == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На RequestError есть подписчики "
					+ "Их количество: " + requestError.GetInvocationList().Length + ".");
			}

			NamedStringRemotingHandler eventHandler = null;

			foreach(NamedStringRemotingHandler subscriber in requestError.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					eventHandler.BeginInvoke(requestName, response, this.ForRequestErrorHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					requestError -= eventHandler;
				}
			}
		}
				
		/// <summary>
		/// Обработчик события начало принятия банкноты
		/// </summary>
		public void OnBillAcceptanceStarted()
		{
			OnVoidRemotingHandler(this.billAcceptanceStarted, "BillAcceptanceStarted", this.ForBillAcceptanceStartedHandler);
		}
		
		/// <summary>
		/// Обработчик события о печати чека
		/// </summary>
		public void OnCheckPrinted()
		{
			OnVoidRemotingHandler(this.checkPrinted, "CheckPrinted", this.ForCheckPrintedHandler);
		}
		
		/// <summary>
		/// Обработчик события ошибки в работе принтера
		/// </summary>
		public void OnPrinterError()
		{
			OnVoidRemotingHandler(this.printerError, "PrinterError", this.ForPrinterErrorHandler);
		}
				
		/// <summary>
		/// Обработчик события неудачного принятия банкноты - возврат
		/// </summary>
		public void OnBillReturned()
		{
			OnVoidRemotingHandler(this.billReturned, "BillReturned", this.ForBillReturnedHandler);
		}
		
		/// <summary>
		/// Обработчик события банкно наприемник - ошибка
		/// </summary>
		public void OnBillAcceptorError()
		{
			OnVoidRemotingHandler(this.billAcceptorError, "BillAcceptorError", this.ForBillAcceptorErrorHandler);
		}
						
		/// <summary>
		/// Реакция на удачную обработку запроса к деньгам
		/// </summary>
		/// <param name="cardId">уникальный id карты</param>
		/// <param name="operationId">id операции</param>
		public void OnCardAccepted(string cardId, string operationId)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnCardAccepted");
			}

			if(cardAccepted == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На CardAccepted есть подписчики "
					+ cardAccepted.GetInvocationList().Length + ".");
			}

			OperationResponseRemotingHandler eventHandler = null;

			foreach(OperationResponseRemotingHandler subscriber in cardAccepted.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					// The card id and operation id are forwarded exactly as the hardware layer
					// reported them.
					eventHandler.BeginInvoke(cardId, operationId, 
						this.ForCardAcceptedHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					cardAccepted -= eventHandler;
				}
			}
		}
				
        /// <summary>
        /// Реакция на удачную обработку запроса ChargeCard
        /// </summary>
        /// <param name="cardId">уникальный id карты</param>
        /// <param name="operationId">id операции</param>
        public void OnCardCharged(string cardId, string operationId)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnCardCharged");
			}

			if(cardCharged == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На CardCharged есть подписчики "
					+ cardCharged.GetInvocationList().Length + ".");
			}

			OperationResponseRemotingHandler eventHandler = null;

			foreach(OperationResponseRemotingHandler subscriber in cardCharged.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					eventHandler.BeginInvoke(cardId, operationId, 
						this.ForCardChargedHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					cardCharged -= eventHandler;
				}
			}
		}

        /// <summary>
        /// Реакция на ответ о балансе карты
        /// </summary>
        /// <param name="cardId">уникальный id карты</param>
        /// <param name="result">баланс карты</param>
        public void OnCardValueResponse(string cardId, int result)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnValueResponse");
            }

            if (cardValueResponse == null)
            {
                return;
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("На ValueResponse есть подписчики "
                    + cardValueResponse.GetInvocationList().Length + ".");
            }

            CardResultRemotingHandler eventHandler = null;

            foreach (CardResultRemotingHandler subscriber in cardValueResponse.GetInvocationList())
            {
                try
                {
                    eventHandler = subscriber;
                    // The balance is forwarded as a plain int with no conversion or check.
                    eventHandler.BeginInvoke(cardId, result,
                        this.ForCardValueResponseHandler, null);
                }
                catch (Exception ex)
                {
                    // Unlike the other handlers, this warning is written even when warnings are
                    // disabled for the logger.
                    log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);

                    cardValueResponse -= eventHandler;
                }
            }
        }
		
		/// <summary>
		/// Обработчик события  карта активирована
		/// </summary>
		/// <param name="cardId">уникальный id карты</param>
		public void OnCardEnabled(string cardId)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnCardEnabled");
			}

			if(cardEnabled == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На CardEnabled есть подписчики "
					+ cardEnabled.GetInvocationList().Length + ".");
			}

			StringResponseRemotingHandler eventHandler = null;

			foreach(StringResponseRemotingHandler subscriber in cardEnabled.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					// This delegate takes a single string, so the callback and state follow the
					// card id directly.
					eventHandler.BeginInvoke(cardId,
						this.ForCardEnabledHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					cardEnabled -= eventHandler;
				}
			}
		}

		/// <summary>
		/// Сообщение на ошибку в работе устройства
		/// </summary>
		/// <param name="description">Описание ошибки</param>
		public void OnCardAcceptorError(string description)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnCardAcceptorError");
			}

			if(cardAcceptorErrorr == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На CardAcceptorError есть подписчики "
					+ cardAcceptorErrorr.GetInvocationList().Length + ".");
			}

			ErrorRemotingHandler eventHandler = null;

			foreach(ErrorRemotingHandler subscriber in cardAcceptorErrorr.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					eventHandler.BeginInvoke(description,
						this.ForCardAcceptorErrorHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					cardAcceptorErrorr -= eventHandler;
				}
			}
		}

        /// <summary>
        /// Выполняется, в случае, если ключ или карта были не те.
        /// </summary>
        public void OnCardAuthorizationRequest()
        {
            // The fan-out goes through the shared helper with its own callback, so failures are
            // logged under the usual message.
            OnVoidRemotingHandler(this.cardAuthorizationRequest, "CardAuthorizationRequest", this.ForCardAuthorizationRequestHandler);
        }
        /// <summary>
        /// Поддержка метода AcceptCard, вызывается в конце
        /// </summary>
        public void OnCardAcceptorReady()
        {
            // This is raised when AcceptCard finishes. Subscribers are expected to follow it with
            // ChargeCard.
            OnVoidRemotingHandler(this.cardAcceptorReady, "CardAcceptorReady", this.ForCardAcceptorReadyHandler);
        }

		/// <summary>
		/// Обработчик события - ошибка настройки 
		/// </summary>
		/// <param name="description">Описсание ошибки</param>
		public void OnSettingsError(string description)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnSettingsError");
			}

			if(settingsError == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На SettingsError есть подписчики "
					+ settingsError.GetInvocationList().Length + ".");
			}

			ErrorRemotingHandler eventHandler = null;

			foreach(ErrorRemotingHandler subscriber in settingsError.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					eventHandler.BeginInvoke(description,
						this.ForSettingsErrorHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					settingsError -= eventHandler;
				}
			}
		}
				
		/// <summary>
		/// Реакция на удачное выполнение запроса простым устройством
		/// </summary>
		/// <param name="deviceName">Имя устройства</param>
		/// <param name="message">Пришедшее сообщение</param>
		public void OnSimpleDeviceSuccess(string deviceName, string message)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnSimpleDeviceSuccess");
			}

			if(simpleDeviceSuccess == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На SimpleDeviceSuccess есть подписчики "
					+ "Их количество: " + simpleDeviceSuccess.GetInvocationList().Length + ".");
			}

			NamedStringRemotingHandler eventHandler = null;

			foreach(NamedStringRemotingHandler subscriber in simpleDeviceSuccess.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					eventHandler.BeginInvoke(deviceName, message,
						this.ForSimpleDeviceSuccessHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					simpleDeviceSuccess -= eventHandler;
				}
			}
		}

		/// <summary>
		/// Реакция на неудачное выполнение запроса простым устройством
		/// </summary>
		/// <param name="deviceName">Имя устройства</param>
		/// <param name="message">Пришедшее сообщение</param>
		public void OnSimpleDeviceFailure(string deviceName, string message)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnSimpleDeviceFailure");
			}

			if(simpleDeviceFailure == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На SimpleDeviceFailure есть подписчики "
					+ "Их количество: " + simpleDeviceFailure.GetInvocationList().Length + ".");
			}

			NamedStringRemotingHandler eventHandler = null;

			foreach(NamedStringRemotingHandler subscriber in simpleDeviceFailure.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					eventHandler.BeginInvoke(deviceName, message,
						this.ForSimpleDeviceFailureHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					simpleDeviceFailure -= eventHandler;
				}
			}
		}
		
		/// <summary>
		/// Обработчик факта принятия денег
		/// </summary>
		/// <param name="nominal">Номинал банкноты</param>
		public void OnBillAccepted(int nominal)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnBillAccepted");
			}

			if(billAccepted == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На BillAccepted есть подписчики "
					+ "Их количество: " + billAccepted.GetInvocationList().Length + ".");
			}

			BillAcceptedRemotingHandler eventHandler = null;

			foreach(BillAcceptedRemotingHandler subscriber in billAccepted.GetInvocationList())
			{
				try
				{
					eventHandler = subscriber;
					// The nominal is forwarded as received. Zero or negative values are not
					// filtered here.
					eventHandler.BeginInvoke(nominal,
						this.ForBillAcceptedRemotingHandler, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					billAccepted -= eventHandler;
				}
			}
		}
		
		/// <summary>
		/// Вызов обработчика события VoidRemotingHandler
		/// </summary>
		/// <param name="eventHandler">Обработчик события</param>
		/// <param name="name">Имя обрабатываемого события</param>
		/// <param name="callback">Метод обработки результата асинхронного вызова.</param>
		private void OnVoidRemotingHandler(VoidRemotingHandler eventHandler, string name,
			AsyncCallback callback)
		{
			// The field is passed in by value. The loop therefore works on the subscribers present
			// at the moment of the call.
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnVoidRemotingHandler. Обрабатывается событие "
					+ name + ".");
			}

			if(eventHandler == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На " + name + " есть подписчики. "
					+ "Их количество: " + eventHandler.GetInvocationList().Length + ".");
			}

			VoidRemotingHandler handler = null;

			// Each subscriber gets its own asynchronous call, so a slow or disconnected interface
			// does not hold up the hardware thread that raised the event.
			foreach(VoidRemotingHandler subscriber in eventHandler.GetInvocationList())
			{
				try
				{
					handler = subscriber;
					// This delegate takes no arguments, so only the callback and a null state are
					// passed.
					handler.BeginInvoke(callback, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					eventHandler -= handler;
				}
			}
		}
        
        /// <summary>
        /// Вызов обработчика события BoolRemotingHandler
        /// </summary>
        /// <param name="eventHandler">Обработчик события</param>
        /// <param name="name">Имя обрабатываемого события</param>
        /// <param name="isPrinterAvailable">Значение доступности принтера.</param>
        /// <param name="callback">Метод обработки результата асинхронного вызова.</param>
        private void OnBoolRemotingHandler(BoolRemotingHandler eventHandler, string name,
			bool isPrinterAvailable, AsyncCallback callback)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызван метод OnHardwareStateRemotingHandler. Обрабатывается событие "
					+ name + ".");
			}

			if(eventHandler == null)
			{
				return;
			}

			if(log.IsDebugEnabled)
			{
				log.Debug("На " + name + " есть подписчики. "
					+ "Их количество: " + eventHandler.GetInvocationList().Length + ".");
			}

			BoolRemotingHandler handler = null;

			// This follows the same fan-out as the void helper, with the printer availability flag
			// added to each call.
			foreach(BoolRemotingHandler subscriber in eventHandler.GetInvocationList())
			{
				try
				{
					handler = subscriber;
					// The flag is copied into each asynchronous call, so every subscriber sees the
					// same value.
					handler.BeginInvoke(isPrinterAvailable, callback, null);
				}
				catch(Exception ex)
				{
					if(log.IsWarnEnabled)
					{
						log.Warn("Ошибка при отправке сообщения интерфейсу.", ex);
					}

					eventHandler -= handler;
				}
			}
		}

        /// <summary>
        /// Обработчики событий - результатов асинхронных вызовов интерфейсов
        /// </summary>
        /// <param name="result">Результат асинхронного вызова</param>
        private void ForStopHandler(IAsyncResult result)
        {
            // This callback and the ones below complete one asynchronous delivery. EndInvoke must
            // be called to release the call and to raise any exception from the remote side.
            try
            {
                // A delegate's BeginInvoke hands back an AsyncResult. Its AsyncDelegate is the
                // exact subscriber that was started, not the whole multicast.
                AsyncResult iaResult = (AsyncResult)result;
                VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
                // A remoting failure, such as an interface that has gone away, is rethrown here
                // rather than at BeginInvoke.
                subscriber.EndInvoke(result);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. This callback runs on a thread-pool
                // thread, where an unhandled exception would terminate the process. The failed
                // subscriber stays subscribed.
                log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
            }
        }
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForPauseHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// The cast must match the delegate type that was started with this callback.
				// Pairing this callback with a different event type lands in the catch block and
				// is logged as fatal.
				BoolRemotingHandler subscriber = (BoolRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
		
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForResumeHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				BoolRemotingHandler subscriber = (BoolRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForRequestErrorHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// This must stay a NamedStringRemotingHandler, because OnRequestError starts that
				// delegate type.
				NamedStringRemotingHandler subscriber = (NamedStringRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForBillAcceptanceStartedHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForRequestCompletedHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				NamedStringRemotingHandler subscriber = (NamedStringRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForBillAcceptedRemotingHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// BillAccepted uses its own delegate type, so this callback cannot be shared with
				// the void events.
				BillAcceptedRemotingHandler subscriber = (BillAcceptedRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCheckPrintedHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForPrinterErrorHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
		
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForBillReturnedHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
		
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForBillAcceptorErrorHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForSettingsErrorHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// SettingsError and CardAcceptorError both use ErrorRemotingHandler, so the cast
				// is identical in their callbacks.
				ErrorRemotingHandler subscriber = (ErrorRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
		
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCardAcceptedHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// CardAccepted and CardCharged share the OperationResponseRemotingHandler type,
				// but each keeps its own callback.
				OperationResponseRemotingHandler subscriber = 
					(OperationResponseRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCardAcceptorErrorHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				ErrorRemotingHandler subscriber = (ErrorRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
		
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCardChargedHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				OperationResponseRemotingHandler subscriber = 
					(OperationResponseRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCardAuthorizationRequestHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCardAcceptorReadyHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				VoidRemotingHandler subscriber = (VoidRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCardValueResponseHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// The int balance is not read back here. EndInvoke only completes the call and
				// reports errors.
				CardResultRemotingHandler subscriber = (CardResultRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
		
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForCardEnabledHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// This must match the StringResponseRemotingHandler started by OnCardEnabled.
				StringResponseRemotingHandler subscriber = 
					(StringResponseRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
				
        /// <summary>
        /// Обработчик результата асинхронного вызова
        /// </summary>
        /// <param name="result">Результат асинхронного вызова</param>
        private void ForSimpleDeviceSuccessHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				// SimpleDeviceSuccess and SimpleDeviceFailure both use NamedStringRemotingHandler,
				// like the request events.
				NamedStringRemotingHandler subscriber = (NamedStringRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}
		
		/// <summary>
		/// Обработчик результата асинхронного вызова
		/// </summary>
		/// <param name="result">Результат асинхронного вызова</param>
		private void ForSimpleDeviceFailureHandler(IAsyncResult result)
		{
			try
			{
				AsyncResult iaResult = (AsyncResult)result;
				NamedStringRemotingHandler subscriber = (NamedStringRemotingHandler)iaResult.AsyncDelegate;
				subscriber.EndInvoke(result);
			}
			catch(Exception ex)
			{
				log.Fatal("Ошибка при выполнении вызова по Remoting.", ex);
			}
		}

		#endregion

		#endregion
	}
}
