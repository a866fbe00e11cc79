using System;
using System.Threading;
using log4net;
using System.Reflection;
using Quavovel.Automata.BillAcceptorAutomaton;
using Quavovel.Automata.QuavovelAutomaton.DataModel;
using Quavovel.Automata.QuavovelAutomaton.States;
using QuavovelDeviceInterface;

namespace Quavovel.Automata.QuavovelAutomaton
{
    /// <summary>
    /// State machine for the kiosk: each public input is logged and handed to the current state
    /// object, which decides the reaction and may fire an event that moves currentState along one
    /// of the edges registered in the constructor. An event with no edge from the current state is
    /// left to StateMachineBase.
    /// </summary>
    class QuavovelStateMachine : StateMachineBase, IQuavovelStateMachine
    {
        #region Закрытые поля

        /// <summary>
        /// Created here but never taken or released in the shown code, so the inputs below are not
        /// serialized by it; calls arriving from device threads reach currentState as they come.
        /// </summary>
        Mutex mutex = new Mutex();
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Открытые методы

        public QuavovelStateMachine(Adapter adapter)
        {
            // Конструирование глобальной структуры хранения данных.
            IBillAcceptorStateMachine billAcceptorStateMachine = new BillAcceptorStateMachine(this, adapter);
            ErrorRegister errorRegister = new ErrorRegister();
            // The bill acceptor machine, adapter and error register live in one shared data object
            // that every state receives, so a fault recorded in one state can still be seen after
            // a transition.
            data = new StateMachineData(billAcceptorStateMachine, adapter, errorRegister);
            // The adapter is wired to both machines after they exist, because the bill acceptor
            // machine is built with this adapter and device callbacks go back through these two
            // properties.
            adapter.QuavovelStateMachine = this;
            adapter.BillAcceptorStateMachine = billAcceptorStateMachine;
            
            // All six states share the same data instance; each state is created once and reused
            // on every later entry, so anything a state keeps in its own fields carries over
            // between visits.
            InitialState initialState = new InitialState(this, data);
            AwaitingState awaitingState = new AwaitingState(this, data);
            SessionState sessionState = new SessionState(this, data);
            CardSessionState cardSessionState = new CardSessionState(this, data);
            InvalidSessionState invalidSessionState = new InvalidSessionState(this, data);
            PauseState pauseState = new PauseState(this, data);
            
            //Инициализация состояния протокола
            AddEdge(initialState, InitialState.billAcceptorInitializedEvent, awaitingState);
            // Any failure during startup leads to pause rather than to waiting, so a session can
            // never begin until the fault is resolved or an operator resumes.
            AddEdge(initialState, InitialState.billAcceptorErrorEvent, pauseState);
            AddEdge(initialState, InitialState.connectorErrorEvent, pauseState);
            AddEdge(initialState, InitialState.resetDeviceRequestEvent, pauseState);
            
            //Состояние ожидания старта сессии.
            AddEdge(awaitingState, AwaitingState.sessionStartedEvent, sessionState);
            AddEdge(awaitingState, AwaitingState.billAcceptorErrorEvent, pauseState);
            AddEdge(awaitingState, AwaitingState.pauseRequestEvent, pauseState);
            AddEdge(awaitingState, AwaitingState.resetDeviceRequestEvent, pauseState);
            // A card request while waiting goes straight to the card session without first passing
            // through the cash session.
            AddEdge(awaitingState, AwaitingState.getCardEvent, cardSessionState);
            
            //Состояние активной сессии
            AddEdge(sessionState, SessionState.endSessionEvent, awaitingState);
            // Collection, device errors, pause and reset requests in a live session all go to the
            // faulty session instead of pause, so the session in progress is kept open and can
            // continue from there.
            AddEdge(sessionState, SessionState.collectEvent, invalidSessionState);
            AddEdge(sessionState, SessionState.billAcceptorErrorEvent, invalidSessionState);
            AddEdge(sessionState, SessionState.connectorErrorEvent, invalidSessionState);
            AddEdge(sessionState, SessionState.pauseRequestEvent, invalidSessionState);
            AddEdge(sessionState, SessionState.resetDeviceRequestEvent, invalidSessionState);
            // A reconnected interface ends the session and returns to waiting, presumably because
            // the interface that owned the session is gone.
            AddEdge(sessionState, SessionState.interfaceConnectedEvent, awaitingState);
            AddEdge(sessionState, SessionState.cardAcceptingEvent, cardSessionState);
            AddEdge(sessionState, SessionState.cardChargingEvent, cardSessionState);
            AddEdge(sessionState, SessionState.getCardEvent, cardSessionState);
            AddEdge(sessionState, SessionState.printerErrorEvent, invalidSessionState);
			
            //Состояние активной карточной сессии
            AddEdge(cardSessionState, SessionState.endSessionEvent, awaitingState);
            AddEdge(cardSessionState, SessionState.collectEvent, invalidSessionState);
            AddEdge(cardSessionState, SessionState.billAcceptorErrorEvent, invalidSessionState);
            AddEdge(cardSessionState, SessionState.connectorErrorEvent, invalidSessionState);
            AddEdge(cardSessionState, SessionState.pauseRequestEvent, invalidSessionState);
            AddEdge(cardSessionState, SessionState.resetDeviceRequestEvent, invalidSessionState);
            AddEdge(cardSessionState, SessionState.interfaceConnectedEvent, awaitingState);
            AddEdge(cardSessionState, CardSessionState.cardAcceptedEvent, sessionState);
            AddEdge(cardSessionState, CardSessionState.cardChargedEvent, sessionState);
            AddEdge(cardSessionState, SessionState.printerErrorEvent, invalidSessionState);
            AddEdge(cardSessionState, CardSessionState.cardAcceptorReadyEvent, sessionState);
			
            //Состояние невалидной сессии
            AddEdge(invalidSessionState, SessionState.endSessionEvent, pauseState);
            // Any of these three events brings a faulty session back to the live cash session,
            // even if the fault came from the card session.
            AddEdge(invalidSessionState, InvalidSessionState.paymentBufferAvailableEvent, sessionState);
            AddEdge(invalidSessionState, InvalidSessionState.billAcceptorResolvedEvent, sessionState);
            AddEdge(invalidSessionState, InvalidSessionState.resumeRequestEvent, sessionState);
            AddEdge(invalidSessionState, SessionState.interfaceConnectedEvent, pauseState);
            // A card charge in a faulty session maps back to the same state; the edge exists so
            // the event is treated as handled instead of being left unmatched.
            AddEdge(invalidSessionState, SessionState.cardChargingEvent, invalidSessionState);
            
            //Состояние паузы
            AddEdge(pauseState, PauseState.billAcceptorResolvedEvent, awaitingState);
            AddEdge(pauseState, PauseState.paymentBufferAvailableEvent, awaitingState);
            AddEdge(pauseState, PauseState.resumeRequestEvent, awaitingState);
            
            //Устанавливаем начальное состояние.
            currentState = initialState;
        }

        #endregion

        #region Интерфейс входных воздействий

        /// <summary>
        /// Вызывается сразу после старта программы для подготовки макета к загрузке устройств.
        /// Может выдавать исключения в случае, если метод был вызван более одного раза или
        /// если не были указаны данные о необходимых устройствах.
        /// </summary>
        public void Initialize()
        {
            // The IsDebugEnabled check keeps the string building out of the way when debug logging
            // is off; the same pattern repeats in every input below.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Initialize.");
            }
            currentState.Initialize();
        }

        /// <summary>
        /// Сигнал о необходимости произвести изъятие наличных из купюроприемника.
        /// </summary>
        public void Collect()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Collect.");
            }
            currentState.Collect();
        }

        /// <summary>
        /// Passes straight through to the current state with no other work.
        /// </summary>
        public void Inform()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Inform.");
            }
            currentState.Inform();
        }

        /// <summary>
        /// Вызывается сразу после того, как был загружен соединительный интерфейс и
        /// программа подключилась к нему.
        /// Сигнализирует о готовности макета к полноценной работе.
        /// </summary>
        public void InterfaceConnected()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие InterfaceConnected.");
            }
            currentState.InterfaceConnected();
        }

        /// <summary>
        /// Начать сессию.
        /// </summary>
        public void BeginSession()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BeginSession.");
            }
            currentState.BeginSession();
        }

        /// <summary>
        /// Конец сессии.
        /// </summary>
        public void EndSession()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие EndSession.");
            }
            currentState.EndSession();
        }

        /// <summary>
        /// Включает купюроприемник
        /// </summary>
        public void EnableBillAcceptor(string forbiddenNominals)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие EnableBillAcceptor.");
            }
            currentState.EnableBillAcceptor(forbiddenNominals);
        }

        /// <summary>
        /// Выключает купюроприемник
        /// </summary>
        public void DisableBillAcceptor()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие DisableBillAcceptor.");
            }
            currentState.DisableBillAcceptor();
        }

        /// <summary>
        /// Событие, соответствующее запросу на печать чека.
        /// </summary>
        /// <param name="type">Тип чека.</param>
        /// <param name="parameters">Параметры чека.</param>
        public void PrintCheck(string type, string parameters)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PrintCheck.");
            }
            currentState.PrintCheck(type, parameters);
        }

        /// <summary>
        /// Событие, соответствующее получению сообщения от шлюза.
        /// </summary>
        /// <param name="type">Тип сообщения.</param>
        /// <param name="parameters">Параметры сообщения.</param>
        public void CreateRequest(string type, string parameters)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CreateRequest.");
            }
            currentState.CreateRequest(type, parameters);
        }

        /// <summary>
        /// Событие, соответствующее получению событию от купюроприемника, о том, что он был
        /// успешно инициализирован.
        /// </summary>
        public void BillAcceptorInitialized()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BillAcceptorInitialized.");
            }
            currentState.BillAcceptorInitialized();
        }

        /// <summary>
        /// Событие возникновения ошибки устройства.
        /// </summary>
        public void BillAcceptorError()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BillAcceptorError.");
            }
            currentState.BillAcceptorError();
        }

        /// <summary>
        /// Событие устранения ошибки ввода наличных в купюроприемник.
        /// </summary>
        public void BillAcceptorResolved()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BillAcceptorResolved.");
            }
            currentState.BillAcceptorResolved();
        }

        /// <summary>
        /// Событие признания номинала.
        /// </summary>
        /// <param name="nominal">Номинал, который был признан.</param>
        public bool BillRecognized(int nominal)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BillRecognized.");
            }
            // Only this input returns a value: the current state's answer about whether the
            // recognized nominal is acceptable is passed back unchanged to the caller.
            return currentState.BillRecognized(nominal);
        }

        /// <summary>
        /// Событие начала приема средств.
        /// </summary>
        public void BillAcceptanceStarted()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BillAcceptanceStarted.");
            }
            currentState.BillAcceptanceStarted();
        }

        /// <summary>
        /// Событие приема средств.
        /// </summary>
        /// <param name="nominal">Номинал, который был принят.</param>
        public void BillAccepted(int nominal)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BillAccepted.");
            }
            currentState.BillAccepted(nominal);
        }

        /// <summary>
        /// Событие возникновения ошибки при выдаче чека.
        /// </summary>
        public void PrinterError(string description)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PrinterError.");
            }
            currentState.PrinterError(description);
        }

        /// <summary>
        /// Событие наступает, когда в принтере закончилась бумага.
        /// </summary>
        public void NoPaper()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие NoPaper.");
            }
            currentState.NoPaper();
        }

        /// <summary>
        /// Событие наступает, когда в принтере заканчивается бумага.
        /// </summary>
        public void LowPaper()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие LowPaper.");
            }
            currentState.LowPaper();
        }

        /// <summary>
        /// Сигнал о том, что чек был успешно отпечатан.
        /// </summary>
        public void CheckPrinted()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CheckPrinted.");
            }
            currentState.CheckPrinted();
        }

        /// <summary>
        /// Событие, соответствующее освобождению буфера платежей.
        /// </summary>
        public void PaymentBufferAvailable()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PaymentBufferAvailable.");
            }
            currentState.PaymentBufferAvailable();
        }

        /// <summary>
        /// Событие сдачи принятых купюр.
        /// </summary>
        public void BillReturned()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие BillReturned.");
            }
            currentState.BillReturned();
        }

        /// <summary>
        /// Событие, соответствующее запросу на приостановку работы системы.
        /// </summary>
        public void PauseRequest()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PauseRequest.");
            }
            currentState.PauseRequest();
        }

        /// <summary>
        /// Событие, соответствующее запросу на перезагрузку
        /// </summary>
        public void RebootRequest()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие RebootRequest.");
            }
            currentState.RebootRequest();
        }

        /// <summary>
        /// Событие, соответствующее запросу на возобновление работы системы.
        /// </summary>
        public void ResumeRequest()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ResumeRequest.");
            }
            currentState.ResumeRequest();
        }

        /// <summary>
        /// Вызывается после того, как была авторизована операция по списанию средств.
        /// </summary>
        public void CardAccepted(string cardId, string operationId)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CardAccepted.");
            }
            currentState.CardAccepted(cardId, operationId);
        }

        /// <summary>
        /// Вызывается после того, как была авторизована операция по зачислению средств.
        /// </summary>
        public void CardCharged(string cardId, string operationId)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CardCharged.");
            }
            currentState.CardCharged(cardId, operationId);
        }

        /// <summary>
        /// Вызывается после того, как был получен баланс карточного счета.
        /// </summary>
        public void CardValueResponse(string cardId, int result)
        {
            if (log.IsDebugEnabled)
            {
                // The log text says OnValueResponse, so log searches should use that name for this
                // input.
                log.Debug("Вызвано входное воздействие OnValueResponse.");
            }
            currentState.CardValueResponse(cardId, result);
        }
		
        /// <summary>
        /// Вызывается, когда карточка становится доступной для работы.
        /// </summary>
        public void CardEnabled(string cardId)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CardEnabled");
            }
            currentState.CardEnabled(cardId);
        }
		
        /// <summary>
        /// Вызывается, когда картридер готов к работе.
        /// </summary>
        public void CardAcceptorReady()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CardAcceptorReady");
            }
            currentState.CardAcceptorReady();
        }
		
        /// <summary>
        /// Событие возникновения ошибки картридера.
        /// </summary>
        public void CardAcceptorError(string message)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CardAcceptorError");
            }
            currentState.CardAcceptorError(message);
        }
		
        /// <summary>
        /// Запрос на авторизацию карточки.
        /// </summary>
        public void CardAuthorizationRequest()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CardAuthorizationRequest.");
            }
            currentState.CardAuthorizationRequest();
        }
		
        /// <summary>
        /// Зачисление средств.
        /// </summary>
        public void ChargeCard(int amount)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ChargeCard.");
            }
            currentState.ChargeCard(amount);
        }
		
        /// <summary>
        /// Списание средств.
        /// </summary>
        public void AcceptCard(int amount)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие AcceptCard.");
            }
            currentState.AcceptCard(amount);
        }
		
        /// <summary>
        /// Получить баланс.
        /// </summary>
        public void GetBalance()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие GetBalance.");
            }
            currentState.GetBalance();
        }
		
        /// <summary>
        /// Запрос на выдачу карточки.
        /// </summary>
        public void GetCard()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие GetCard");
            }
            currentState.GetCard();
        }
		
        /// <summary>
        /// Выброс карточки.
        /// </summary>
        public void EjectCard()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие EjectCard");
            }
            currentState.EjectCard();
        }
		
        public void CallSimpleDevice(string name, string parameters)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие CallSimpleDevice.");
            }
            if (log.IsDebugEnabled)
            {
                // The current state name is logged as well, because the effect of this generic
                // device call depends wholly on which state handles it.
                log.Debug("Текущее состояние: " + currentState.GetType().Name);
            }
            currentState.CallSimpleDevice(name, parameters);
        }

        /// <summary>
        /// Запрос на печать отчета.
        /// </summary>
        public void PrintReport()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PrintReport.");
            }
            currentState.PrintReport();
        }
		
        /// <summary>
        /// Срабатывание датчика открытия двери.
        /// </summary>
        public void SensorDoorOpen()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие SensorDoorOpen.");
            }
            currentState.SensorDoorOpen();
        }
		
        /// <summary>
        /// Срабатывание датчика наклона.
        /// </summary>
        public void SensorTilt()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие SensorTilt.");
            }
            currentState.SensorTilt();
        }
		
        /// <summary>
        /// Сброс принтера.
        /// </summary>
        public void ResetPrinter()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ResetPrinter");
            }
            currentState.ResetPrinter();
        }
		
        /// <summary>
        /// Сброс соединителя.
        /// </summary>
        public void ResetConnector()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ResetConnector.");
            }
            currentState.ResetConnector();
        }
		
        /// <summary>
        /// Сброс купюроприемника.
        /// </summary>
        public void ResetBillAcceptor()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ResetBillAcceptor.");
            }
            currentState.ResetBillAcceptor();
        }		
		
		/// <summary>
        /// Сброс картридера.
        /// </summary>
        public void ResetCardAcceptor()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ResetCardAcceptor.");
            }
            currentState.ResetCardAcceptor();
        }

        public void ResetSimpleDevice(string deviceName)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ResetSimpleDevice(" + deviceName + ").");
            }
            currentState.ResetSimpleDevice(deviceName);
        }

		/// <summary>
		/// Событие инициализации сброса
		/// </summary>
		/// <param name="deviceType">Тип устройства, подлежащий сбросу</param>
		public void EnableReset(DeviceType deviceType)
		{
			if (log.IsDebugEnabled)
			{
				// Enum.GetName returns null for a value outside DeviceType, and the concatenation
				// then just leaves that part of the text empty.
				log.Debug("Вызвано входное воздействие EnableReset c параметрами " + Enum.GetName(typeof(DeviceType), deviceType) + ".");
			}
			currentState.EnableReset(deviceType);
		}

		/// <summary>
		/// Событие запрета инициализации сброса
		/// </summary>
		/// <param name="deviceType">Тип устройства, запрашивающего запрет</param>
		public void DennyReset(DeviceType deviceType)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Вызвано входное воздействие DennyReset с параметрами " + Enum.GetName(typeof(DeviceType), deviceType) + ".");
			}
			currentState.DennyReset(deviceType);
		}
		
		/// <summary>
		/// Событие запроса на открытие входной двери
		/// </summary>
		public void UnlockDoor()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Вызвано входное воздействие UnlockDoor");
			}
			currentState.UnlockDoor();
		}

		/// <summary>
		/// Событие запроса на сброс устройств
		/// </summary>
		/// <param name="devices"> Список устройств, подлежащих сбросу</param>
		public void ResetRequest(IDevice[] devices)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Вызвано входное воздействие ResetRequest");
			}
			currentState.ResetRequest(devices);
		}

		/// <summary>
		/// Событие окончания сброса устройств
		/// </summary>
		/// <param name="devices"> Список устройств, сброс которых завершен</param>
		public void ResetDone(IDevice[] devices)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Вызвано входное воздействие ResetDone");
			}
			currentState.ResetDone(devices);
		}

        #endregion
    }
}
