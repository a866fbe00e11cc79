/*
 * Drives a smart-card payment reader through one debit or credit cycle as a finite state machine,
 * and reports each outcome to the host through events. AcceptCard or ChargeCard stores the amount
 * and mode, then posts StartEvent. Each state's action calls the device and writes resultCode, and
 * the predicates on that state's edges read it to pick the next state. Three one-shot timers feed
 * the cycle: card polling, a card-wait guard and a PIN-wait guard; their handlers run on timer
 * threads and only post events or cancel PIN entry. After StartEvent, each path in the graph leads
 * to EjectCard, then DisableDevice closes the device and the machine returns to its initial state.
 */
using System.Xml;
using System;
using System.Timers;

using CalvaRix;
using SydeVia.SolneFen.Automaton;
using FiniteStateMachine;
using QuavovelDeviceInterface;
using Predicate;
using System.Reflection;
using log4net;

namespace SydeVia.SolneFen
{
	public class RalmebexCardReaderDevice : 	ICardAcceptor
	{
		private static readonly ILog log = LogManager.GetLogger(
			MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Built in the constructor and started by Initialize, so Initialize must run before the
		/// first AcceptCard or ChargeCard; every cycle step and timer event goes through PostEvent
		/// on it.
		/// </summary>
		CardReaderStateMachine stateMachine;
		
		/// <summary>
		/// Last device return code: each state action overwrites it and the predicates on that
		/// state's edges read it right after, so 0 means the most recent device call succeeded.
		/// </summary>
		int resultCode = 0;

		/// <summary>
		/// Opened by EnableDevice at the start of each cycle and closed by DisableDevice when the
		/// cycle returns to the initial state.
		/// </summary>
		SCMetPayLib device;

		/// <summary>
		/// One-shot guard: armed on the edge into WaitCard, stopped by CheckCard once a card is
		/// found, and if it fires first it posts CardWaitTimeoutEvent.
		/// </summary>
		Timer waitCardTimerGuard;
		/// <summary>
		/// One-shot guard armed on the edge into CheckPin and stopped on the edge out of it; if it
		/// fires in between, PIN entry is cancelled on the device.
		/// </summary>
		Timer waitPinTimerCuard;
		/// <summary>
		/// One-shot poll timer, rearmed by each CheckCard call that finds no card.
		/// </summary>
		Timer checkCardTimer;

		// сумма списания
		// сумма задается в methodcall : AcceptCard
		int debitValue;

		/// <summary>
		/// Always-true predicate shared by the edges that leave a state whatever its result.
		/// </summary>
		static private BoolFunc1 Unconditional = new BoolFunc1(UnconditionalFunc);

		// конфигуратор плагина
		Configurator configurator = new Configurator();

		/// <summary>
		/// PIN result kept apart from resultCode because ReleaseHW overwrites resultCode before the
		/// edges that judge the PIN run; 0 means authorized. The PIN timeout handler also writes
		/// the CancelPIN result here from a timer thread.
		/// </summary>
		int authorizationStatus = 0;

		// The cycle was started by ChargeCard: it ends with CardCharged instead of CardAccepted.
		bool charging = false;
		
		#region ICardAcceptor Members

		/// <summary>
		/// Does nothing; the device is opened per cycle by EnableDevice instead.
		/// </summary>
		public void PowerUp()
		{}

		private QuavovelDeviceNotificationHandler OnResetRequestHandler;

		public event QuavovelDeviceNotificationHandler OnResetRequest 
			{ add {OnResetRequestHandler += value;} remove{ OnResetRequestHandler -= value;}}
				
		private QuavovelDeviceNotificationHandler OnSystemRebootRequestHandler;

		public event QuavovelDeviceNotificationHandler OnSystemRebootRequest 
			{ add {OnSystemRebootRequestHandler += value;} remove{ OnSystemRebootRequestHandler -= value;}}

		private DeviceType deviceType = DeviceType.Undefined;
		public DeviceType Type 
			{ get {return deviceType;} set {deviceType = value;}}
		
		/// <summary>
		/// Баланс карты, находящейся в устройстве, сообщается событием ValueResponse.
		/// </summary>
		public void GetBalance()
		{
			uint balance;
			int code = device.GetBalance(out balance);

			// A nonzero code is reported as CardAcceptorError and no balance is sent;
			// ValueResponse fires only on success and only when a handler is attached.
			if ( code != 0 )
			{
				log.Error("Ошибка чтения баланса карты: код ошибки " + code.ToString());
				DoFiredCardAcceptorError( "Ошибка при работе с картой" );
				return;
			}
			if ( ValueResponse != null )
				ValueResponse(String.Empty, (int)balance);
		}

		/// <summary>
		/// Пополнение карты: the same cycle as AcceptCard, crediting the purse instead of debiting
		/// it, and ending with CardCharged.
		/// </summary>
		public void ChargeCard(int amount)
		{
			StartDebit(amount, true);
		}

		public void AcceptCard(int amount)
		{
			StartDebit(amount, false);
		}

		/// <summary>
		/// Shared entry for debit and credit. A negative amount raises an error and posts nothing,
		/// while zero is accepted. The amount and mode are stored before StartEvent because
		/// PrepareDebit, CompeteDebit and DoFiredAcceptDone read them later in the cycle, so they
		/// must stay unchanged until the cycle ends.
		/// </summary>
		private void StartDebit(int amount, bool charge)
		{
			if ( amount < 0 )
			{
				log.Error("Сумма должна быть неотрицательным значением");
				DoFiredCardAcceptorError( "Ошибка списания средств" );
				return;
			}
			
			debitValue = amount;
			charging = charge;
			stateMachine.PostEvent( CardReaderStateMachine.StartEvent );
		}

		/// <summary>
		/// В будущем переносится в устройство считывания карт lcd.
		/// Слишком специфичный метод для псб 
		/// </summary>
		public void GetCard()
		{
			throw new NotImplementedException("Этот метод еще не реализован Ивановым И.");
		}

        /// <summary>
        /// Инициализация экземпляра устройства
        /// 
        /// </summary>
		public void Initialize( XmlNode node )
		{
			// загрузка параметров конфигурации устройства
			configurator.Load( node );

			// Settings must be loaded first because each timer copies its interval from the
			// configurator when it is created.
			InitializeCardWaitTimerGuard();
			InitializeCheckCardTimer();
			InitializePinTimerGuard();
			
			// запуск обработки сообщений
			stateMachine.Start();
		}
		
		public event VoidHandler AutorizationRequest;
		public event StringHandler CardEnabled;
		public event ValuesHandler CardAccepted;
		public event ValuesHandler CardCharged;
		public event VoidHandler DeviceReady;
		public event ErrorHandler CardAcceptorError;
		public event CardResultHandler ValueResponse;

		public void Dispose()
		{
			device.Close();
		}

		#endregion
		
		#region constructors
		/// <summary>
		/// Probes the hardware once: EnableDevice opens it, a nonzero code throws
		/// CardAcceptorInitializationException carrying that code, and otherwise the device is
		/// closed again so that each cycle reopens it. The error event raised inside EnableDevice
		/// reaches no one here, because no handler can be attached during construction.
		/// </summary>
		public RalmebexCardReaderDevice( )
		{
			deviceType = DeviceType.Undefined;

			resultCode = 0;
			device = new SCMetPayLib();
			EnableDevice();

			if ( !IsResultOK() )
			{
				throw new CardAcceptorInitializationException("Ошибка инициализации устройства считыватель карт. Код ошибки " + resultCode.ToString());
			}
			device.Close();

			// Built last, so a machine exists only for a device that opened successfully.
			CreateStateMashine();
		}
		#endregion

		/// <summary>
		/// Преобразование
		/// amount - сумма в минимальных единицах валюты
		/// exponent - экспонента
		/// Результат = amount*(10^(-expinenta))
		/// </summary>
		/// <param name="amount"></param>
		/// <param name="exponent"></param>
		/// <returns></returns>
		private uint ConvertAmount(uint amount, int exponent)
		{
			// Scales by ten to the power of minus exponent: amount 150 with exponent -2 gives 150
			// * 100 = 15000, and exponent 0 leaves the amount unchanged.
			uint amountToWrite  = amount*(uint)Math.Pow(10, -1*exponent);
			return amountToWrite;
		}

        #region state machine
        /// <summary>
        /// Создание конечного автомата
        /// </summary>
		void CreateStateMashine()
		{
			InitialState		    s0		=	new InitialState("InitialState");
			ReportingState	StartState	=	new ReportingState("EnableDeviceState", new FiniteStateMachine.ActionDelegate(EnableDevice), null);
			ReportingState	WaitCard	=	new ReportingState("WaitCardState", new FiniteStateMachine.ActionDelegate(CheckCard), null);
			ReportingState	SelPurse	=	new ReportingState("SelectPurseState", new FiniteStateMachine.ActionDelegate(SelectPurse), null);
			ReportingState	TakeHWSt	=	new ReportingState("TakeHWState", new FiniteStateMachine.ActionDelegate(TakeHW), null);
			ReportingState	CheckPin	=	new ReportingState("CheckPinState", new FiniteStateMachine.ActionDelegate(CheckPIN), null);
			ReportingState	ReleaseHWSt	=	new ReportingState("ReleaseHWState", new FiniteStateMachine.ActionDelegate(ReleaseHW), null);
			ReportingState	PrepareDeb	=	new ReportingState("PrepareDebitState", new FiniteStateMachine.ActionDelegate(PrepareDebit), null);
			ReportingState	CompleteDeb	=	new ReportingState("CompleteDebitState", new FiniteStateMachine.ActionDelegate(CompeteDebit), null);
			ReportingState	NotifyDoneSt	=	new ReportingState("NotifyDoneState", new FiniteStateMachine.ActionDelegate(NotifyDone), null);
			ReportingState	NotifyErrorSt	=	new ReportingState("NotifyErrorState", new FiniteStateMachine.ActionDelegate(NotifyError), null);
			ReportingState	NotifyErr	=	new ReportingState("NotifyErrCompleteState", new FiniteStateMachine.ActionDelegate(NotifyErrComplete), null);
			// Has no action of its own; it funnels every failure path to Eject, so the card is
			// returned and the device closed whatever went wrong.
			ReportingState	ProcessError =	new ReportingState("ProcessErrorState", null, null);
			ReportingState	HWError		=	new ReportingState("HWErrorState");
			ReportingState	Eject		=	new ReportingState("EjectCardState", new FiniteStateMachine.ActionDelegate(EjectCard), null);
			FinalState		Final		=	new FinalState("FinalState");
			
			stateMachine = new CardReaderStateMachine();
			stateMachine.Add( s0 );
			stateMachine.Add( StartState );
			stateMachine.Add( WaitCard );
			stateMachine.Add( SelPurse );
			stateMachine.Add( TakeHWSt );
			stateMachine.Add( CheckPin );
			stateMachine.Add( ReleaseHWSt );
			stateMachine.Add( PrepareDeb );
			stateMachine.Add( CompleteDeb );
			stateMachine.Add( NotifyDoneSt );
			stateMachine.Add( NotifyErrorSt );
			stateMachine.Add( NotifyErr );
			stateMachine.Add( ProcessError );
			stateMachine.Add( HWError );
			stateMachine.Add( Eject );
			stateMachine.Add( Final );

			s0.AddEdge( StartState, CardReaderStateMachine.StartEvent, null );
			s0.AddEdge( Final, CardReaderStateMachine.CancelEvent, null );

			// The enable result decides: success arms the card-wait guard while entering WaitCard,
			// and failure reports the code through EnableDeviceError and goes to ProcessError.
			StartState.AddEdge( WaitCard, new Predicate.MemFunc1( new BoolFunc1(IsResultOK) ), new FiniteStateMachine.ActionDelegate( this.StartCardWaitTimerGuard ) );
			StartState.AddEdge( ProcessError, new Not( new Predicate.MemFunc1( new BoolFunc1(IsResultOK) ) ) , new FiniteStateMachine.ActionDelegate(this.EnableDeviceError));

			// CardInsertedEvent is posted by CheckCard itself, after it has stopped both card
			// timers.
			WaitCard.AddEdge( SelPurse, CardReaderStateMachine.CardInsertedEvent, null );
			// On timeout, polling is stopped and the error is raised before the cycle ejects and
			// closes the device.
			WaitCard.AddEdge( ProcessError, CardReaderStateMachine.CardWaitTimeoutEvent, new FiniteStateMachine.ActionDelegate(this.TimeoutEventHandler) );
			// временный цикл
			WaitCard.AddEdge( WaitCard, CardReaderStateMachine.CheckCardTimerTickEvent, null );

			ProcessError.AddEdge( Eject, new Predicate.MemFunc1( Unconditional), null );

			// SelectPurseOK also requires the purse currency to match the configured one, so a
			// selection that returns 0 but has another currency still takes the error edge.
			SelPurse.AddEdge( TakeHWSt, new Predicate.MemFunc1( new BoolFunc1(SelectPurseOK) ), null );
			SelPurse.AddEdge( ProcessError, new Not( new Predicate.MemFunc1( new BoolFunc1(SelectPurseOK) ) ) , new FiniteStateMachine.ActionDelegate(this.SelectPurseError));

			// The PIN guard is armed only after the hardware is taken; if the take fails, the
			// cycle goes to HWError without arming it.
			TakeHWSt.AddEdge( CheckPin, new Predicate.MemFunc1( new BoolFunc1(TakeHwOK) ), new FiniteStateMachine.ActionDelegate(this.StartPinWaitTimerGuard) );
			TakeHWSt.AddEdge( HWError, new Not( new Predicate.MemFunc1( new BoolFunc1(TakeHwOK) ) ), null );
			
			// Leaves CheckPin whatever the PIN result, so the hardware is always released. The PIN
			// outcome is judged on the ReleaseHW edges through authorizationStatus. The PIN guard
			// stops here, so it cannot cancel a later step.
			CheckPin.AddEdge( ReleaseHWSt, new Predicate.MemFunc1(Unconditional), new FiniteStateMachine.ActionDelegate(this.StopPinWaitTimerGuard) );
			
			// AuthorizationOK needs both the PIN status and the release result to be 0. A failed
			// release goes to HWError, and a failed PIN with a good release goes to ProcessError
			// through AuthorizationFailed. When both fail, the HWError and ProcessError guards
			// both hold.
			ReleaseHWSt.AddEdge( PrepareDeb, new Predicate.MemFunc1(new BoolFunc1(AuthorizationOK)), null );
			ReleaseHWSt.AddEdge( HWError, new Not( new Predicate.MemFunc1( new BoolFunc1(ReleaseHwOK) ) ), null );
			ReleaseHWSt.AddEdge( ProcessError, new Not( new Predicate.MemFunc1( new BoolFunc1(CheckPinOK) ) ) , new FiniteStateMachine.ActionDelegate(this.AuthorizationFailed));

			PrepareDeb.AddEdge( CompleteDeb, new Predicate.MemFunc1(new BoolFunc1(PrepareDebitOK)), null );
			PrepareDeb.AddEdge( ProcessError, new Not( new Predicate.MemFunc1( new BoolFunc1(PrepareDebitOK) ) ) , new FiniteStateMachine.ActionDelegate(this.PrepareDebitError));

			// The three guards split resultCode with no overlap: 0 is success, a code with the
			// doubt bit set is doubtful, and any other nonzero code is a failure.
			CompleteDeb.AddEdge( NotifyDoneSt, new Predicate.MemFunc1(new BoolFunc1(CompleteDebitOK)), null );
			CompleteDeb.AddEdge( NotifyErr, new Predicate.MemFunc1(new BoolFunc1(CompleteDebitDoubtResult)), null );
			CompleteDeb.AddEdge( NotifyErrorSt, new Predicate.MemFunc1(new BoolFunc1(CompleteDebitFailed)), null );

			// The success path ejects directly; every error path passes through ProcessError
			// first.
			NotifyDoneSt.AddEdge( Eject, new Predicate.MemFunc1(Unconditional), null );

			// A doubtful result has already reported completion to the host in NotifyErrComplete,
			// yet it still leaves by the error path to Eject.
			NotifyErr.AddEdge( ProcessError, new Predicate.MemFunc1(Unconditional), null );

			NotifyErrorSt.AddEdge( ProcessError, new Predicate.MemFunc1(Unconditional), null );

			// CardError reports a hardware failure on the way out of HWError, using the code left
			// by TakeHW or ReleaseHW.
			HWError.AddEdge( ProcessError, new Predicate.MemFunc1(Unconditional), new FiniteStateMachine.ActionDelegate(CardError) );

			// Closing the device on the way back means the next StartEvent reopens it through
			// EnableDevice in StartState.
			Eject.AddEdge( s0, new Predicate.MemFunc1(Unconditional), new FiniteStateMachine.ActionDelegate(DisableDevice) );
		}
        #endregion

		#region timers
		private void InitializeCardWaitTimerGuard()
		{
			this.waitCardTimerGuard = new System.Timers.Timer();
			this.waitCardTimerGuard.Elapsed += new ElapsedEventHandler(this.OnCardWaitTimerTick);
			this.waitCardTimerGuard.AutoReset = false;
			// The setting is multiplied by 1000, so it is treated as seconds: a value of 10 gives
			// 10000 ms.
			this.waitCardTimerGuard.Interval = this.configurator.CardWaitTimeout * 1000; // преобразуем секунды в миллисекунды
		}
		
		private void InitializePinTimerGuard()
		{
			this.waitPinTimerCuard = new System.Timers.Timer();
			this.waitPinTimerCuard.Elapsed += new ElapsedEventHandler(this.OnPinWaitTimerTick);
			this.waitPinTimerCuard.AutoReset = false;
			this.waitPinTimerCuard.Interval = this.configurator.PinWaitTimeout * 1000; // преобразуем секунды в миллисекунды
		}

		private void InitializeCheckCardTimer()
		{
			this.checkCardTimer = new System.Timers.Timer();
			this.checkCardTimer.Elapsed += new ElapsedEventHandler(this.OnCheckCardTimerTick);
			this.checkCardTimer.AutoReset = false;
			// Used directly as milliseconds, unlike the two guard intervals.
			this.checkCardTimer.Interval = this.configurator.CheckCardInterval;
		}

		/// <summary>
		/// Когда получаем таймаут ожидания карты отправляем сообщение в стейтмашину
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCardWaitTimerTick(object sender, ElapsedEventArgs e)
		{
			// Runs on a timer thread and only posts an event, leaving the machine to act on it.
			this.stateMachine.PostEvent(CardReaderStateMachine.CardWaitTimeoutEvent);
		}

		/// <summary>
		/// Когда получаем таймаут ожидания ПИН отправляем отказ в авторизации
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPinWaitTimerTick(object sender, ElapsedEventArgs e)
		{
			//авторизация отменена из-за превышения времени ожидания
			resultCode = authorizationStatus = device.CancelPIN();
		}

		/// <summary>
		/// При тике таймера проверки наличия карты отправляем сообщение в стейтмашину
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCheckCardTimerTick(object sender, ElapsedEventArgs e)
		{
			this.stateMachine.PostEvent(CardReaderStateMachine.CheckCardTimerTickEvent);
		}
		#endregion timers
		
		#region Predicates
		static private bool UnconditionalFunc()
		{
			return true;
		}

		private bool CheckCardOK()
		{
			return this.IsResultOK();
		}

		private bool SelectPurseOK()
		{
			return (this.IsResultOK() && this.device.CurrencyCode == configurator.CurrencyCode);
		}

		private bool TakeHwOK()
		{
			return this.IsResultOK();
		}

		private bool CheckPinOK()
		{
			return (0 == authorizationStatus);
		}

		private bool AuthorizationOK()
		{
			return (CheckPinOK() && ReleaseHwOK());
		}

		private bool ReleaseHwOK()
		{
			return this.IsResultOK();
		}

		private bool PrepareDebitOK()
		{
			return this.IsResultOK();
		}

		private bool CompleteDebitOK()
		{
			return this.IsResultOK();
		}

		private bool CompleteDebitDoubtResult()
		{
			// Tests one bit, so any code with 0x00001000 set counts as doubtful: 0x1005 is
			// doubtful, 0x0005 is not.
			return (0x00001000 & resultCode) != 0;
		}

		private bool CompleteDebitFailed()
		{
			// Doubtful codes are excluded so that, for any code, exactly one of the three
			// CompleteDeb guards holds.
			return !IsResultOK() && !CompleteDebitDoubtResult();
		}
		#endregion Predicates

		#region Conditional processing methods
		/// <summary>
		/// Проверка результата
		/// -1 - любая ненулевая операция при работе с устройством
		/// меньше -1 - ошибка при работе с устройством
		/// больше 0 - событие (например, измерение параметра вне диапазона)
		/// </summary>
		/// <returns></returns>
		private bool IsResultOK()
		{
			return 0 == resultCode;
		}
		
		private void TimeoutEventHandler()
		{
			string message = "Истекло время ожидания карты";			
			// Polling must stop here, or a pending tick would post CheckCardTimerTickEvent after
			// the machine has left WaitCard.
			StopCheckCardTimer();
			log.Error(message+": код ошибки"+resultCode.ToString());
			DoFiredCardAcceptorError(message);
		}

		private void AuthorizationFailed()
		{
			string message;

			// Uses authorizationStatus rather than resultCode, since ReleaseHW has already
			// replaced resultCode; the listed statuses get specific messages and any other gets
			// the generic one.
			switch ( authorizationStatus )
			{
				case 21: message = "ПИН введен неверно"; break;
				case 88: message = "Ввод ПИН кода отменен пользователем"; break;
				case 20: message = "Неверная длина ПИН кода"; break;
				default: message = "Ошибка авторизации"; break;
			}
			log.Error(message+": код ошибки "+authorizationStatus.ToString() );
			DoFiredCardAcceptorError( message );
		}

		private void EnableDeviceError()
		{
			string message = "Извините, работа с картой временно невозможна";
			
			log.Error(message+": код ошибки "+resultCode.ToString());
			DoFiredCardAcceptorError( message );
		}

		private void CardError()
		{
			string message = "Ошибка при работе с картой";
			
			log.Error(message+": код ошибки "+resultCode.ToString());
			DoFiredCardAcceptorError( message );
		}

		private void PrepareDebitError()
		{
			string message = "Ошибка при списании средств";
			
			log.Error(message+": код ошибки "+resultCode.ToString());
			DoFiredCardAcceptorError( message );
		}

		private void SelectPurseError()
		{
			string message = "Ошибка при работе с картой";
			// Only this code gets its own message; every other code, including 0 after a currency
			// mismatch, gets the generic one.
			if(resultCode == 37) {
				message = "Карта была заблокирована. Обратитесь в службу поддержки";
			}
			log.Error( message+": код ошибки "+resultCode.ToString() );
			DoFiredCardAcceptorError( message );
		}
		#endregion Conditional processing methods

		#region Temperal processing methods
		/// <summary>
		/// Запуск/остановка таймеров
		/// </summary>

		private void StartCardWaitTimerGuard()
		{
			this.waitCardTimerGuard.Enabled = true;
		}

		private void StopCardWaitTimerGuard()
		{
			this.waitCardTimerGuard.Enabled = false;
		}
		
		private void StartPinWaitTimerGuard()
		{
			this.waitPinTimerCuard.Enabled = true;
		}

		private void StopPinWaitTimerGuard()
		{
			this.waitPinTimerCuard.Enabled = false;
		}

		private void StartCheckCardTimer()
		{
			this.checkCardTimer.Enabled = true;
		}

		private void StopCheckCardTimer()
		{
			this.checkCardTimer.Enabled = false;
		}

		/// <summary>
		/// Polls once. When a card is present, the poll timer and the guard are both stopped before
		/// CardInsertedEvent is posted, so neither can fire into later states. When no card is
		/// present, the one-shot poll timer is rearmed for one more interval.
		/// </summary>
		void CheckCard()
		{
			this.resultCode = device.CheckCard();
			if ( resultCode==0 ) // есть карта в устройстве 0x00000000
			{
				if(log.IsDebugEnabled)
					log.Debug("Карта в устройстве...");

				StopCheckCardTimer();
				StopCardWaitTimerGuard();
				stateMachine.PostEvent(CardReaderStateMachine.CardInsertedEvent);
			}
			else
			{
				if(log.IsDebugEnabled)
					log.Debug("Нет карты: " + resultCode.ToString());

				StartCheckCardTimer();
			}
		}

		void EnableDevice( )
		{
			// The failure is reported right away, and the StartState edges still read resultCode
			// to send the cycle to ProcessError.
			if ( 0!=( this.resultCode = this.device.Initialize() ) )
			{
				DoFiredCardAcceptorError("Работа с картами временно не возможна. Приносим свои извинения за доставленные неудобства.");
			}
			if(log.IsDebugEnabled)
				log.Debug("EnableDevice: " + resultCode.ToString());
		}

		void DisableDevice( )
		{
			this.resultCode = this.device.Close();

			if(log.IsDebugEnabled)
				log.Debug("DisableDevice: " + resultCode.ToString());
		}

		void SelectPurse( )
		{
			this.resultCode = this.device.SelectPurse(this.configurator.PurseNumber);

			log.Info("Выбор кошелька. Результат: " + resultCode.ToString());

			if(log.IsDebugEnabled)
				log.Debug("Код валюты: " + device.CurrencyCode.ToString() + "Экспонента кошелька: " + device.PurseExponent.ToString() );
		}

		/// <summary>
		/// The result is only logged: the edge out of Eject is unconditional, so the cycle moves on
		/// whatever the ejection returns.
		/// </summary>
		public void EjectCard( )
		{
			// выводим карту
			this.resultCode = this.device.EjectCard();

			log.Info("Возврат карты клиенту. Результат: " + resultCode.ToString());
		}

		void TakeHW( )
		{
			// тут вызываем пин коналег авторизации
			DoFiredAutorizationRequest();

			// The host is asked for authorization before the hardware is taken, so the request
			// goes out even if this call then fails.
			this.resultCode = this.device.TakeHW( );

			if(log.IsDebugEnabled)
				log.Debug("Захват оборудования. Результат: " + resultCode.ToString() );
		}

		void ReleaseHW( )
		{
			this.resultCode = this.device.ReleaseHW( );
			
			if(log.IsDebugEnabled)
				log.Debug("освобождение оборудования. Результат: " + resultCode.ToString() );
		}

		void CheckPIN()
		{
			this.resultCode = this.device.CheckPIN();
			log.Info("Запрос авторизации. Результат: " + resultCode.ToString() );
			this.authorizationStatus = resultCode;
		}

		void PrepareDebit( )
		{
			// debitValue is cast to uint after StartDebit has already rejected negatives. The
			// purse exponent scales the amount for the device, and charging picks the credit or
			// the debit call.
			uint amount = ConvertAmount((uint)debitValue, this.device.PurseExponent);
			// подготавливаем данные списания (пополнения)
			resultCode = charging ? this.device.PrepareCredit( amount ) : this.device.PrepareDebit( amount );

			log.Info("Подготовка суммы к списанию. Сумма: " + amount.ToString() + ", экспонента: " + device.PurseExponent.ToString() + ", код валюты: " + device.CurrencyCode  );
		}

		/// <summary>
		/// Commits what PrepareDebit staged, using the same credit or debit choice; its code drives
		/// the three CompleteDeb edges.
		/// </summary>
		void CompeteDebit( )
		{
			// снимаем (зачисляем) сумму
			resultCode = charging ? this.device.CompleteCredit( ) : this.device.CompleteDebit( );

			log.Info("Запрос на списание средств" );
		}

		void NotifyDone()
		{
			log.Info("Списание средств с карты прошло успешно.");
			DoFiredAcceptDone () ;
		}
		
		void NotifyError()
		{
			log.Info("Ошибка списания средств с карты. Код ошибки: " + resultCode.ToString());
			DoFiredCardAcceptorError( "Ошибка списания средств с карты." );
		}

		void NotifyErrComplete()
		{
			log.Info("Сформирована сомнительная транзакция. Код ошибки: " + resultCode.ToString());
			// на случай когда сомнительный результат. Например, ошибка передачи
			// истского транспортного приложения.
			DoFiredAcceptDone () ;
		}

		#endregion Temperal processing methods

		#region Fired events
		private void DoFiredCardAcceptorError( string message )
		{
			if ( CardAcceptorError != null )
				CardAcceptorError(message);
		}

		private void DoFiredAcceptDone()
		{
			// A ChargeCard cycle reports CardCharged instead of CardAccepted, so a cycle raises
			// only one of the two.
			if ( charging )
			{
				DoFiredCardCharged();
				return;
			}
			if ( CardAccepted != null )
				CardAccepted(String.Empty, String.Empty);
		}
		
		private void DoFiredAutorizationRequest()
		{
			if ( AutorizationRequest != null )
				AutorizationRequest();
		}
		
		private void DoFiredCardCharged()
		{
			if ( CardCharged != null )
				CardCharged(String.Empty, String.Empty);
		}

		#endregion Fired events

		public bool Stoped
		{
			get
			{
				return this.stateMachine.Stopped();
			}
		}

		#region ICardAcceptor Members

		/// <summary>
		/// Обработка команды прекращения работы устройства
		/// </summary>
		public void Stop()
		{
			// Among the edges built here, only the initial state accepts CancelEvent, leading to
			// FinalState, which Stoped then reports.
			stateMachine.PostEvent( CardReaderStateMachine.CancelEvent );
		}

		#endregion

	}


}
