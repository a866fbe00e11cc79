/*
 * Relays notifications about stopping, pausing, requests, bills, cards, printing, settings and
 * simple devices from callers of its public handler methods to local event subscribers. As a
 * MarshalByRefObject, an instance can be handed across a remoting boundary by reference, so calls
 * made on the other side run on this object. Each notification pairs a private delegate field, an
 * event whose add and remove accessors lock the instance, and a handler method. That method logs,
 * then invokes the delegate if anyone is subscribed, or else logs a warning and drops the call.
 * Subscribers must attach before the matching handler is called, because nothing is queued. The
 * lease override keeps the object reachable for as long as its host runs.
 */
using log4net;

using System;
using System.Reflection;
using System.Runtime.CompilerServices;


namespace SybeTia
{
    /// <summary>
    /// Holds no state besides the subscriber lists and the shared static logger. Every handler
    /// method follows the same check, invoke or warn pattern. A new notification therefore needs a
    /// field, an event with the same synchronized accessors, and a handler method.
    /// </summary>
    public class RemoteEventProxy : MarshalByRefObject
    {
          // Объявление события
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Null while nobody is subscribed. Adding or removing a delegate replaces this field with
        /// a new invocation list and leaves the old list unchanged.
        /// </summary>
        private VoidRemotingHandler _localStop;
        /// <summary>
        /// Explicit accessors are used so that subscription changes go through the locked add and
        /// remove below instead of the default field-like event code.
        /// </summary>
        public event VoidRemotingHandler LocalStop
        {
            // On an instance accessor, Synchronized locks this object. Two threads subscribing at
            // once therefore cannot both read the old list and lose one of the additions.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localStop += value; }
            // Removing a delegate that was never added leaves the list as it was. Removing the
            // last one sets the field back to null, which makes StopHandler log its warning again.
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localStop -= value; }
        }
           // Объявление события
        private NamedStringRemotingHandler _localRequestCompleted;
        /// <summary>
        /// Pairs with LocalRequestError: both use the same delegate type and receive a request name
        /// and a response string. RequestCompletedHandler and RequestErrorHandler forward these
        /// unchanged.
        /// </summary>
        public event NamedStringRemotingHandler LocalRequestCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localRequestCompleted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localRequestCompleted -= value; }
        }

           // Объявление события
        private NamedStringRemotingHandler _localRequestError;
        public event NamedStringRemotingHandler LocalRequestError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localRequestError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localRequestError -= value; }
        }
        //Стартовал прием купюр
        private VoidRemotingHandler _localBillAcceptanceStarted;
        /// <summary>
        /// Uses the parameterless delegate type, so subscribers learn only that the notification
        /// happened and get no further data.
        /// </summary>
        public event VoidRemotingHandler LocalBillAcceptanceStarted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localBillAcceptanceStarted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localBillAcceptanceStarted -= value; }
        }
          // Объявление события
        private BoolRemotingHandler _localPause;
        /// <summary>
        /// Subscribers receive the bool passed to PauseHandler. LocalResume uses the same delegate
        /// type and gets the bool from ResumeHandler the same way.
        /// </summary>
        public event BoolRemotingHandler LocalPause
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localPause += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localPause -= value; }
        }

        private BoolRemotingHandler _localResume;
        public event BoolRemotingHandler LocalResume
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localResume += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localResume -= value; }
        }

        //Произошла ошибка обработки параметров
        private ErrorRemotingHandler _localSettingsError;
        /// <summary>
        /// Shares its delegate type with LocalCardAcceptorError. Both forward a single description
        /// string from their handler methods.
        /// </summary>
        public event ErrorRemotingHandler LocalSettingsError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localSettingsError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localSettingsError -= value; }
        }

        //Чек напечатан
       private VoidRemotingHandler _localCheckPrinted;
       public event VoidRemotingHandler LocalCheckPrinted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCheckPrinted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCheckPrinted -= value; }
        }
        //Ошибка принтера
        private VoidRemotingHandler _localPrinterError;
        public event VoidRemotingHandler LocalPrinterError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localPrinterError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localPrinterError -= value; }
        }

        //Купюра принята
        private BillAcceptedRemotingHandler _localBillAccepted;
        /// <summary>
        /// Each subscriber gets the int that BillAcceptedHandler was called with. For example, a
        /// call with 500 hands 500 to every subscriber with no conversion.
        /// </summary>
        public event BillAcceptedRemotingHandler LocalBillAccepted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localBillAccepted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localBillAccepted -= value; }
        }


        //Купюра была возвращена
        private VoidRemotingHandler _localBillReturned;
        public event VoidRemotingHandler LocalBillReturned
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localBillReturned += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localBillReturned -= value; }
        }

        //Произошла ошибка купюроприемника
        private VoidRemotingHandler _localBillAcceptorError;
        public event VoidRemotingHandler LocalBillAcceptorError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localBillAcceptorError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localBillAcceptorError -= value; }
        }

        //Карта принята
        private OperationResponseRemotingHandler _localCardAccepted;
        /// <summary>
        /// Shares its delegate type with LocalCardCharged. Both pass a card id and an operation id,
        /// in that order.
        /// </summary>
        public event OperationResponseRemotingHandler LocalCardAccepted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCardAccepted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCardAccepted -= value; }
        }

        //Карта zacharjena
        private OperationResponseRemotingHandler _localCardCharged;
        public event OperationResponseRemotingHandler LocalCardCharged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCardCharged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCardCharged -= value; }
        }

        //Карта vozvrashena
        private StringResponseRemotingHandler _localCardEnabled;
        /// <summary>
        /// Forwards only the card id string given to CardEnabledHandler.
        /// </summary>
        public event StringResponseRemotingHandler LocalCardEnabled
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCardEnabled += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCardEnabled -= value; }
        }

        //Нужно авторизовать карту пользователя
        private VoidRemotingHandler _localCardAuthorizationRequest;
        public event VoidRemotingHandler LocalCardAuthorizationRequest
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCardAuthorizationRequest += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCardAuthorizationRequest -= value; }
        }

        //Произошла ошибка картоприемника
        private ErrorRemotingHandler _localCardAcceptorError;
        public event ErrorRemotingHandler LocalCardAcceptorError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCardAcceptorError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCardAcceptorError -= value; }
        }

        //Карта принята и не требует имиджевую карту
        private VoidRemotingHandler _localCardAcceptorReady;
        public event VoidRemotingHandler LocalCardAcceptorReady
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCardAcceptorReady += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCardAcceptorReady -= value; }
        }

        //Ответ на CardValueRequest
        private CardResultRemotingHandler _localCardValueResponse;
        /// <summary>
        /// Receives the card id and int result given to CardValueReponseHandler.
        /// </summary>
        public event CardResultRemotingHandler LocalCardValueResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localCardValueResponse += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localCardValueResponse -= value; }
        }
        
        // Объявление события
        private NamedStringRemotingHandler _localSimpleDeviceSuccess;
        /// <summary>
        /// LocalSimpleDeviceSuccess and LocalSimpleDeviceFailure both carry a device name followed
        /// by a message. Subscribers can tell devices apart only by that name.
        /// </summary>
        public event NamedStringRemotingHandler LocalSimpleDeviceSuccess
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localSimpleDeviceSuccess += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localSimpleDeviceSuccess -= value; }
        }

        // Объявление события
        private NamedStringRemotingHandler _localSimpleDeviceFailure;
        public event NamedStringRemotingHandler LocalSimpleDeviceFailure
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _localSimpleDeviceFailure += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _localSimpleDeviceFailure -= value; }
        }

        # region Методы проверки подписок на события
        /// <summary>
        /// A multicast delegate runs its subscribers in the order they were added. If one throws,
        /// the later ones are skipped and the exception returns to the caller of StopHandler.
        /// </summary>
        public void StopHandler()
           {
           // Checking IsDebugEnabled first skips the Debug call entirely when debug logging is off
           // for this logger.
           if (log.IsDebugEnabled) log.Debug("Вызван обработчик StopHandler.");
            // With no subscriber, the stop notification is only logged as a warning and lost. It
            // is not stored for a handler that subscribes later.
            if (_localStop != null) _localStop();
            else log.Warn("Ошибка: на событие LocalStop никто не подписан!");
        }

        /// <summary>
        /// Passes isPrinterAvailable through as received, so subscribers see exactly the true or
        /// false the caller sent.
        /// </summary>
        public void PauseHandler(bool isPrinterAvailable)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик PauseHandler.");
            // A null field means no subscriber. The bool is then discarded and only the warning
            // remains in the log.
            if (_localPause != null) _localPause(isPrinterAvailable);
            else log.Warn("Ошибка: на событие LocalPause никто не подписан!");
        }

        public void ResumeHandler(bool isPrinterAvailable)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик ResumeHandler.");
            if (_localResume != null) _localResume(isPrinterAvailable);
            else log.Warn("Ошибка: на событие LocalResume никто не подписан!");
        }

        /// <summary>
        /// requestName and response are not checked, so null or empty strings reach subscribers as
        /// they are.
        /// </summary>
        public void RequestCompletedHandler(string requestName, string response)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик RequestCompletedHandler.");
            if (_localRequestCompleted != null) _localRequestCompleted(requestName, response);
            else log.Warn("Ошибка: на событие LocalRequestCompleted никто не подписан!");
        }

        public void RequestErrorHandler(string requestName, string response)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик RequestErrorHandler.");
            // Uses the same argument order as RequestCompletedHandler: the request name first,
            // then the response text.
            if (_localRequestError != null) _localRequestError(requestName, response);
            else log.Warn("Ошибка: на событие LocalRequestError никто не подписан!");
        }

        //Cтартовал прием купюр
        public void BillAcceptanceStartedHandler()
        {
             if (log.IsDebugEnabled) log.Debug("Вызван обработчик BillAcceptanceStartedHandler.");
            // Subscribers added during this call are not run by it, because the invocation list in
            // the field at call time is the one invoked.
            if (_localBillAcceptanceStarted != null) _localBillAcceptanceStarted();
            else log.Warn("Ошибка: на событие LocalBillAcceptanceStarted никто не подписан!");
        }

        //Чек напечатан
        public void CheckPrintedHandler()
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик CheckPrintedHandler.");
            if (_localCheckPrinted != null) _localCheckPrinted();
            else log.Warn("Ошибка: на событие LocalCheckPrinted никто не подписан!");
        }

        //Ошибка принтера
        public void PrinterErrorHandler()
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик PrinterErrorHandler.");
            // Like the other parameterless handlers, this one carries no error detail. Subscribers
            // get only the fact that it was called.
            if (_localPrinterError != null) _localPrinterError();
            else log.Warn("Ошибка: на событие LocalPrinterError никто не подписан!");
        }

        //Купюра принята
        public void BillAcceptedHandler(int nominal)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик BillAcceptedHandler.");
            // A method subscribed twice is called twice. For example, one call with 100 and a
            // doubled subscription yields two calls with 100 on that method.
            if (_localBillAccepted != null) _localBillAccepted(nominal);
            else log.Warn("Ошибка: на событие LocalBillAccepted никто не подписан!");
        }

        //Купюра была возвращена
        public void BillReturnedHandler()
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик BillReturnedHandler.");
            if (_localBillReturned != null) _localBillReturned();
            else log.Warn("Ошибка: на событие LocalBillReturned никто не подписан!");
        }

        //Карта принята
        public void CardAcceptedHandler(string cardId, string operationId)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик CardAcceptedHandler.");
            // cardId goes first and operationId second. Swapping them at the call site would not
            // be caught, since both are strings.
            if (_localCardAccepted != null) _localCardAccepted(cardId, operationId);
            else log.Warn("Ошибка: на событие LocalCardAccepted никто не подписан!");
        }

        //Произошла ошибка картоприемника
        public void CardAcceptorErrorHandler(string description)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик CardAcceptorErrorHandler.");
            // The description string is forwarded unchanged, so null or empty text reaches
            // subscribers as is.
            if (_localCardAcceptorError != null) _localCardAcceptorError(description);
            else log.Warn("Ошибка: на событие LocalCardAcceptorError никто не подписан!");
        }

        //Нужно авторизовать карту пользователя
        public void CardAuthorizationRequestHandler()
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик CardAuthorizationRequestHandler.");
            if (_localCardAuthorizationRequest != null) _localCardAuthorizationRequest();
            else log.Warn("Ошибка: на событие LocalCardAuthorizationRequest никто не подписан!");
        }

        //Карта заряжена
        public void CardChargedHandler(string cardId, string operationId)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик CardChargedHandler.");
            // Same argument order as CardAcceptedHandler: cardId, then operationId.
            if (_localCardCharged != null) _localCardCharged(cardId, operationId);
            else log.Warn("Ошибка: на событие LocalCardCharged никто не подписан!");
        }

        //Карта возвращена
        public void CardEnabledHandler(string cardId)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик CardEnabledHandler.");
            // Only the card id is passed on. A subscriber that needs other data must hold it from
            // an earlier notification.
            if (_localCardEnabled != null) _localCardEnabled(cardId);
            else log.Warn("Ошибка: на событие LocalCardEnabled никто не подписан!");
        }

        //Карта принята и не требует имиджевог копризнака
        public void CardAcceptorReadyHandler()
        {
           if (log.IsDebugEnabled) log.Debug("Вызван обработчик CardAcceptorReadyHandler.");
            // No arguments are forwarded. The call only tells subscribers that the ready
            // notification occurred.
            if (_localCardAcceptorReady != null) _localCardAcceptorReady();
            else log.Warn("Ошибка: на событие LocalCardAcceptorReady никто не подписан!");
        }


        //Ответ на CardValueRequest
        public void CardValueReponseHandler(string cardId, int result)
        {
             if (log.IsDebugEnabled) log.Debug("Вызван обработчик ValueReponseHandler.");
            // result is passed as received. No range is checked here, so zero or negative values
            // reach subscribers unchanged.
            if (_localCardValueResponse != null) _localCardValueResponse(cardId, result);
            else log.Warn("Ошибка: на событие LocalCardValueResponse никто не подписан!");
        }

        //Произошла ошибка обработки параметров
        public void SettingsErrorHandler(string description)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик SettingsErrorHandler.");
            // Forwards the description to LocalSettingsError subscribers. With none attached, the
            // description is not logged, only the warning text.
            if (_localSettingsError != null) _localSettingsError(description);
            else log.Warn("Ошибка: на событие LocalSettingsError никто не подписан!");
        }

        //Произошла ошибка купюроприемника
        public void BillAcceptorErrorHandler()
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик BillAcceptorErrorHandler.");
            // Without a subscriber the error notification ends here as a log warning. The caller
            // is not told that nobody handled it.
            if (_localBillAcceptorError != null) _localBillAcceptorError();
            else log.Warn("Ошибка: на событие LocalBillAcceptorError никто не подписан!");
        }

        //Простое устройство успешно выполнило операцию
        public void SimpleDeviceSuccessHandler(string deviceName, string message)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик SimpleDeviceSuccessHandler.");
            // An exception thrown by a subscriber is not caught here and propagates to whoever
            // called SimpleDeviceSuccessHandler.
            if (_localSimpleDeviceSuccess != null) _localSimpleDeviceSuccess(deviceName, message);
            else log.Warn("Ошибка: на событие LocalSimpleDeviceSuccess никто не подписан.");
        }

        //Произошла ошибка при работе с простым устройством
        public void SimpleDeviceFailureHandler(string deviceName, string message)
        {
            if (log.IsDebugEnabled) log.Debug("Вызван обработчик SimpleDeviceFailureHandler.");
            // deviceName and message go to subscribers in that order, matching
            // SimpleDeviceSuccessHandler.
            if (_localSimpleDeviceFailure != null) _localSimpleDeviceFailure(deviceName, message);
            else log.Warn("Ошибка: на событие LocalSimpleDeviceFailure никто не подписан.");
        }
        #endregion

        /// <summary>
        /// Returning null gives the remoting lease no expiry. The object is therefore not
        /// disconnected after the default idle lifetime and stays reachable until its host shuts
        /// down or disconnects it.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }
    }
}
