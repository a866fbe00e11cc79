/*
 * Turns notifications from an external connector into script events. The constructor subscribes
 * one handler per connector event. Each handler first moves itself onto the form's thread through
 * OnFormThread, then writes the event's data into fixed sys_ variables. Only after that does it
 * ask the handler pool to process the matching event, so scripts triggered by it read the fresh
 * values. Request and simple-device results take another path: their event name is looked up per
 * type or device, the data goes through ProcessNamedStringEvent, and a registered callback, if
 * any, runs after the event.
 */
using System;
using System.ComponentModel;
using log4net;
using System.Reflection;
using Pinicola.Activity;
using Pinicola.Activity.Variables;
using PinicolaInterface;

namespace Pinicola.Activity
{
    /// <summary>
    /// Обработчик событий от PinicolaConnector.
    /// </summary>
    internal class ExternalListener
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Events with fixed names, created once and shared by every instance. The handler pool
        /// receives the same object each time a given notification arrives.
        /// </summary>
        private static readonly Event billAcceptanceStartedEvent = new Event("sys_BillAcceptanceStarted");
        private static readonly Event billAcceptedEvent = new Event("sys_BillAccepted");
        private static readonly Event checkPrintedEvent = new Event("sys_CheckPrinted");
        private static readonly Event pauseEvent = new Event("sys_Pause");
        private static readonly Event stopEvent = new Event("sys_Stop");
        private static readonly Event resumeEvent = new Event("sys_Resume");

        /// <summary>
        /// Error and bill-return events. The settings and card acceptor errors also carry their
        /// description in sys_ErrorDescription.
        /// </summary>
        private static readonly Event printerErrorEvent = new Event("sys_PrinterError");
        private static readonly Event settingsErrorEvent = new Event("sys_SettingsError");
        private static readonly Event billAcceptorErrorEvent = new Event("sys_BillAcceptorError");
        private static readonly Event billReturnedEvent = new Event("sys_BillReturned");

        /// <summary>
        /// Card events. The handlers below store the card id, operation id or balance in sys_
        /// variables before processing them.
        /// </summary>
        private static readonly Event cardAcceptedEvent = new Event("sys_CardAccepted");
        private static readonly Event cardAcceptorErrorEvent = new Event("sys_CardAcceptorError");
        private static readonly Event cardAuthorizationRequestEvent = new Event("sys_CardAuthorizationRequest");
        private static readonly Event cardChargedEvent = new Event("sys_CardCharged");
        private static readonly Event cardEnabledEvent = new Event("sys_CardEnabled");
        private static readonly Event cardAcceptorReadyEvent = new Event("sys_CardAcceptorReady");
        private static readonly Event cardValueResponseEvent = new Event("sys_CardValueResponse");

        /// <summary>
        /// Пул обработчиков.
        /// </summary>
        private HandlersPool handlersPool;
        /// <summary>
        /// Пул переменных.
        /// </summary>
        private VariableManager variableManager;
        /// <summary>
        /// Менеджер запросов.
        /// </summary>
        private RequestManager requestManager;
        /// <summary>
        /// Менеджер простых устройств.
        /// </summary>
        private SimpleDeviceManager simpleDeviceManager;
        #region - Регулярное выражение -

        /// <summary>
        /// Регулярное выражение для поиска parameterId = пробелы int_value пробелы
        /// </summary>
        private readonly System.Text.RegularExpressions.Regex regexCardId = 
            new System.Text.RegularExpressions.Regex(@"id\s*=\s*\d+\s*");
        
        #endregion

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="ExternalListener"/>.
        /// </summary>
        /// <param name="pinicolaInterface">внешний обработчик событий.</param>
        /// <param name="handlersPool">Пул обработчиков.</param>
        /// <param name="variableManager">Пул переменных.</param>
        /// <param name="requestManager">Менеджер запросов.</param>
        /// <param name="simpleDeviceManager">Менеджер простых устройств.</param>
        public ExternalListener(IPinicolaInterface pinicolaInterface, HandlersPool handlersPool, 
            VariableManager variableManager, RequestManager requestManager, 
            SimpleDeviceManager simpleDeviceManager)
        {
            // The managers are stored before the null check. A listener built without a connector
            // still holds them but receives no notifications.
            this.handlersPool = handlersPool;
            this.variableManager = variableManager;
            this.requestManager = requestManager;
            this.simpleDeviceManager = simpleDeviceManager;

            // No transport is loaded when the configuration names no assembly.
            if (pinicolaInterface == null)
            {
                return;
            }

            // Добавляем себя в обработчик всех событий.
            pinicolaInterface.BillAcceptanceStarted +=
                new VoidHandler(this.OnBillAcceptanceStarted);
            // Each subscription pairs a connector event with a handler of the same delegate type.
            // The same delegate type is passed again to OnFormThread inside that handler.
            pinicolaInterface.BillAccepted +=
                new BillAcceptedHandler(this.OnBillAccepted);
            // Events with no data use VoidHandler. The others use a delegate whose parameters
            // match what the handler stores.
            pinicolaInterface.BillAcceptorError +=
                new VoidHandler(this.OnBillAcceptorError);
            pinicolaInterface.CheckPrinted += 
                new VoidHandler(this.OnCheckPrinted);
            pinicolaInterface.PrinterError +=
                new VoidHandler(this.OnPrinterError);
            pinicolaInterface.SettingsError +=
                new ErrorHandler(this.OnSettingsError);
            // Request results use NamedStringHandler, carrying the request type and the response
            // text.
            pinicolaInterface.RequestCompleted +=
                new NamedStringHandler(this.OnRequestCompleted);
            pinicolaInterface.RequestError +=
                new NamedStringHandler(this.OnRequestError);
            // Pause and Resume share BoolHandler, and both carry printer availability.
            pinicolaInterface.Pause +=
                new BoolHandler(this.OnPause);
            pinicolaInterface.Stop +=
                new VoidHandler(this.OnStop);
            pinicolaInterface.Resume +=
                new BoolHandler(this.OnResume);
            pinicolaInterface.BillReturned +=
                new VoidHandler(this.OnBillReturned);

            // Card acceptor notifications. CardResultResponse is routed to OnCardValueResponse and
            // raises sys_CardValueResponse.
            pinicolaInterface.CardAcceptorError +=
                new ErrorHandler(this.OnCardAcceptorError);
            pinicolaInterface.CardAccepted +=
                new OperationDataHandler(this.OnCardAccepted);
            pinicolaInterface.CardCharged +=
                new OperationDataHandler(this.OnCardCharged);
            pinicolaInterface.CardEnabled += 
                new StringResponseHandler(this.OnCardEnabled);
            pinicolaInterface.CardAuthorizationRequest +=
                new VoidHandler(this.OnCardAuthorizationRequest);
            pinicolaInterface.CardResultResponse +=
                new CardResultHandler(this.OnCardValueResponse);
            pinicolaInterface.CardAcceptorReady +=
                new VoidHandler(this.OnCardAcceptorReady);
            // Simple device results have no fixed event. The device manager names the event per
            // device inside the handlers.
            pinicolaInterface.SimpleDeviceSuccess +=
                new NamedStringHandler(this.OnSimpleDeviceSuccess);
            pinicolaInterface.SimpleDeviceFailure +=
                new NamedStringHandler(this.OnSimpleDeviceFailure);
        }
        
        #region [ Обработчики пришедших событий //////////////////////////////////////////////////////////////// ]

        /// <summary>
        /// Вызывается при начале принятия купюры.
        /// </summary>
        private void OnBillAcceptanceStarted()
        {
            // When called on a connector thread, OnFormThread re-runs this same method
            // synchronously on the form's thread and returns true. The rest of the body therefore
            // runs once, in the re-entered call where no invoke is required.
            if (OnFormThread(new VoidHandler(this.OnBillAcceptanceStarted))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnBillAcceptanceStarted.");
            }
            
            try
            {
                this.handlersPool.Process(billAcceptanceStartedEvent);
            }
            catch (Exception ex)
            {
                // Each handler logs failures and rethrows them to its caller instead of swallowing
                // them, so a failing script also fails the notification that triggered it.
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }


        /// <summary>
        /// Вызывается при принятии купюры.
        /// </summary>
        /// <param name="nominal">Номинал купюры.</param>
        private void OnBillAccepted(int nominal)
        {
            // The nominal is passed on as the single invoke argument, matching the one parameter
            // of BillAcceptedHandler.
            if (OnFormThread(new BillAcceptedHandler(this.OnBillAccepted), nominal)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnBillAccepted.");
            }
            
            try
            {
                Variable variable;
                // sys_BillNominal must exist before the first bill arrives; a failed lookup lands
                // in the catch below. A nominal of 100 is stored as the string "100".
                variable = variableManager.GetVariable("sys_BillNominal");
                variable.FromString(nominal.ToString());
                // Processing comes after the write, so handlers of sys_BillAccepted see the
                // current nominal.
                this.handlersPool.Process(billAcceptedEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при ошибке при работе с купюроприёмником.
        /// </summary>
        private void OnBillAcceptorError()
        {
            // Bill acceptor errors carry no description, unlike card acceptor and settings errors.
            if (OnFormThread(new VoidHandler(this.OnBillAcceptorError))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnBillAcceptorError.");
            }
            
            try
            {
                this.handlersPool.Process(billAcceptorErrorEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при выполнении команды печати.
        /// </summary>
        private void OnCheckPrinted()
        {
            // Print completion carries no data, so only sys_CheckPrinted is processed.
            if (OnFormThread(new VoidHandler(this.OnCheckPrinted))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCheckPrinted.");
            }
            
            try
            {
                this.handlersPool.Process(checkPrintedEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Called when the connector reports a completed request of the given type. The response
        /// text is exposed to scripts and then handed to the type's success callback.
        /// </summary>
        private void OnRequestCompleted(string type, string response)
        {
            // Both strings are marshalled, so the re-entered call receives the same type and
            // response.
            if (OnFormThread(new NamedStringHandler(this.OnRequestCompleted), type, response)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnRequestCompleted.");
            }
           
            try
            {
                // The event name comes from the request manager for this type. When it is empty,
                // ProcessNamedStringEvent sets nothing and raises no event, but the callback below
                // still runs.
                this.ProcessNamedStringEvent(requestManager.GetSuccessEventName(type), "sys_RequestType", 
                    type, "sys_RequestResponse", response);
                RequestHandler requestHandler = requestManager.GetSuccessHandler(type);

                // A null lookup result means no success callback is registered for the type.
                if (requestHandler != null)
                {
                    requestHandler(type, response);
                }
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Counterpart of OnRequestCompleted for failures. It uses the same variables, but the
        /// failure event name and the failure callback.
        /// </summary>
        private void OnRequestError(string type, string response)
        {
            if (OnFormThread(new NamedStringHandler(this.OnRequestError), type, response)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnRequestError.");
            }

            try
            {
                this.ProcessNamedStringEvent(requestManager.GetFailureEventName(type), "sys_RequestType", 
                    type, "sys_RequestResponse", response);
                // As on success, the callback runs only when one is registered for the type, and
                // only after the failure event.
                RequestHandler requestHandler = requestManager.GetFailureHandler(type);

                if (requestHandler != null)
                {
                    requestHandler(type, response);
                }
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при постановке системы на паузу.
        /// </summary>
        /// <param name="isPrinterAvailable">true, если доступен принтер; false - в противном.</param>
        private void OnPause(bool isPrinterAvailable) 
        {
            // The flag is marshalled with the handler, so the re-entered call receives the same
            // value.
            if (OnFormThread(new BoolHandler(this.OnPause), isPrinterAvailable)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnPause.");
            }

            // Unlike most handlers, this one writes the printer flag before the try block. A
            // failed lookup here therefore propagates without being logged by this method.
            Variable variable;
            variable = variableManager.GetVariable("sys_PrinterAvailable");
            // Booleans are stored as "1" for true and "0" for false, the same encoding OnResume
            // and OnPrinterError use.
            variable.FromString(isPrinterAvailable ? "1" : "0");

            try
            {
                this.handlersPool.Process(pauseEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при остановке системы.
        /// </summary>
        private void OnStop()
        {
            // Stop carries no data, so only the event is processed.
            if (OnFormThread(new VoidHandler(this.OnStop))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnStop.");
            }
            
            try
            {
                this.handlersPool.Process(stopEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при снятии системы с паузы.
        /// </summary>
        /// <param name="isPrinterAvailable"> Флаг, указывающий на то, что принтер присутствует.</param>
        private void OnResume(bool isPrinterAvailable) 
        {
            // Called on the connector's thread, this returns after the form's thread has run the
            // whole method.
            if (OnFormThread(new BoolHandler(this.OnResume), isPrinterAvailable)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnResume.");
            }

            Variable variable;
            variable = variableManager.GetVariable("sys_PrinterAvailable");
            // Resume writes the printer flag from its argument before processing sys_Resume, as
            // OnPause does.
            variable.FromString(isPrinterAvailable ? "1" : "0");

            try
            {
                this.handlersPool.Process(resumeEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при ошибке в работе принтера.
        /// </summary>
        private void OnPrinterError() 
        {
            if (OnFormThread(new VoidHandler(this.OnPrinterError))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnPrinterError.");
            }

            Variable variable;
            variable = variableManager.GetVariable("sys_PrinterAvailable");
            // A printer error always marks the printer unavailable. This happens before the event
            // is processed and outside the try block.
            variable.FromString("0");

            try
            {
                log.Debug("Запуск обработчика.");
                this.handlersPool.Process(printerErrorEvent);
                log.Debug("Закочено.");
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при ошибке в файлах установок.
        /// </summary>
        /// <param name="description"> Описание ошибки.</param>
        private void OnSettingsError(string description)
        {
            // The description string is marshalled along with the handler.
            if (OnFormThread(new ErrorHandler(this.OnSettingsError), description)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnSettingsError.");
            }
            
            try
            {
                Variable variable;
                // sys_ErrorDescription is shared with OnCardAcceptorError, so it holds the
                // description of whichever of the two errors came last.
                variable = variableManager.GetVariable("sys_ErrorDescription");
                variable.FromString(description);
                this.handlersPool.Process(settingsErrorEvent);    
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается, если купюра была возвращена клиенту.
        /// </summary>
        private void OnBillReturned() 
        {
            if (OnFormThread(new VoidHandler(this.OnBillReturned))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnBillReturned.");
            }

            try
            {
                this.handlersPool.Process(billReturnedEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается, когда карта с деньгами принята вендинговой машиной.
        /// </summary>
        /// <param name="cardId">Идентификатор карты.</param>
        /// <param name="operationId">Идентификатор проведенной операции.</param>
        private void OnCardAccepted(string cardId, string operationId) 
        {
            // Two string arguments are marshalled, matching OperationDataHandler.
            if (OnFormThread(new OperationDataHandler(this.OnCardAccepted), cardId, operationId)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCardAccepted.");
            }

            try
            {
                Variable variable;
                // Card id and operation id go into the same two variables OnCardCharged writes, so
                // they hold the values of the most recent of these events.
                variable = variableManager.GetVariable("sys_CardId");
                variable.FromString(cardId);

                variable = variableManager.GetVariable("sys_CardOperationId");
                // Both values are written before the event is processed. If this second lookup
                // fails, sys_CardId has already changed.
                variable.FromString(operationId);

                this.handlersPool.Process(cardAcceptedEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при ошибке при работе картоприёмника.
        /// </summary>
        /// <param name="description">Описание ошибки.</param>
        private void OnCardAcceptorError(string description) 
        {
            if (OnFormThread(new ErrorHandler(this.OnCardAcceptorError), description)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCardAcceptorError.");
            }
            
            try
            {
                Variable variable;
                variable = variableManager.GetVariable("sys_ErrorDescription");
                // The description is written before processing, so scripts handling the event read
                // this error's text.
                variable.FromString(description);

                this.handlersPool.Process(cardAcceptorErrorEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при сообщении об операции зачисления на карту.
        /// </summary>
        /// <param name="cardId">Идентификатор карты.</param>
        /// <param name="operationId">Идентификатор проведенной операции.</param>
        private void OnCardCharged(string cardId, string operationId) 
        {
            // Shares the delegate type and variables of OnCardAccepted and differs only in the
            // event it raises.
            if (OnFormThread(new OperationDataHandler(this.OnCardCharged), cardId, operationId)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCardCharged.");
            }
            
            try
            {
                Variable variable;
                variable = variableManager.GetVariable("sys_CardId");
                // sys_CardId is also written by OnCardAccepted, OnCardValueResponse and
                // OnCardEnabled.
                variable.FromString(cardId);

                variable = variableManager.GetVariable("sys_CardOperationId");
                variable.FromString(operationId);

                this.handlersPool.Process(cardChargedEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при получении результата запроса величины, которая лежит на карте.
        /// </summary>
        /// <param name="cardId">Идентификатор карты.</param>
        /// <param name="result">Величина, которая лежит на карте.</param>
        private void OnCardValueResponse(string cardId, int result) 
        {
            // The card id and the int balance travel as two invoke arguments, matching
            // CardResultHandler.
            if (OnFormThread(new CardResultHandler(this.OnCardValueResponse), cardId, result)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCardValueResponse.");
            }
            
            try
            {
                Variable variable;
                variable = variableManager.GetVariable("sys_CardId");
                variable.FromString(cardId);

                variable = variableManager.GetVariable("sys_CardBalance");
                // The balance is stored as decimal text, so a result of 250 becomes "250".
                variable.FromString(result.ToString());

                // Both card id and balance are set before sys_CardValueResponse is processed.
                this.handlersPool.Process(cardValueResponseEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при выполнении команды разрешения приёма карт.
        /// </summary>
        /// <param name="cardId">Идентификатор карты, которая вставлена в карто-приемник.</param>
        private void OnCardEnabled(string cardId) 
        {
            if (OnFormThread(new StringResponseHandler(this.OnCardEnabled), cardId)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCardEnabled.");
            }
            
            try
            {
                Variable variable;
                variable = variableManager.GetVariable("sys_CardId");
                // Only the card id is set here. The operation id and balance variables keep their
                // previous values.
                variable.FromString(cardId);

                this.handlersPool.Process(cardEnabledEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при включении питания карто-приемника.
        /// </summary>
        private void OnCardAcceptorReady() 
        {
            // Power-up of the card acceptor carries no data, so only the event is processed.
            if (OnFormThread(new VoidHandler(this.OnCardAcceptorReady))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCardAcceptorReady.");
            }

            try
            {
                this.handlersPool.Process(cardAcceptorReadyEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при успешном выполнении операции для простого устройства.
        /// </summary>
        /// <param name="deviceName">Имя устройства.</param>
        /// <param name="message">Сообщение об успешном выполнении операции.</param>
        private void OnSimpleDeviceSuccess(string deviceName, string message)
        {
            if (OnFormThread(new NamedStringHandler(this.OnSimpleDeviceSuccess), deviceName, message)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnSimpleDeviceSuccess.");
            }
            
            try
            {
                // Same pattern as request results, keyed by device name. The event name may be
                // empty, in which case only the callback below runs.
                this.ProcessNamedStringEvent(simpleDeviceManager.GetSuccessEventName(deviceName), 
                    "sys_SimpleDeviceName", deviceName, "sys_SimpleDeviceResponse", message);
                SimpleDeviceHandler simpleDeviceHandler = simpleDeviceManager.GetSuccessHandler(deviceName);

                if (simpleDeviceHandler != null)
                {
                    // The registered callback runs after the event has been processed and receives
                    // the raw device name and message.
                    simpleDeviceHandler(deviceName, message);
                }
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Вызывается при неудачном выполнении операции для простого устройства.
        /// </summary>
        /// <param name="deviceName">Имя устройства.</param>
        /// <param name="message">Сообщение о неудачном выполнении операции.</param>
        private void OnSimpleDeviceFailure(string deviceName, string message)
        {
            if (OnFormThread(new NamedStringHandler(this.OnSimpleDeviceFailure), deviceName, message)) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnSimpleDeviceFailure.");
            }

            try
            {
                this.ProcessNamedStringEvent(simpleDeviceManager.GetFailureEventName(deviceName), "sys_SimpleDeviceName", 
                    deviceName, "sys_SimpleDeviceResponse", message);
                // Failure lookups use the device manager's failure event name and failure
                // callback. The variables written are the same as on success.
                SimpleDeviceHandler simpleDeviceHandler = simpleDeviceManager.GetFailureHandler(deviceName);

                if (simpleDeviceHandler != null)
                {
                    simpleDeviceHandler(deviceName, message);
                }
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Получает значение из строки, основываясь на заданном регулярном выражении.
        /// </summary>
        /// <param name="source">Исходная строка.</param>
        /// <param name="regex">Регулярное выражение.</param>
        /// <returns>Значение по регулярному выражению.</returns>
        /// <summary>
        /// Remote events arrive on remoting threads: the handler is run again on the form's thread,
        /// and true is returned, when it was called from another thread.
        /// </summary>
        private bool OnFormThread(Delegate handler, params object[] args)
        {
            // Without a synchronizer, or when already on its thread, the caller continues in place
            // and false is returned.
            ISynchronizeInvoke syncronizer = Manager.Instance.InterfaceManager.Syncronizer;
            if (syncronizer == null || !syncronizer.InvokeRequired)
            {
                return false;
            }
            // Invoke runs the delegate on the synchronizer's thread and waits for it to finish.
            // The args must match the delegate's parameters, which is why each handler passes a
            // delegate of its own signature.
            syncronizer.Invoke(handler, args);
            return true;
        }

        private string GetValue(string source, System.Text.RegularExpressions.Regex regex)
        {
            string res = string.Empty;

            System.Text.RegularExpressions.MatchCollection mc = regex.Matches(source);
            foreach (System.Text.RegularExpressions.Match m in mc)
            {
                res = m.Groups[1].Value;
            }

            return res;
        }

        #endregion

        /// <summary>
        /// Обрабатывает события от именованных данных строчного типа.
        /// </summary>
        /// <param name="eventName">Имя события.</param>
        /// <param name="nameVariableName">Имя переменной, хранящей name.</param>
        /// <param name="name">Именованые данные.</param>
        /// <param name="bodyVariableName">Имя переменной, хранящей body.</param>
        /// <param name="body">Данные.</param>
        private void ProcessNamedStringEvent(string eventName, string nameVariableName, string name, 
            string bodyVariableName, string body)
        {
            // An empty event name ends processing here: no variables are written and no event is
            // raised.
            if (eventName == string.Empty)
            {
                return;
            }

            Variable variable;
            // The name variable is written before the body, and both before the event, so the
            // event's scripts read matching values.
            variable = variableManager.GetVariable(nameVariableName);
            variable.FromString(name);

            variable = variableManager.GetVariable(bodyVariableName);
            variable.FromString(body);

            // Unlike the fixed events above, this event object is built per call from the
            // looked-up name.
            this.handlersPool.Process(new Event(eventName));
        }

        /// <summary>
        /// Вызывается при запросе карты.
        /// </summary>
        private void OnCardAuthorizationRequest()
        {
            if (OnFormThread(new VoidHandler(this.OnCardAuthorizationRequest))) return;
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод OnCardAuthorizationRequest.");
            }

            try
            {
                this.handlersPool.Process(cardAuthorizationRequestEvent);
            }
            catch (Exception ex)
            {
                log.Error("Ошибка.", ex);
                throw ex;
            }
        }
    }
}
