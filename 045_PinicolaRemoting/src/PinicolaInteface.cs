/*
 * Forwards commands from the local caller to a remote dispatcher over .NET Remoting and passes the
 * dispatcher's events back as this class's own events. Initialize must run first. It registers a
 * TCP channel, binds one handler field to each dispatcher command and wires the two hops that
 * events take. Command methods only queue a handler and its arguments, and one pool worker at a
 * time drains that queue in order. Events travel from the dispatcher to RemoteEventProxy, then to
 * an OnLocal method here, which logs and raises the matching public event, or warns when it has no
 * subscribers.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Xml;
using SybeTia;
using PinicolaInterface;
using log4net;

namespace PinicolaRemoting {
	public class PinicolaInteface : PinicolaInterface.IPinicolaInterface {

		/// <summary>
		/// The logger is static and named after the declaring type, so all instances share it. It
		/// records failed commands, every relayed event at debug level and events that arrive with
		/// no subscriber.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Transparent proxy for the dispatcher, assigned by Initialize. It is null until then, so
		/// neither the handler bindings nor SubscribeToEvents can run earlier.
		/// </summary>
		private IQuavovelRemoteDispatcher remoteDispatcher;
		/// <summary>
		/// The dispatcher's events are attached to this object, not to this class. It re-raises
		/// them through its Local events, which SubscribeToEvents routes to the OnLocal methods.
		/// </summary>
		private RemoteEventProxy proxy;

		/// <summary>
		/// The commands not sent yet, each a handler and its arguments.
		/// </summary>
		private readonly Queue commands = new Queue();

		/// <summary>
		/// Each command method forwards to one of these handler fields, which Initialize assigns. A
		/// command given before Initialize fails on the sending thread and is logged.
		/// </summary>
		private VoidHandler InterfaceConnectedHandler;
		private VoidHandler BeginSessionHandler;
		private VoidHandler EndSessionHandler;
		private EnableBillAcceptorDelegateHandler EnableBillAcceptorHandler;
		private VoidHandler DisableBillAcceptorHandler;
		private ParameterizedHandler CreateRequestHandler;
		private ParameterizedHandler PrintCheckHandler;
		private AcceptCardDelegateHandler AcceptCardHandler;
		private CallSimpleDeviceDelegateHandler CallSimpleDeviceHandler;
		private ChargeCardDelegateHandler ChargeCardHandler;
		private VoidHandler GetCardHandler;
		private VoidHandler EjectCardHandler;
		private VoidHandler GetBalanceHandler;

		#region Implementation of IPinicolaInterface

		/// <summary>
		/// Connects to the dispatcher named by the node's "url" attribute. The client channel also
		/// listens (on a free port), because the proxy is handed to the dispatcher as an event target.
		/// </summary>
		public void Initialize(XmlNode node) {
			// The channel is looked up by name because registering a second channel with the same
			// name throws. A second Initialize, or a second instance in the same process, reuses
			// the first registration.
			if(ChannelServices.GetChannel("PinicolaRemoting") == null) {
				BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
				// At Full level the listening side accepts incoming messages that carry object
				// references. The default Low level rejects them.
				serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
				IDictionary properties = new Hashtable();
				properties["name"] = "PinicolaRemoting";
				// Port 0 makes the system pick any free port, so the listener needs no configured
				// port.
				properties["port"] = 0;
				// The listener accepts connections only on the loopback address.
				properties["bindTo"] = "127.0.0.1";
				ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider), false);
			}

			// If the node has no url attribute, Attributes returns null here. Initialize then
			// throws before any handler field is assigned.
			string url = node.Attributes["url"].Value;
			// GetObject makes no network call. A bad or unreachable url first fails inside
			// SubscribeToEvents, where adding a handler is a remote call.
			remoteDispatcher = (IQuavovelRemoteDispatcher)Activator.GetObject(typeof(IQuavovelRemoteDispatcher), url);
			proxy = new RemoteEventProxy();

			// Binding a delegate to a method of the transparent proxy is local. Each later
			// DynamicInvoke in SendQueued becomes one remote call.
			InterfaceConnectedHandler = new VoidHandler(remoteDispatcher.InterfaceConnected);
			BeginSessionHandler = new VoidHandler(remoteDispatcher.BeginSession);
			EndSessionHandler = new VoidHandler(remoteDispatcher.EndSession);
			EnableBillAcceptorHandler = new EnableBillAcceptorDelegateHandler(remoteDispatcher.EnableBillAcceptor);
			DisableBillAcceptorHandler = new VoidHandler(remoteDispatcher.DisableBillAcceptor);
			CreateRequestHandler = new ParameterizedHandler(remoteDispatcher.CreateRequest);
			PrintCheckHandler = new ParameterizedHandler(remoteDispatcher.PrintCheck);
			AcceptCardHandler = new AcceptCardDelegateHandler(remoteDispatcher.AcceptCard);
			CallSimpleDeviceHandler = new CallSimpleDeviceDelegateHandler(remoteDispatcher.CallSimpleDevice);
			ChargeCardHandler = new ChargeCardDelegateHandler(remoteDispatcher.ChargeCard);
			GetCardHandler = new VoidHandler(remoteDispatcher.GetCard);
			EjectCardHandler = new VoidHandler(remoteDispatcher.EjectCard);
			GetBalanceHandler = new VoidHandler(remoteDispatcher.GetBalance);

			// This call must follow the assignments above because it uses both remoteDispatcher
			// and proxy. If it throws, the exception leaves Initialize, but the handler fields are
			// already set.
			SubscribeToEvents();
		}

		/// <summary>
		/// These public events are raised only by the OnLocal methods below, which pass the
		/// arguments through unchanged.
		/// </summary>
		public event VoidHandler BillAcceptanceStarted;
		public event NamedStringHandler RequestCompleted;
		public event NamedStringHandler RequestError;
		public event VoidHandler Stop;
		public event BoolHandler Pause;
		public event BoolHandler Resume;
		public event BillAcceptedHandler BillAccepted;
		public event VoidHandler BillReturned;
		public event VoidHandler BillAcceptorError;
		public event VoidHandler CheckPrinted;
		public event VoidHandler PrinterError;
		public event ErrorHandler SettingsError;

		public event OperationDataHandler CardAccepted;
		public event OperationDataHandler CardCharged;
		public event StringResponseHandler CardEnabled;
		public event ErrorHandler CardAcceptorError;
		public event VoidHandler CardAuthorizationRequest;
		public event VoidHandler CardAcceptorReady;
		/// <summary>
		/// Raised from the dispatcher's CardValueResponse event through the proxy's
		/// LocalCardValueResponse.
		/// </summary>
		public event CardResultHandler CardResultResponse;

		public event NamedStringHandler SimpleDeviceSuccess;
		public event NamedStringHandler SimpleDeviceFailure;

		/// <summary>
		/// Each command returns at once; the commands reach the dispatcher one after another on a
		/// pool thread, in the order they were given (EnableBillAcceptor after BeginSession). A
		/// command that fails is logged, and the caller never sees its exception.
		/// </summary>
		public void InterfaceConnected() {
			Send(InterfaceConnectedHandler);
		}

		public void BeginSession() {
			Send(BeginSessionHandler);
		}

		public void EndSession() {
			Send(EndSessionHandler);
		}

		public void EnableBillAcceptor(string forbiddenNominals) {
			Send(EnableBillAcceptorHandler, forbiddenNominals);
		}

		public void DisableBillAcceptor() {
			Send(DisableBillAcceptorHandler);
		}

		public void CreateRequest(string type, string parameters) {
			Send(CreateRequestHandler, type, parameters);
		}

		public void PrintCheck(string type, string parameters) {
			Send(PrintCheckHandler, type, parameters);
		}

		public void CallSimpleDevice(string name, string parameters) {
			Send(CallSimpleDeviceHandler, name, parameters);
		}

		public void AcceptCard(int amount) {
			Send(AcceptCardHandler, amount);
		}

		public void GetBalance() {
			Send(GetBalanceHandler);
		}

		public void ChargeCard(int amount) {
			Send(ChargeCardHandler, amount);
		}

		public void GetCard() {
			Send(GetCardHandler);
		}

		public void EjectCard() {
			Send(EjectCardHandler);
		}

		/// <summary>
		/// Queues a command; the first one queued starts the pool thread that sends them all.
		/// </summary>
		private void Send(Delegate command, params object[] args) {
			// The enqueue and the count check share one lock. Without it, two callers could both
			// see a count of 1 and start two workers that send out of order.
			lock(commands) {
				commands.Enqueue(new object[] { command, args });
				// A count of 1 means the queue was empty before this item, because a running
				// worker keeps its current item at the head until it finishes. Example:
				// BeginSession is queued, the count is 1 and a worker starts. EnableBillAcceptor
				// is then queued, the count is 2 and no second worker starts.
				if(commands.Count == 1)
					ThreadPool.QueueUserWorkItem(new WaitCallback(SendQueued));
			}
		}

		/// <summary>
		/// Sends queued commands one at a time, oldest first, and returns when the queue is empty.
		/// </summary>
		private void SendQueued(object state) {
			while(true) {
				object[] item;
				lock(commands) {
					// The worker peeks instead of dequeuing, so the count stays at least 1 while
					// this command is in flight and Send starts no second worker.
					item = (object[])commands.Peek();
				}
				// The lock is released during the call, so a slow or hanging remote call does not
				// block Send. Callers keep queuing behind it.
				try {
					((Delegate)item[0]).DynamicInvoke((object[])item[1]);
				}
				catch(Exception e) {
					// DynamicInvoke wraps an exception thrown by the target in a
					// TargetInvocationException, so the logged exception carries the real error as
					// its inner exception. The failed command is still dequeued below, and sending
					// continues with the next one.
					log.Error("Ошибка вызова команды.", e);
				}
				lock(commands) {
					// The dequeue and the empty check happen under the same lock that Send takes.
					// Either this worker sees a newly queued item and loops, or it returns first,
					// and Send then sees a count of 1 and starts a new worker. Continuing the
					// example: BeginSession is dequeued leaving 1, so the worker loops;
					// EnableBillAcceptor is dequeued leaving 0, so it returns.
					commands.Dequeue();
					if(commands.Count == 0)
						return;
				}
			}
		}

		#endregion

		#region Event members

		/// <summary>
		/// Wires the first hop, dispatcher events to proxy handlers, and then the second hop, proxy
		/// Local events to the OnLocal methods. Each += on remoteDispatcher is a remote call and
		/// can throw a remoting exception.
		/// </summary>
		private void SubscribeToEvents() {
			remoteDispatcher.BillAcceptanceStarted += proxy.BillAcceptanceStartedHandler;
			remoteDispatcher.RequestCompleted += proxy.RequestCompletedHandler;
			remoteDispatcher.RequestError += proxy.RequestErrorHandler;
			remoteDispatcher.Stop += proxy.StopHandler;
			remoteDispatcher.Pause += proxy.PauseHandler;
			remoteDispatcher.Resume += proxy.ResumeHandler;
			remoteDispatcher.BillAccepted += proxy.BillAcceptedHandler;
			remoteDispatcher.BillReturned += proxy.BillReturnedHandler;
			remoteDispatcher.CheckPrinted += proxy.CheckPrintedHandler;
			remoteDispatcher.PrinterError += proxy.PrinterErrorHandler;
			remoteDispatcher.SettingsError += proxy.SettingsErrorHandler;
			remoteDispatcher.BillAcceptorError += proxy.BillAcceptorErrorHandler;
			remoteDispatcher.CardAccepted += proxy.CardAcceptedHandler;
			remoteDispatcher.CardCharged += proxy.CardChargedHandler;
			// The dispatcher's CardValueResponse is attached to the proxy's
			// CardValueReponseHandler, spelled as it stands.
			remoteDispatcher.CardValueResponse += proxy.CardValueReponseHandler;
			remoteDispatcher.CardAcceptorError += proxy.CardAcceptorErrorHandler;
			remoteDispatcher.CardAuthorizationRequest += proxy.CardAuthorizationRequestHandler;
			remoteDispatcher.CardEnabled += proxy.CardEnabledHandler;
			remoteDispatcher.CardAcceptorReady += proxy.CardAcceptorReadyHandler;

			remoteDispatcher.SimpleDeviceSuccess += proxy.SimpleDeviceSuccessHandler;
			remoteDispatcher.SimpleDeviceFailure += proxy.SimpleDeviceFailureHandler;

			// These subscriptions are local. From here on, each dispatcher event reaches the
			// matching OnLocal method.
			proxy.LocalCardValueResponse += OnLocalCardValueResponse;
			proxy.LocalBillAcceptanceStarted += OnLocalBillAcceptanceStarted;
			proxy.LocalRequestCompleted += OnLocalRequestCompleted;
			proxy.LocalRequestError += OnLocalRequestError;
			proxy.LocalStop += OnLocalStop;
			proxy.LocalPause += OnLocalPause;
			proxy.LocalResume += OnLocalResume;
			proxy.LocalBillAccepted += OnLocalBillAccepted;
			proxy.LocalBillReturned += OnLocalBillReturned;
			proxy.LocalCheckPrinted += OnLocalCheckPrinted;
			proxy.LocalPrinterError += OnLocalPrinterError;
			proxy.LocalSettingsError += OnLocalSettingsError;
			proxy.LocalBillAcceptorError += OnLocalBillAcceptorError;
			proxy.LocalCardAccepted += OnLocalCardAccepted;
			proxy.LocalCardCharged += OnLocalCardCharged;
			proxy.LocalCardAuthorizationRequest += OnLocalCardAuthorizationRequest;
			proxy.LocalCardAcceptorError += OnLocalCardAcceptorError;
			proxy.LocalCardEnabled += OnLocalCardEnabled;
			proxy.LocalCardAcceptorReady += OnLocalCardAcceptorReady;

			proxy.LocalSimpleDeviceSuccess += OnLocalSimpleDeviceSuccess;
			proxy.LocalSimpleDeviceFailure += OnLocalSimpleDeviceFailure;
		}

		/// <summary>
		/// Every OnLocal method follows the same pattern. It logs at debug level when enabled,
		/// raises its public event if there are subscribers, and otherwise logs a warning and drops
		/// the event.
		/// </summary>
		private void OnLocalBillAcceptanceStarted() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalBillAcceptanceStarted.");
			}
			if(BillAcceptanceStarted != null) {
				BillAcceptanceStarted();
			}
			else {
				log.Warn("На событие BillAcceptanceStarted никто не подписан!");
			}
		}

		/// <summary>
		/// The request name and response strings are passed to RequestCompleted in the order
		/// received.
		/// </summary>
		private void OnLocalRequestCompleted(string requestName, string response) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalRequestCompleted.");
			}
			if(RequestCompleted != null) {
				RequestCompleted(requestName, response);
			}
			else {
				log.Warn("На событие RequestCompleted никто не подписан!");
			}
		}

		private void OnLocalRequestError(string requestName, string response) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalRequestError.");
			}
			if(RequestError != null) {
				RequestError(requestName, response);
			}
			else {
				log.Warn("На событие RequestError никто не подписан!");
			}
		}

		private void OnLocalStop() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalStop.");
			}
			if(Stop != null) {
				Stop();
			}
			else {
				log.Warn("На событие Stop никто не подписан!");
			}
		}

		/// <summary>
		/// The isPrinterAvailable flag is passed to Pause unchanged. OnLocalResume does the same
		/// for Resume.
		/// </summary>
		private void OnLocalPause(bool isPrinterAvailable) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalPause.");
			}
			if(Pause != null) {
				Pause(isPrinterAvailable);
			}
			else {
				log.Warn("На событие Pause никто не подписан!");
			}
		}

		private void OnLocalResume(bool isPrinterAvailable) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalResume.");
			}
			if(Resume != null) {
				Resume(isPrinterAvailable);
			}
			else {
				log.Warn("На событие Resume никто не подписан!");
			}
		}

		/// <summary>
		/// The nominal reported by the dispatcher reaches BillAccepted unchanged. No conversion or
		/// check is applied here.
		/// </summary>
		private void OnLocalBillAccepted(int nominal) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalBillAccepted.");
			}
			if(BillAccepted != null) {
				BillAccepted(nominal);
			}
			else {
				log.Warn("На событие BillAccepted никто не подписан!");
			}
		}

		private void OnLocalBillAcceptorError() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalBillAcceptorError.");
			}
			if(BillAcceptorError != null) {
				BillAcceptorError();
			}
			else {
				log.Warn("На событие BillAcceptorError никто не подписан!");
			}
		}

		private void OnLocalCheckPrinted() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalCheckPrinted.");
			}
			if(CheckPrinted != null) {
				CheckPrinted();
			}
			else {
				log.Warn("На событие CheckPrinted никто не подписан!");
			}
		}

		private void OnLocalPrinterError() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalPrinterError.");
			}
			if(PrinterError != null) {
				PrinterError();
			}
			else {
				log.Warn("На событие PrinterError никто не подписан!");
			}
		}

		/// <summary>
		/// The description string is passed to SettingsError unchanged, through the same
		/// ErrorHandler type that CardAcceptorError uses.
		/// </summary>
		private void OnLocalSettingsError(string description) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalSettingsError.");
			}
			if(SettingsError != null) {
				SettingsError(description);
			}
			else {
				log.Warn("На событие SettingsError никто не подписан!");
			}
		}

		private void OnLocalBillReturned() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalBillReturned.");
			}
			if(BillReturned != null) {
				BillReturned();
			}
			else {
				log.Warn("На событие BillReturned никто не подписан!");
			}
		}


		/// <summary>
		/// The cardId and operationId order matches the OperationDataHandler signature shared with
		/// CardAccepted.
		/// </summary>
		private void OnLocalCardCharged(string cardId, string operationId) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalCardCharged.");
			}
			if(CardCharged != null) {
				CardCharged(cardId, operationId);
			}
			else {
				log.Warn("На событие CardCharged никто не подписан!");
			}
		}

		private void OnLocalCardAccepted(string cardId, string operationId) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalCardAccepted.");
			}
			if(CardAccepted != null) {
				CardAccepted(cardId, operationId);
			}
			else {
				log.Warn("На событие CardAccepted никто не подписан!");
			}
		}

		/// <summary>
		/// The card id is passed to CardEnabled, which is typed as a StringResponseHandler.
		/// </summary>
		private void OnLocalCardEnabled(string cardId) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalCardEnabled.");
			}
			if(CardEnabled != null) {
				CardEnabled(cardId);
			}
			else {
				log.Warn("На событие CardEnabled никто не подписан!");
			}
		}

		/// <summary>
		/// The debug text here names the method itself, unlike the other handlers, which name the
		/// Local event.
		/// </summary>
		private void OnLocalCardAuthorizationRequest() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие OnLocalCardAuthorizationRequest.");
			}
			if(CardAuthorizationRequest != null) {
				CardAuthorizationRequest();
			}
			else {
				log.Warn("На событие CardAuthorizationRequest никто не подписан!");
			}
		}

		private void OnLocalCardAcceptorError(string description) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalCardAcceptorError.");
			}
			if(CardAcceptorError != null) {
				CardAcceptorError(description);
			}
			else {
				log.Warn("На событие CardAcceptorError никто не подписан!");
			}
		}

		private void OnLocalCardAcceptorReady() {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalCardAcceptorReady.");
			}
			if(CardAcceptorReady != null) {
				CardAcceptorReady();
			}
			else {
				log.Warn("На событие CardAcceptorReady никто не подписан!");
			}
		}


		/// <summary>
		/// Success and failure of a simple device come through separate events, each carrying the
		/// device name and a message.
		/// </summary>
		private void OnLocalSimpleDeviceSuccess(string deviceName, string message) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalSimpleDeviceSuccess.");
			}
			if(SimpleDeviceSuccess != null) {
				SimpleDeviceSuccess(deviceName, message);
			}
			else {
				log.Warn("На событие SimpleDeviceSuccess никто не подписан!");
			}
		}

		private void OnLocalSimpleDeviceFailure(string deviceName, string message) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalSimpleDeviceFailure.");
			}
			if(SimpleDeviceFailure != null) {
				SimpleDeviceFailure(deviceName, message);
			}
			else {
				log.Warn("На событие SimpleDeviceFailure никто не подписан!");
			}
		}

		/// <summary>
		/// This handler is where the dispatcher's CardValueResponse becomes the public
		/// CardResultResponse, with the integer result passed through unchanged.
		/// </summary>
		private void OnLocalCardValueResponse(string cardId, int result) {
			if(log.IsDebugEnabled) {
				log.Debug("Событие LocalCardValueResponse.");
			}
			if(CardResultResponse != null) {
				CardResultResponse(cardId, result);
			}
			else {
				log.Warn("На событие CardResultResponse никто не подписан!");
			}
		}

		#endregion

		#region Remote call handlers' delegates

		/// <summary>
		/// These delegate types match the parameter lists of the dispatcher methods bound in
		/// Initialize. A delegate can only be created over a method with a matching signature, and
		/// the shared VoidHandler cannot carry these arguments.
		/// </summary>
		private delegate void EnableBillAcceptorDelegateHandler(string forbiddenNominals);

		/// <summary>
		/// CreateRequest and PrintCheck both take a type and a parameters string, so they share
		/// this one type.
		/// </summary>
		private delegate void ParameterizedHandler(string type, string parameters);

		private delegate void AcceptCardDelegateHandler(int amount);

		private delegate void CallSimpleDeviceDelegateHandler(string name, string parameters);

		private delegate void ChargeCardDelegateHandler(int amount);

		#endregion

	}
}
