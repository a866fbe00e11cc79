/*
 * Connects remote calls with local code in two directions. Calls such as Resume, BillAccepted or
 * CardCharged are forwarded to the static QuavovelRemoteDispatcher.Instance, or dropped with a
 * warning when no instance exists. The On... methods raise this object's events for whatever local
 * handlers have subscribed. The constructor first registers the object with
 * QuavovelRemoteDispatcher through AddServiceLink, then loads remoting settings from the
 * application domain's configuration file. Each event stores its handlers in a private delegate
 * field that stays null until the first subscription, and subscription changes are serialized by
 * locking on the instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Reflection;
using log4net;
using CylaNia;

namespace RennoVex
{
	/// <summary>
	/// Класс FrontEnd реализует удаленный интерфейс для CylaNia.
	/// </summary>
	public class FrontEnd: IFrontEnd
	{
		#region Типы
		/// <summary>
		/// Log4net логгер для текущего класса.
		/// </summary>
		private static readonly ILog log
			= LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion

		#region Конструкторы класса
		/// <summary>
		/// Конструктор класса FrontEnd.
		/// </summary>
		public FrontEnd()
		{			
			// регистрируем интерфейс
			QuavovelRemoteDispatcher.AddServiceLink(this);
			// получаем конфигурационный файл
			string configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			// регистрируем конфигурационный файл
			try
			{
				// Reads the channel and service settings from the configuration file of the
				// current application domain, so remoting works only once this constructor
				// finishes without throwing.
				RemotingConfiguration.Configure(configFile);
			}
			catch(RemotingException exception)
			{
				// AddServiceLink has already run by the time this throws, so a failed construction
				// still made that call. The original RemotingException is kept as the inner
				// exception for diagnosis.
				throw new FrontEndInitializationException(
					"Ошибка инициализации удаленного интерфейса.", exception);
			}
		}
		#endregion

		#region Свойства и события класса
		/// <summary>
		/// Событие InterfaceConnected.
		/// </summary>
		private VoidHandler interfaceConnectedHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event VoidHandler InterfaceConnected
		{
			// The Synchronized attribute on an instance accessor locks on this object, so
			// concurrent subscriptions cannot lose each other's changes to the handler field.
			// Delegate.Combine with a null field returns the new handler itself, so the first
			// subscription needs no special case.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { interfaceConnectedHandlers = 
					(VoidHandler)Delegate.Combine(interfaceConnectedHandlers, value); }
			// Delegate.Remove drops the last occurrence of the handler and returns null when
			// nothing is left, which makes OnInterfaceConnected skip invocation. Removing a
			// handler that was never added leaves the field unchanged.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { interfaceConnectedHandlers = 
					 (VoidHandler)Delegate.Remove(interfaceConnectedHandlers, value); }
		}

		/// <summary>
		/// Событие BeginSession.
		/// </summary>
		private VoidHandler beginSessionHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event VoidHandler BeginSession
		{
			// Same locking as the other accessors; the same handler added twice is kept twice and
			// will run twice per OnBeginSession call.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { beginSessionHandlers = 
					  (VoidHandler) Delegate.Combine(beginSessionHandlers, value); }
			// Removing one of two identical subscriptions leaves one copy, so the handler still
			// runs once.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { beginSessionHandlers = 
						(VoidHandler) Delegate.Remove(beginSessionHandlers, value); }
		}

		/// <summary>
		/// Событие EndSession.
		/// </summary>
		private VoidHandler endSessionHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event VoidHandler EndSession
		{
			// Handlers added here are run by OnEndSession in the order they were subscribed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { endSessionHandlers = 
					(VoidHandler) Delegate.Combine(endSessionHandlers, value); }
			// When the last handler is removed the field returns to null and OnEndSession only
			// logs.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { endSessionHandlers = 
						(VoidHandler) Delegate.Remove(endSessionHandlers, value); }
		}

		/// <summary>
		/// Событие CreateRequest.
		/// </summary>
		private CreateRequestHandler createRequestHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event CreateRequestHandler CreateRequest
		{
			// CreateRequestHandler receives the type and parameters strings passed to
			// OnCreateRequest unchanged.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { createRequestHandlers = 
					(CreateRequestHandler) Delegate.Combine(createRequestHandlers, value); }
			// Delegate.Remove returns a Delegate, so the cast back to CreateRequestHandler is
			// needed to store it in the typed field.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { createRequestHandlers = 
						(CreateRequestHandler) Delegate.Remove(createRequestHandlers, value); }
		}

		/// <summary>
		/// Событие DisableBillAcceptor.
		/// </summary>
		private VoidHandler disableBillAcceptorHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event VoidHandler DisableBillAcceptor
		{
			// Subscribers are notified by OnDisableBillAcceptor, which passes no arguments.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { disableBillAcceptorHandlers = 
					(VoidHandler) Delegate.Combine(disableBillAcceptorHandlers, value); }
			// Synchronized like the add accessor, so an add and a remove on another thread cannot
			// interleave.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { disableBillAcceptorHandlers = 
						 (VoidHandler) Delegate.Remove(disableBillAcceptorHandlers, value); }
		}

		/// <summary>
		/// Событие EnableBillAcceptor.
		/// </summary>
		private EnableBillAcceptorHandler enableBillAcceptorHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event EnableBillAcceptorHandler EnableBillAcceptor
		{
			// EnableBillAcceptorHandler takes the single string given to OnEnableBillAcceptor;
			// this class does not parse or check that string.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { enableBillAcceptorHandlers = 
					(EnableBillAcceptorHandler) Delegate.Combine(enableBillAcceptorHandlers, value); }
			// The cast is needed because Delegate.Remove returns the base Delegate type.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { enableBillAcceptorHandlers = 
						 (EnableBillAcceptorHandler) Delegate.Remove(enableBillAcceptorHandlers, value); }
		}

		/// <summary>
		/// Событие PrintCheck.
		/// </summary>
		private PrintCheckHandler printCheckHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event PrintCheckHandler PrintCheck
		{
			// Handlers receive the type and parameters strings from OnPrintCheck as given.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { printCheckHandlers = 
					(PrintCheckHandler) Delegate.Combine(printCheckHandlers, value); }
			// Follows the same pattern as every other remove accessor in this class.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { printCheckHandlers = 
						 (PrintCheckHandler) Delegate.Remove(printCheckHandlers, value); }
		}

		/// <summary>
		/// Событие AcceptCard.
		/// </summary>
		private CardAmountOperationHandler acceptCardHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event CardAmountOperationHandler AcceptCard
		{
			// AcceptCard and ChargeCard share the CardAmountOperationHandler type but keep
			// separate fields, so a handler on one is never called for the other.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { acceptCardHandlers = 
					(CardAmountOperationHandler) Delegate.Combine(acceptCardHandlers, value); }
			// Removing from acceptCardHandlers has no effect on chargeCardHandlers, even for the
			// same delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { acceptCardHandlers = 
						 (CardAmountOperationHandler) Delegate.Remove(acceptCardHandlers, value); }
		}

		/// <summary>
		/// Событие ChargeCard.
		/// </summary>
		private CardAmountOperationHandler chargeCardHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event CardAmountOperationHandler ChargeCard
		{
			// Handlers receive the integer amount passed to OnChargeCard; no range check is made
			// here.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { chargeCardHandlers = 
					(CardAmountOperationHandler) Delegate.Combine(chargeCardHandlers, value); }
			// The lock is on the instance, so this accessor also waits for subscriptions to any
			// other event of the same object.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { chargeCardHandlers = 
						 (CardAmountOperationHandler) Delegate.Remove(chargeCardHandlers, value); }
		}

		/// <summary>
		/// Событие GetBalance.
		/// </summary>
		private VoidHandler getBalanceHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event VoidHandler GetBalance
		{
			// Handlers run when OnGetBalance is called and receive no arguments.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { getBalanceHandlers = 
					(VoidHandler) Delegate.Combine(getBalanceHandlers, value); }
			// Once the field returns to null, OnGetBalance does nothing beyond logging.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { getBalanceHandlers = 
						 (VoidHandler) Delegate.Remove(getBalanceHandlers, value); }
		}

		/// <summary>
		/// Событие GetCard.
		/// </summary>
		private VoidHandler getCardHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event VoidHandler GetCard
		{
			// Handlers run when OnGetCard is called.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { getCardHandlers = 
					(VoidHandler) Delegate.Combine(getCardHandlers, value); }
			// Same removal rules as the other VoidHandler events.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { getCardHandlers = 
						 (VoidHandler) Delegate.Remove(getCardHandlers, value); }
		}

		/// <summary>
		/// Событие EjectCard.
		/// </summary>
		private VoidHandler ejectCardHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event VoidHandler EjectCard
		{
			// Handlers run when OnEjectCard is called.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ejectCardHandlers = 
					(VoidHandler) Delegate.Combine(ejectCardHandlers, value); }
			// Same removal rules as the other VoidHandler events.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { ejectCardHandlers = 
						 (VoidHandler) Delegate.Remove(ejectCardHandlers, value); }
		}

		/// <summary>
		/// Событие CallSimpleDevice.
		/// </summary>
		private CallSimpleDeviceHandler callSimpeDeviceHandlers;
		/// <summary>
		/// Добавить или удалить обработчика перегрузки события.
		/// </summary>
		public event CallSimpleDeviceHandler CallSimpleDevice
		{
			// The field is named callSimpeDeviceHandlers; OnCallSimpleDevice reads the same field.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { callSimpeDeviceHandlers = 
					(CallSimpleDeviceHandler) Delegate.Combine(callSimpeDeviceHandlers, value); }
			// The cast back to CallSimpleDeviceHandler keeps the field strongly typed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { callSimpeDeviceHandlers = 
						 (CallSimpleDeviceHandler) Delegate.Remove(callSimpeDeviceHandlers, value); }
		}

		/// <summary>
		/// resetConnection.
		/// </summary>
		public void ResetConnection()
		{
			// Without a dispatcher instance the reset is skipped silently, unlike the forwarding
			// methods below, which log a warning.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.ResetConnection();
		}
		#endregion

		#region IFrontEnd Members
		/// <summary>
		/// Resume.
		/// </summary>
		public void Resume(bool isPrinterAvailable)
		{
			// Checking IsDebugEnabled first avoids building the message when debug logging is off.
			if (log.IsDebugEnabled) log.Debug("Событие Resume.");
			// Instance is read again on every call, so forwarding starts as soon as the dispatcher
			// sets it; until then the call is lost and only a warning is logged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnResume(isPrinterAvailable);
			else
				log.Warn("Невозможно выполнить операцию Resume, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");

		}

		/// <summary>
		/// Pause.
		/// </summary>
		public void Pause(bool isPrinterAvailable)
		{
			// Pause passes the same printer-availability flag as Resume, and the dispatcher
			// receives it unchanged.
			if (log.IsDebugEnabled) log.Debug("Событие Pause.");
			// If Instance is null, the pause is not delivered and no exception reaches the caller.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnPause(isPrinterAvailable);
			else 
				log.Warn("Невозможно выполнить операцию Pause, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// BillAccepted.
		/// </summary>
		public void BillAccepted(int nominal)
		{
			// The concatenation is guarded because it calls nominal.ToString even when the message
			// would be discarded.
			if (log.IsDebugEnabled) log.Debug("Событие BillAccepted с номиналом " 
				+ nominal.ToString() + ".");
			// The nominal is forwarded unchanged; zero or negative values are not filtered here.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnBillAccepted(nominal);
			else 
				log.Warn("Невозможно выполнить операцию BillAccepted, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// BillReturned.
		/// </summary>
		public void BillReturned()
		{
			// Takes no arguments, so only the event name is logged.
			if (log.IsDebugEnabled) log.Debug("Событие BillReturned.");
			// Forwards to OnBillReturned under the same null guard as the other dispatcher calls.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnBillReturned();
			else
				log.Warn("Невозможно выполнить операцию BillReturned, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// BillAcceptorError.
		/// </summary>
		public void BillAcceptorError()
		{
			// The debug line carries no detail about the error itself.
			if (log.IsDebugEnabled) log.Debug("Событие BillAcceptorError.");
			// Errors are forwarded only when the dispatcher exists; otherwise they are logged as a
			// warning and dropped.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnBillAcceptorError();
			else
				log.Warn("Невозможно выполнить операцию BillAcceptorError, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// BillAcceptanceStarted.
		/// </summary>
		public void BillAcceptanceStarted()
		{
			// Logs the event name before the dispatcher is checked.
			if (log.IsDebugEnabled) log.Debug("Событие BillAcceptanceStarted.");
			// Same forwarding rule as the other bill-acceptor notifications.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnBillAcceptanceStarted();
			else
				log.Warn("Невозможно выполнить операцию BillAcceptanceStarted, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// RequestCompleted.
		/// </summary>
		public void RequestCompleted(string requestName, string response)
		{
			// Only the response text goes into the debug message; requestName is still forwarded
			// below.
			if (log.IsDebugEnabled) log.Debug("Событие RequestCompleted " 
				+ response + ".");
			// Both strings are passed on as received, including null.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnRequestCompleted(requestName, response);
			else
				log.Warn("Невозможно выполнить операцию RequestCompleted, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// RequestError.
		/// </summary>
		public void RequestError(string requestName, string response)
		{
			// The debug line omits requestName and response, which go only to the dispatcher.
			if (log.IsDebugEnabled) log.Debug("Событие RequestError.");
			// Forwards both strings to OnRequestError when the dispatcher exists.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnRequestError(requestName, response);
			else
				log.Warn("Невозможно выполнить операцию RequestError, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// CheckPrinted.
		/// </summary>
		public void CheckPrinted()
		{
			// Logs the event name only.
			if (log.IsDebugEnabled) log.Debug("Событие CheckPrinted.");
			// Forwards to OnCheckPrinted when the dispatcher exists.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCheckPrinted();
			else
				log.Warn("Невозможно выполнить операцию CheckPrinted, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// PrinterError.
		/// </summary>
		public void PrinterError()
		{
			// Logs the event name only.
			if (log.IsDebugEnabled) log.Debug("Событие PrinterError.");
			// Printer errors go to OnPrinterError under the same null guard.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnPrinterError();
			else
				log.Warn("Невозможно выполнить операцию PrinterError, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// Stop.
		/// </summary>
		public void Stop()
		{
			// Stop only forwards the notification; it does not unregister this object or touch
			// remoting configuration.
			if (log.IsDebugEnabled) log.Debug("Событие Stop.");
			// Forwards to OnStop when the dispatcher exists, otherwise logs a warning.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnStop();
			else
				log.Warn("Невозможно выполнить операцию Stop, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// SettingsError.
		/// </summary>
		public void SettingsError(string description)
		{
			// The description is written into the debug log as it is; a null description becomes
			// empty text there.
			if (log.IsDebugEnabled) log.Debug("Событие SettingsError: "
				+ description + ".");
			// The description is forwarded unchanged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnSettingsError(description);
			else
				log.Warn("Невозможно выполнить операцию SettingsError, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// CardAcceptorReady.
		/// </summary>
		public void CardAcceptorReady()
		{
			// Logs the event name only.
			if (log.IsDebugEnabled) log.Debug("Событие CardAcceptorReady.");
			// Forwards to OnCardAcceptorReady when the dispatcher exists.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCardAcceptorReady();
			else
				log.Warn("Невозможно выполнить операцию CardAcceptorReady, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// CardEnabled.
		/// </summary>
		public void CardEnabled(string cardId)
		{
			// The cardId is not logged, only forwarded.
			if (log.IsDebugEnabled) log.Debug("Событие CardEnabled.");
			// Forwards cardId unchanged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCardEnabled(cardId);
			else
				log.Warn("Невозможно выполнить операцию CardEnabled, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// ValueResponse.
		/// </summary>
		public void CardValueResponse(string cardId, int result)
		{
			// This debug text uses the name ValueResponse, not the method name, which matters when
			// searching logs.
			if (log.IsDebugEnabled) log.Debug("Событие ValueResponse");
			// cardId and the integer result are passed on without interpretation.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCardValueResponse(cardId, result);
			else
				log.Warn("Невозможно выполнить операцию CardValueResponse, так как "
					+ "объект RennoVexDispatcher.Instance на доступен.");
		}

		/// <summary>
		/// CardAccepted.
		/// </summary>
		public void CardAccepted(string cardId, string operationId)
		{
			// Neither identifier is logged at debug level.
			if (log.IsDebugEnabled) log.Debug("Событие CardAccepted.");
			// Forwards cardId and operationId unchanged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCardAccepted(cardId, operationId);
			else
				log.Warn("Невозможно выполнить операцию CardAccepted, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// CardCharged.
		/// </summary>
		public void CardCharged(string cardId, string operationId)
		{
			// Logs the event name only.
			if (log.IsDebugEnabled) log.Debug("Событие CardCharged.");
			// Forwards cardId and operationId unchanged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCardCharged(cardId, operationId);
			else
				log.Warn("Невозможно выполнить операцию CardCharged, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// CardAuthorizationRequest.
		/// </summary>
		public void CardAuthorizationRequest()
		{
			// Logs the event name only.
			if (log.IsDebugEnabled) log.Debug("Событие CardAuthorizationRequest.");
			// Forwards to OnCardAuthorizationRequest when the dispatcher exists.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCardAuthorizationRequest();
			else
				log.Warn("Невозможно выполнить операцию CardAuthorizationRequest, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// CardAcceptorError.
		/// </summary>
		public void CardAcceptorError(string message)
		{
			// The debug text says CardAcceptanceError, while the warning below uses
			// CardAcceptorError, so searches should cover both names.
			if (log.IsDebugEnabled) log.Debug("Событие CardAcceptanceError.");
			// The error message is forwarded, not logged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnCardAcceptorError(message);
			else
				log.Warn("Невозможно выполнить операцию CardAcceptorError, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// SimpleDeviceSuccess.
		/// </summary>
		public void SimpleDeviceSuccess(string deviceName, string message)
		{
			// deviceName and message go only to the dispatcher, not to the debug log.
			if (log.IsDebugEnabled) log.Debug("Событие SimpleDeviceSuccess.");
			// Forwards both strings unchanged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnSimpleDeviceSuccess(deviceName, message);
			else
				log.Warn("Невозможно выполнить операцию SimpleDeviceSuccess, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// SimpleDeviceFailure.
		/// </summary>
		public void SimpleDeviceFailure(string deviceName, string message)
		{
			// Logs the event name only.
			if (log.IsDebugEnabled) log.Debug("Событие SimpleDeviceFailure.");
			// Forwards both strings unchanged.
			if (QuavovelRemoteDispatcher.Instance != null)
				QuavovelRemoteDispatcher.Instance.OnSimpleDeviceFailure(deviceName, message);
			else
				log.Warn("Невозможно выполнить операцию SimpleDeviceFailure, так как "
					+ "объект QuavovelRemoteDispatcher.Instance не доступен.");
		}

		/// <summary>
		/// OnInterfaceConnected.
		/// </summary>
		public void OnInterfaceConnected()
		{
			// Each On... method below raises a local event instead of calling the dispatcher; this
			// one has no arguments.
			if (log.IsDebugEnabled) log.Debug("Вызван метод InterfaceConnected.");
			// The null check is required because invoking a delegate field with no subscribers
			// would throw NullReferenceException.
			if (interfaceConnectedHandlers != null)
			{
				// A multicast delegate calls handlers in subscription order; if one throws, later
				// handlers are skipped and the exception reaches the caller.
				interfaceConnectedHandlers.Invoke();
			}
		}

		/// <summary>
		/// OnBeginSession.
		/// </summary>
		public void OnBeginSession()
		{
			// Logs before the subscribers are checked, so the call is recorded even when nobody
			// listens.
			if (log.IsDebugEnabled) log.Debug("Вызван метод BeginSession.");
			// Without subscribers the call has no effect beyond the log line.
			if (beginSessionHandlers != null)
			{
				// Handlers run on the calling thread, and this method returns only after all of
				// them finish.
				beginSessionHandlers.Invoke();
			}
		}

		/// <summary>
		/// OnEndSession.
		/// </summary>
		public void OnEndSession()
		{
			// Logs the call before raising the event.
			if (log.IsDebugEnabled) log.Debug("Вызван метод EndSession.");
			// The null check prevents a NullReferenceException when there are no subscribers.
			if (endSessionHandlers != null)
			{
				// Runs every handler in subscription order.
				endSessionHandlers.Invoke();
			}
		}

		/// <summary>
		/// OnCreateRequest.
		/// </summary>
		public void OnCreateRequest(string type, string parameters)
		{
			// Both strings appear in the debug message as given.
			if (log.IsDebugEnabled) log.Debug("Вызван метод CreateRequest: type=" 
				+ type + " parameters=" + parameters + ".");
			// Skips invocation when no handler is subscribed.
			if (createRequestHandlers != null)
			{
				// Each handler receives the same type and parameters arguments.
				createRequestHandlers.Invoke(type, parameters);
			}
		}

		/// <summary>
		/// OnDisableBillAcceptor.
		/// </summary>
		public void OnDisableBillAcceptor()
		{
			// Logs the call before raising the event.
			if (log.IsDebugEnabled) log.Debug("Вызван метод DisableBillAcceptor.");
			// Skips invocation when no handler is subscribed.
			if (disableBillAcceptorHandlers != null)
			{
				// Runs every subscribed handler in order.
				disableBillAcceptorHandlers.Invoke();
			}
		}

		/// <summary>
		/// OnEnableBillAcceptor.
		/// </summary>
		public void OnEnableBillAcceptor(string forbiddenNominals)
		{
			// The forbiddenNominals string is not logged.
			if (log.IsDebugEnabled) log.Debug("Вызван метод EnableBillAcceptor.");
			// Skips invocation when no handler is subscribed.
			if (enableBillAcceptorHandlers != null)
			{
				// The string is handed to the handlers as received, with its format left to them.
				enableBillAcceptorHandlers.Invoke(forbiddenNominals);
			}
		}

		/// <summary>
		/// OnPrintCheck.
		/// </summary>
		public void OnPrintCheck(string type, string parameters)
		{
			// Both strings appear in the debug message as given.
			if (log.IsDebugEnabled) log.Debug("Вызван метод PrintCheck type= "
				+ type + " parameters=" + parameters + ".");
			// Skips invocation when no handler is subscribed.
			if (printCheckHandlers != null)
			{
				// Each handler receives the same type and parameters arguments.
				printCheckHandlers.Invoke(type, parameters);
			}
		}

		/// <summary>
		/// OnAcceptCard.
		/// </summary>
		public void OnAcceptCard(int amount)
		{
			// The amount is not included in the debug line.
			if (log.IsDebugEnabled) log.Debug("Вызван метод AcceptCard.");
			// Skips invocation when no handler is subscribed.
			if (acceptCardHandlers != null)
			{
				// Each AcceptCard handler receives the amount unchanged; ChargeCard handlers are
				// not called.
				acceptCardHandlers.Invoke(amount);
			}
		}

		/// <summary>
		/// OnChargeCard.
		/// </summary>
		public void OnChargeCard(int amount)
		{
			// The amount is not included in the debug line.
			if (log.IsDebugEnabled) log.Debug("Вызван метод ChargeCard.");
			// Skips invocation when no handler is subscribed.
			if (chargeCardHandlers != null)
			{
				// Each ChargeCard handler receives the amount unchanged.
				chargeCardHandlers.Invoke(amount);
			}
		}

		/// <summary>
		/// OnCallSimpleDevice.
		/// </summary>
		public void OnCallSimpleDevice(string name, string parameters)
		{
			// The device name and parameters are not logged.
			if (log.IsDebugEnabled) log.Debug("Вызван метод CallSimpleDevice.");
			// Reads callSimpeDeviceHandlers, the field filled by the CallSimpleDevice event
			// accessors.
			if (callSimpeDeviceHandlers != null)
			{
				// Both strings go to every handler in subscription order.
				callSimpeDeviceHandlers.Invoke(name, parameters);
			}
		}

		/// <summary>
		/// OnGetCard.
		/// </summary>
		public void OnGetCard()
		{
			// Logs the call before raising the event.
			if (log.IsDebugEnabled) log.Debug("Вызван метод GetCard.");
			// Skips invocation when no handler is subscribed.
			if (getCardHandlers != null)
			{
				// Runs every subscribed handler in order.
				getCardHandlers.Invoke();
			}
		}

		/// <summary>
		/// OnEjectCard.
		/// </summary>
		public void OnEjectCard()
		{
			// Logs the call before raising the event.
			if (log.IsDebugEnabled) log.Debug("Вызван метод EjectCard.");
			// Skips invocation when no handler is subscribed.
			if (ejectCardHandlers != null)
			{
				// Runs every subscribed handler in order.
				ejectCardHandlers.Invoke();
			}
		}

		/// <summary>
		/// OnGetBalance.
		/// </summary>
		public void OnGetBalance()
		{
			// Logs the call before raising the event.
			if (log.IsDebugEnabled) log.Debug("Вызван метод GetBalance.");
			// Skips invocation when no handler is subscribed.
			if (getBalanceHandlers != null)
			{
				// Runs the handlers without passing any value; any balance result must reach the
				// dispatcher through another call.
				getBalanceHandlers.Invoke();
			}
		}
		#endregion
	}
}
