/*
 * Joins the device, front-end and server adapters handed to the constructor to two state machines
 * by subscribing to their events and forwarding each event as a call. Bill acceptor events go to
 * the bill acceptor machine. Printer, front-end, payment server, technical server, card acceptor
 * and switcher events go to the main machine, and every device reboot request funnels into one
 * shared handler. The constructor subscribes and registers devices with the switcher, but both
 * machines arrive later through write-only properties, so they must be set before any adapter
 * raises an event.
 */
using System.Reflection;
using log4net;
using QuavovelDeviceInterface;
using AlriNix;
using EldeLia;
using IxteFen;
using FendeTor;
using CylaNia;
using NordeZa;
using CalvaRix;
using GaldaVia;
using TelraLio;
using Quavovel.Automata.QuavovelAutomaton;
using Quavovel.MessageMapping;

namespace Quavovel
{
	/// <summary>
	/// Класс определяет адаптер системы выдачи услуг.
	/// </summary>
	internal class Adapter
	{
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Every adapter here except printerAdapter and messageMappingAdapter is dereferenced while
		/// the constructor subscribes or registers, so passing null for one of them throws
		/// NullReferenceException before construction ends.
		/// </summary>
		private IBillAcceptor billAcceptorAdapter;
		private IPrinter printerAdapter;
		private IPaymentServer paymentServerAdapter;
		private ITechnicalServer technicalServerAdapter;
		private IFrontEnd frontEndAdapter;
		private IConnector connectorAdapter;
		private ISwitcher switcherAdapter;
		private ICardAcceptor cardAcceptorAdapter;
		private SimpleDevicesAdapter simpleDevicesAdapter;
		private MessageMappingAdapter messageMappingAdapter;

		/// <summary>
		/// Targets of the forwarded events. Both stay null until the matching property is set, and
		/// the handlers below call through them without a null check, so an event raised before
		/// that ends in NullReferenceException.
		/// </summary>
		private QuavovelStateMachine quavovelStateMachine;
		private Quavovel.Automata.BillAcceptorAutomaton.IBillAcceptorStateMachine billAcceptorStateMachine;

		public Adapter( IBillAcceptor billAcceptorAdapter, IPrinter printerAdapter,
			IPaymentServer paymentServerAdapter, ITechnicalServer technicalServerAdapter,
			IFrontEnd frontEndAdapter, IConnector connectorAdapter, ICardAcceptor cardAcceptorAdapter,
			ISwitcher switcherAdapter, SimpleDevicesAdapter simpleDevicesAdapter,
			MessageMappingAdapter messageMappingAdapter )
		{
			this.billAcceptorAdapter = billAcceptorAdapter;
			this.printerAdapter = printerAdapter;
			this.paymentServerAdapter = paymentServerAdapter;
			this.technicalServerAdapter = technicalServerAdapter;
			this.frontEndAdapter = frontEndAdapter;
			this.connectorAdapter = connectorAdapter;
			this.cardAcceptorAdapter = cardAcceptorAdapter;
			this.switcherAdapter = switcherAdapter;
			this.simpleDevicesAdapter = simpleDevicesAdapter;
			this.messageMappingAdapter = messageMappingAdapter;

			// Subscriptions run before the switcher registration. Both simple device loops read
			// simpleDevicesAdapter.Devices, which returns a snapshot array, so only devices
			// already loaded at this point are subscribed and registered.
			SubscribeToConnectorAdapter();
			SubscribeToBillAcceptorAdapter();
			SubscribeToPrinterAdapter();
			SubscribeToFrontEndAdapter();
			SubscribeToPaymentServerAdapter();
			SubscribeToTechnicalServerAdapter();
			SubscribeToCardAcceptorAdapter();
			SubscribeToSwitcherAdapter();
			SubscribeToSimpleDeviceEvent();
			PrepareSwitcherAdapter();
		}

		/// <summary>
		/// Write-only: the class never reads the machines back, and the handlers use whichever
		/// instance was set last.
		/// </summary>
		public QuavovelStateMachine QuavovelStateMachine { set { quavovelStateMachine = value; } }
		public Quavovel.Automata.BillAcceptorAutomaton.IBillAcceptorStateMachine BillAcceptorStateMachine { set { billAcceptorStateMachine = value; } }

		public IBillAcceptor BillAcceptor { get { return billAcceptorAdapter; } }
		public IPrinter Printer { get { return printerAdapter; } }
		public IPaymentServer PaymentServer { get { return paymentServerAdapter; } }
		public ITechnicalServer TechnicalServer { get { return technicalServerAdapter; } }
		public IFrontEnd FrontEnd { get { return frontEndAdapter; } }
		public IConnector Connector { get { return connectorAdapter; } }
		public ICardAcceptor CardAcceptor { get { return cardAcceptorAdapter; } }
		public ISwitcher Switcher { get { return switcherAdapter; } }

		public SimpleDevicesAdapter SimpleDevicesAdapter { get { return simpleDevicesAdapter; } }
		public MessageMappingAdapter MessageMappingAdapter { get { return messageMappingAdapter; } }

		private void SubscribeToConnectorAdapter()
		{
			// The connector is observed only for reboot requests, which share
			// OnSystemRebootRequest with the other devices.
			connectorAdapter.OnSystemRebootRequest += new QuavovelDeviceNotificationHandler( OnSystemRebootRequest );
		}

		private void SubscribeToPrinterAdapter()
		{
			// The printer alone is checked for null; without one, no paper or print events reach
			// the main machine.
			if ( printerAdapter == null )
				return;

			printerAdapter.LowPaper += new EldeLia.VoidHandler( OnLowPaper );
			printerAdapter.NoPaper += new EldeLia.VoidHandler( OnNoPaper );
			// NotSupported and UnavoidableError both end in PrinterError with only the
			// description, so the main machine cannot tell which of the two printer events
			// occurred.
			printerAdapter.NotSupported += new EldeLia.ErrorHandler( OnNotSupported );
			printerAdapter.Printed += new EldeLia.VoidHandler( OnPrinted );
			printerAdapter.UnavoidableError += new EldeLia.ErrorHandler( OnUnavoidableError );
			printerAdapter.OnSystemRebootRequest += new QuavovelDeviceNotificationHandler( OnSystemRebootRequest );
		}

		private void OnLowPaper()
		{
			quavovelStateMachine.LowPaper();
		}

		private void OnNoPaper()
		{
			quavovelStateMachine.NoPaper();
		}

		private void OnNotSupported( string description )
		{
			quavovelStateMachine.PrinterError( description );
		}

		private void OnPrinted()
		{
			quavovelStateMachine.CheckPrinted();
		}

		private void OnUnavoidableError( string description )
		{
			quavovelStateMachine.PrinterError( description );
		}

		private void SubscribeToBillAcceptorAdapter()
		{
			// Each bill acceptor event maps one-to-one onto the same-named method of the bill
			// acceptor machine, with the nominal or description passed unchanged; only the reboot
			// request goes to the main machine instead.
			billAcceptorAdapter.BillAccepted += new BillAcceptedHandler( OnBillAccepted );
			billAcceptorAdapter.BillJamError += new AlriNix.VoidHandler( OnBillJamError );
			billAcceptorAdapter.DeviceUnavailableError += new AlriNix.ErrorHandler( OnDeviceUnavailableError );
			billAcceptorAdapter.Disabled += new AlriNix.VoidHandler( OnDisabled );
			billAcceptorAdapter.Enabled += new AlriNix.VoidHandler( OnEnabled );
			billAcceptorAdapter.FailureError += new AlriNix.ErrorHandler( OnFailureError );
			billAcceptorAdapter.HardwareError += new AlriNix.ErrorHandler( OnHardwareError );
			billAcceptorAdapter.InitializationError += new AlriNix.ErrorHandler( OnInitializationError );
			billAcceptorAdapter.StackDone += new AlriNix.VoidHandler( OnStackDone );
			billAcceptorAdapter.StackerFullError += new AlriNix.VoidHandler( OnStackerFullError );
			billAcceptorAdapter.StackerOpenError += new AlriNix.VoidHandler( OnStackerOpenError );
			billAcceptorAdapter.ReturnDone += new AlriNix.VoidHandler( OnReturnDone );
			billAcceptorAdapter.OnSystemRebootRequest += new QuavovelDeviceNotificationHandler( OnSystemRebootRequest );
		}

		private void OnBillAccepted( int nominal )
		{
			billAcceptorStateMachine.BillAccepted( nominal );
		}

		private void OnBillJamError()
		{
			billAcceptorStateMachine.BillJamError();
		}

		private void OnDeviceUnavailableError( string description )
		{
			billAcceptorStateMachine.DeviceUnavailableError( description );
		}

		private void OnDisabled()
		{
			billAcceptorStateMachine.Disabled();
		}

		private void OnEnabled()
		{
			billAcceptorStateMachine.Enabled();
		}

		private void OnFailureError( string description )
		{
			billAcceptorStateMachine.FailureError( description );
		}

		private void OnHardwareError( string description )
		{
			billAcceptorStateMachine.HardwareError( description );
		}

		private void OnInitializationError( string description )
		{
			billAcceptorStateMachine.InitializationError( description );
		}

		private void OnStackDone()
		{
			billAcceptorStateMachine.StackDone();
		}

		private void OnReturnDone()
		{
			billAcceptorStateMachine.ReturnDone();
		}

		private void OnStackerFullError()
		{
			billAcceptorStateMachine.StackerFullError();
		}

		private void OnStackerOpenError()
		{
			billAcceptorStateMachine.StackerOpenError();
		}

		private void SubscribeToFrontEndAdapter()
		{
			// Front-end commands are forwarded unchanged to the main machine; CallSimpleDevice
			// arrives as OnSimpleDevice, and this class never calls SimpleDevicesAdapter for it
			// itself.
			frontEndAdapter.InterfaceConnected += new CylaNia.VoidHandler( OnInterfaceConnected );
			frontEndAdapter.BeginSession += new CylaNia.VoidHandler( OnBeginSession );
			frontEndAdapter.CreateRequest += new CreateRequestHandler( OnCreateRequest );
			frontEndAdapter.DisableBillAcceptor += new CylaNia.VoidHandler( OnDisableBillAcceptor );
			frontEndAdapter.EnableBillAcceptor += new EnableBillAcceptorHandler( OnEnableBillAcceptor );
			frontEndAdapter.EndSession += new CylaNia.VoidHandler( OnEndSession );
			frontEndAdapter.PrintCheck += new PrintCheckHandler( OnPrintCheck );
			frontEndAdapter.AcceptCard += new CardAmountOperationHandler( OnAcceptCard );
			frontEndAdapter.ChargeCard += new CardAmountOperationHandler( OnChargeCard );
			frontEndAdapter.CallSimpleDevice += new CallSimpleDeviceHandler( OnSimpleDevice );
			frontEndAdapter.EjectCard += new CylaNia.VoidHandler( OnEjectCard );
			frontEndAdapter.GetCard += new CylaNia.VoidHandler( OnGetCard );
			frontEndAdapter.GetBalance += new CylaNia.VoidHandler( OnGetBalance );
		}

		private void OnInterfaceConnected()
		{
			quavovelStateMachine.InterfaceConnected();
		}

		private void OnBeginSession()
		{
			quavovelStateMachine.BeginSession();
		}

		private void OnCreateRequest( string type, string parameters )
		{
			quavovelStateMachine.CreateRequest( type, parameters );
		}

		private void OnDisableBillAcceptor()
		{
			quavovelStateMachine.DisableBillAcceptor();
		}

		/// <summary>
		/// forbiddenNominals is forwarded as the raw string, without parsing here.
		/// </summary>
		private void OnEnableBillAcceptor( string forbiddenNominals )
		{
			quavovelStateMachine.EnableBillAcceptor( forbiddenNominals );
		}

		private void OnEndSession()
		{
			quavovelStateMachine.EndSession();
		}

		private void OnPrintCheck( string type, string parameters )
		{
			quavovelStateMachine.PrintCheck( type, parameters );
		}

		private void OnAcceptCard( int amount )
		{
			quavovelStateMachine.AcceptCard( amount );
		}

		private void OnChargeCard( int amount )
		{
			quavovelStateMachine.ChargeCard( amount );
		}

		private void OnEjectCard()
		{
			quavovelStateMachine.EjectCard();
		}
		
		private void OnGetCard()
		{
			quavovelStateMachine.GetCard();
		}

		private void OnGetBalance()
		{
			quavovelStateMachine.GetBalance();
		}

		private void OnSimpleDevice( string name, string parameters )
		{
			// The level check skips building the debug text when debug logging is off.
			if ( log.IsDebugEnabled )
				log.Debug( "Вызов метода CallSimpleDevice в QuavovelStateMachine" );
			quavovelStateMachine.CallSimpleDevice( name, parameters );
		}

		private void SubscribeToPaymentServerAdapter()
		{
			paymentServerAdapter.BufferStateChanged += new IxteFen.VoidHandler( OnBufferStateChanged );
		}

		private void OnBufferStateChanged()
		{
			// Only a change that leaves the buffer available is forwarded. A change to unavailable
			// raises the same event but reaches no machine call.
			if ( paymentServerAdapter.Available )
				quavovelStateMachine.PaymentBufferAvailable();
		}

		private void SubscribeToTechnicalServerAdapter()
		{
			// Pause, resume and reboot requests map straight onto the main machine; this reboot
			// request and the device reboot requests end in the same RebootRequest call.
			technicalServerAdapter.PauseRequest += new FendeTor.VoidHandler( OnPauseRequest );
			technicalServerAdapter.ResumeRequest += new FendeTor.VoidHandler( OnResumeRequest );
			technicalServerAdapter.RebootRequest += new FendeTor.VoidHandler( OnRebootRequest );
		}

		private void OnPauseRequest()
		{
			quavovelStateMachine.PauseRequest();
		}

		private void OnResumeRequest()
		{
			log.Debug( "OnResumeRequest: Resume" );
			quavovelStateMachine.ResumeRequest();
		}

		private void OnRebootRequest()
		{
			log.Debug( "OnRebootRequest" );
			quavovelStateMachine.RebootRequest();
		}

		private void SubscribeToCardAcceptorAdapter()
		{
			// AutorizationRequest is forwarded as CardAuthorizationRequest; card ids, operation
			// ids and messages are passed unchanged.
			cardAcceptorAdapter.CardAccepted += new ValuesHandler( OnCardAccepted );
			cardAcceptorAdapter.CardAcceptorError += new CalvaRix.ErrorHandler( OnCardAcceptorError );
			cardAcceptorAdapter.CardCharged += new ValuesHandler( OnCardCharged );
			cardAcceptorAdapter.AutorizationRequest += new CalvaRix.VoidHandler( OnCardAuthorizationRequest );
			cardAcceptorAdapter.CardEnabled += new StringHandler( OnCardEnabled );
			cardAcceptorAdapter.DeviceReady += new CalvaRix.VoidHandler( OnCardAcceptorReady );
			cardAcceptorAdapter.ValueResponse += new CardResultHandler( OnCardValueResponse );
			cardAcceptorAdapter.OnSystemRebootRequest += new QuavovelDeviceNotificationHandler( OnSystemRebootRequest );
		}

		private void OnCardAcceptorReady()
		{
			quavovelStateMachine.CardAcceptorReady();
		}

		private void OnCardEnabled( string cardId )
		{
			quavovelStateMachine.CardEnabled( cardId );
		}

		private void OnCardAccepted( string cardId, string operationId )
		{
			quavovelStateMachine.CardAccepted( cardId, operationId );
		}

		private void OnCardAcceptorError( string message )
		{
			quavovelStateMachine.CardAcceptorError( message );
		}

		private void OnCardCharged( string cardId, string operationId )
		{
			quavovelStateMachine.CardCharged( cardId, operationId );
		}

		private void OnCardAuthorizationRequest()
		{
			quavovelStateMachine.CardAuthorizationRequest();
		}

		/// <summary>
		/// The int result is forwarded without interpretation.
		/// </summary>
		private void OnCardValueResponse( string cardId, int result )
		{
			quavovelStateMachine.CardValueResponse( cardId, result );
		}

		/// <summary>
		/// Registers the printer, bill acceptor, connector and card acceptor, then each simple
		/// device, with the switcher in that order; the front-end, payment server and technical
		/// server adapters are not registered. Simple devices come from a Devices snapshot like the
		/// one in SubscribeToSimpleDeviceEvent, so their order follows Hashtable enumeration rather
		/// than configuration order.
		/// </summary>
		private void PrepareSwitcherAdapter()
		{
			log.Debug( "Регистрация адаптера принтера." );
			switcherAdapter.RegisterDevice( printerAdapter );

			log.Debug( "Регистрация адаптера купюроприемника." );
			switcherAdapter.RegisterDevice( billAcceptorAdapter );

			log.Debug( "Регистрация адаптера cоnnector" );
			switcherAdapter.RegisterDevice( connectorAdapter );

			log.Debug( "Регистрация адаптера cardAcceptorAdapter" );
			switcherAdapter.RegisterDevice( cardAcceptorAdapter );

			foreach ( ISimpleDevice simpleDevice in simpleDevicesAdapter.Devices )
			{
				log.Debug( "Регистрация адаптера simpleDevice " + simpleDevice.Name );
				switcherAdapter.RegisterDevice( simpleDevice );
			}
		}

		private void SubscribeToSwitcherAdapter()
		{
			// OnEnableReset is handled as a reset request and OnResetDone as its completion; both
			// pass the switcher's device arrays straight to the main machine.
			switcherAdapter.OnEnableReset += new QuavovelSwitcherNotificationHandler( OnResetRequest );
			switcherAdapter.OnResetDone += new QuavovelSwitcherNotificationHandler( OnResetDone );
			switcherAdapter.OnSystemRebootRequest += new QuavovelDeviceNotificationHandler( OnSystemRebootRequest );
		}

		private void OnResetRequest( IDevice[] device )
		{
			quavovelStateMachine.ResetRequest( device );
		}

		private void OnResetDone( IDevice[] devices )
		{
			quavovelStateMachine.ResetDone( devices );
		}

		/// <summary>
		/// Shared by the connector, printer, bill acceptor, card acceptor, switcher and every
		/// simple device. It logs the sender's runtime type name, so sender must not be null, and
		/// then takes the same path as a technical server reboot request.
		/// </summary>
		private void OnSystemRebootRequest( IDevice sender )
		{
			log.Info( "Устройство " + sender.GetType().Name + " потребовало перезагрузку." );
			quavovelStateMachine.RebootRequest();
		}

		private void SubscribeToSimpleDeviceEvent()
		{
			// Devices added to SimpleDevicesAdapter after this constructor runs are not subscribed
			// here.
			foreach ( ISimpleDevice simpleDevice in simpleDevicesAdapter.Devices )
			{
				log.Debug( "Подписка на событие адаптера simpleDevice " + simpleDevice.Name );
				simpleDevice.OnSystemRebootRequest += new QuavovelDeviceNotificationHandler( OnSystemRebootRequest );
			}
		}
	}
}
