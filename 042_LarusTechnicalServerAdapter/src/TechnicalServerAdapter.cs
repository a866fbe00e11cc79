using System;
using System.Xml;
using System.Reflection;
using System.Threading;
using log4net;
using NordeZa;
using FendeTor;
using SydeVia.Hatch.PlumeCommunicator;
using SydeVia.Larus.Plume.Plume101;
using SydeVia.Hatch.Common.BinarySerializer;

namespace LarusTechnicalServerAdapter
{
	/// <summary>
	/// Технический сервер.
	/// </summary>
	public class TechnicalServerAdapter : ITechnicalServer
	{
        #region ITechnicalServer events

        /// <summary>
        /// Событие запроса приостановки.
        /// </summary>
        public event VoidHandler PauseRequest;

        /// <summary>
        /// Событие запроса возобнрвления.
        /// </summary>
        public event VoidHandler ResumeRequest;

        /// <summary>
        /// Событие запроса перезагрузки.
        /// </summary>
        public event VoidHandler RebootRequest;

	    #endregion

        #region Constructor

        /// <summary>
        /// Создает экземпляр класса <see cref="TechnicalServerAdapter"/>.
        /// </summary>
        public TechnicalServerAdapter()
        {
            // The terminal counts as enabled until InitializeParameters or Disabled says
            // otherwise.
            this.isPauseRequested = false;
            this.isEnabled = true;
            this.persistentState = new PersistentState();
        }

        #endregion

        #region ITechnicalServer Members

        /// <summary>
        /// Выполняет инициализацию технического сервера.
        /// </summary>
        /// <param name="node">Узел конфигурирования технического сервера</param>
        /// <param name="networkIndicator">Индикатор наличия сетевого соединения</param>
        public void Initialize(XmlNode node, INetworkIndicator networkIndicator)
        {
            // Both arguments are checked before any field is assigned.
            if (node == null)
            {
                throw new TechnicalServerInitializationException("Узел конфигурирования не может быть пустым.");
            }
            
            if (networkIndicator == null)
            {
                throw new TechnicalServerInitializationException("Индикатор наличия сети не может быть null.");
            }
            
            this.networkIndicator = networkIndicator;
            
            this.configurator = new Configurator(node);
            
            // The NetworkAvailable callback lets the communicator ask for the connection state
            // through the indicator passed to Initialize.
            Communicator communicator = new Communicator(new NetworkAvailableHandler(NetworkAvailable), 
                                                         configurator.TerminalId, 
                                                         configurator.TerminalId, 
                                                         Guid.Empty, 
                                                         configurator.ApplicationEncryptor, 
                                                         configurator.ServerEncryptor, 
                                                         configurator.Server,
                                                         configurator.Port,
                                                         configurator.SendReceiveTimeout,
                                                         configurator.SleepTimeout,
                                                         LogPrefix); 
            
            // The configured PingTimeout is in seconds and the timer needs milliseconds, so a
            // PingTimeout of 30 gives 30000. The result is an int, so it must stay within int
            // range after multiplying by 1000.
            this.pingTimeOut = configurator.PingTimeout * milliseconds;
            this.communicator = new CommunicatorWrapper(communicator);
                                    
            // AutoReset is false and OnTimerElapsed restarts the timer in its finally block, so
            // pings never overlap. Each interval is counted from the end of the previous ping, not
            // at a fixed rate. System.Timers.Timer rejects an interval of zero or less with
            // ArgumentException, so a PingTimeout of 0 makes Initialize throw here.
            this.timer = new System.Timers.Timer(pingTimeOut);
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimerElapsed);
            this.timer.AutoReset = false;
            this.timer.Start();
		}

        /// <summary>
        /// Устанавливает начальные значения состояния терминала.
        /// </summary>
        /// <param name="isLowPaper">Флаг низкого уровня бумаги</param>
        /// <param name="isNoPaper">Флаг наличия бумаги</param>
        /// <param name="isPrinterError">Флаг ошибки при работе с принтером</param>
        /// <param name="isCashBoxOpened">Флаг открытия кассеты купюроприемника</param>
        /// <param name="isCashBoxError">Флаг ошибки при работе с купюроприемником</param>
        /// <param name="isCashBoxFull">Флаг полной заполненности кассеты купюроприемника и отбраковочного кармана</param>
        /// <param name="cashBoxFullness">Процент заполнения кассеты купюроприемника</param>
        /// <param name="cashBoxSum">Сумма полностью принятых купюр, находящихся в кассете купюроприемника, в копейках</param>
        /// <param name="cashBoxBillCount">Количество полностью принятых купюр, находящихся в кассете купюроприемника</param>
        /// <param name="isEnabled">Флаг доступности терминала</param>
        public void InitializeParameters(bool isLowPaper, bool isNoPaper, bool isPrinterError, 
                                         bool isCashBoxOpened, bool isCashBoxError, bool isCashBoxFull, 
                                         byte cashBoxFullness, uint cashBoxSum, uint cashBoxBillCount,
                                         bool isEnabled)
        {
            this.isPrinterPaperLow = isLowPaper;
            this.isPrinterPaperEnded = isNoPaper;
            this.isPrinterError = isPrinterError;
            this.isBillAccepterOpened = isCashBoxOpened;
            // At start-up the real opening time is unknown, so the current time is used as the
            // open date reported in information packets.
            if (this.isBillAccepterOpened)
            {
                this.billAccepterOpenDate = DateTime.Now;
            }
            this.isBillAccepterError = isCashBoxError;
            this.isBillAccepterFull = isCashBoxFull;
            this.billAccepterPercentFilling = cashBoxFullness;
            this.billAccepterSum = cashBoxSum;
            this.billAccepterBillCount = cashBoxBillCount;
            this.isEnabled = isEnabled;
        }

	    /// <summary>
        /// Отсылает данные о наклоне терминала.
        /// </summary>
        public void Tilt()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события Tilt на технический сервер."); }
            
            TerminalInclinationSecutiryRequestItem terminalInclinationSecutiryRequestItem = 
                new TerminalInclinationSecutiryRequestItem();
            terminalInclinationSecutiryRequestItem.DateTime = DateTime.Now;
            SendSecurityRequestItem(terminalInclinationSecutiryRequestItem);
        }

        /// <summary>
        /// Отсылает данные о платеже.
        /// </summary>
        /// <param name="sum">Сумма платежа.</param>
        public void Payment(uint sum)
		{
            DateTime now;
            // ReSharper disable InconsistentlySynchronizedField
            lock (this.persistentState)
            // ReSharper restore InconsistentlySynchronizedField
            {
                // The time is taken once, so the daily update and LastPaymentDate use the same
                // instant.
                now = DateTime.Now;
                this.persistentState.UpdateDailyInformation(now);
                this.persistentState.TotalSumCashToday += sum;
                this.persistentState.TotalPaymentsToday++;
                this.persistentState.LastPaymentDate = now;

                // Nothing is sent for a payment. The totals are saved on every payment and go to
                // the server with the next information packet, such as the periodic ping.
                this.persistentState.Save();
            }
		}

        /// <summary>
        /// Отсылает данные об инкассации.
        /// </summary>
        /// <param name="sum">Сумма инкассации находящаяся в купюроприемнике</param>
        /// <param name="billCount">Количество купюр в купюроприемнике</param>
        public void Collection(int sum, int billCount)
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события Collection на технический сервер."); }
            
            CashCollectionSecutiryRequestItem cashCollectionSecutiryRequestItem = new CashCollectionSecutiryRequestItem();
            cashCollectionSecutiryRequestItem.DateTime = DateTime.Now;
            // Without a checked context these casts wrap instead of failing. A billCount of 70000
            // is sent as 4464, and a negative sum becomes a large unsigned value, for example -1
            // becomes 4294967295.
            cashCollectionSecutiryRequestItem.QuantityDenominations = (UInt16)billCount;
            cashCollectionSecutiryRequestItem.SumCach = (UInt32)sum;
            SendSecurityRequestItem(cashCollectionSecutiryRequestItem);
        }

        /// <summary>
        /// Отсылает ошибку, возникшую при работе с печатью.
        /// </summary>
        public void PrinterError()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события PrinterError на технический сервер."); }
            
            this.isPrinterError = true;
            SendInformationRequest();
        }

        /// <summary>
        /// Отсылает информация об открытии кассы.
        /// </summary>
		public void SafeOpen()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события SafeOpen на технический сервер."); }
            
            SafeOpeningSecutiryRequestItem safeOpeningSecutiryRequestItem = new SafeOpeningSecutiryRequestItem();
            safeOpeningSecutiryRequestItem.DateTime = DateTime.Now;
            SendSecurityRequestItem(safeOpeningSecutiryRequestItem);
        }

        /// <summary>
        /// Отсылает информацию об отсутствии бумаги
        /// </summary>
        public void NoPaper()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события NoPaper на технический сервер."); }
            
            this.isPrinterPaperEnded = true;
            SendInformationRequest();
        }
        
        /// <summary>
        /// Отсылает информацию о том, что бумага заканчивается
        /// </summary>
        public void LowPaper()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события LowPaper на технический сервер."); }
            
            this.isPrinterPaperLow = true;
            SendInformationRequest();
        }

        /// <summary>
        /// Отсылает информацию об открытии кассеты купюроприемника.
        /// </summary>
        public void CashBoxOpened()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события CashBoxOpened на технический сервер."); }
            
            // One timestamp is used both for the security event and for the open date repeated in
            // later information packets, so the two agree.
            DateTime now = DateTime.Now;
            
            BillAccepterOpenedSecutiryRequestItem openedSecutiryRequestItem = 
                new BillAccepterOpenedSecutiryRequestItem();
            openedSecutiryRequestItem.DateTime = now;
            // The buffered security event goes first. The information packet that follows reports
            // the opened state along with the same date.
            SendSecurityRequestItem(openedSecutiryRequestItem);
            
            this.isBillAccepterOpened = true;
            this.billAccepterOpenDate = now;
            // Opening the cash box sends two packets: the buffered security event and then an
            // unbuffered information packet.
            SendInformationRequest();
        }

        /// <summary>
        /// Отсылает информацию о закрытии кассеты купюроприемника.
        /// </summary>
        public void CashBoxClosed()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события CashBoxClosed на технический сервер."); }
            
            // Closing sends no security event. The opened item simply disappears from the next
            // information packets.
            this.isBillAccepterOpened = false;
            SendInformationRequest();
        }

        /// <summary>
        /// Отсылает информацию об открытии дверцы.
        /// </summary>
        public void DoorOpen()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события DoorOpen на технический сервер."); }
            
            TerminalOpeningSecutiryRequestItem terminalOpeningSecutiryRequestItem = new TerminalOpeningSecutiryRequestItem();
            terminalOpeningSecutiryRequestItem.DateTime = DateTime.Now;
            SendSecurityRequestItem(terminalOpeningSecutiryRequestItem);
        }

        /// <summary>
        /// Отсылает информацию о том, что кассеты купюроприемник полона.
        /// </summary>
        public void CashBoxFull()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события CashBoxFull на технический сервер."); }
            
            this.isBillAccepterFull = true;
            SendInformationRequest();
        }
        
        /// <summary>
        /// Отсылает информацию о том, что кассеты купюроприемника пуста.
        /// </summary>
        public void CashBoxEmpty()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события CashBoxEmpty на технический сервер."); }
            
            this.isBillAccepterFull = false;
            SendInformationRequest();
        }

        /// <summary>
        /// Отсылает информацию об ошибке, возникшей при работе с купюроприемником.
        /// </summary>
        public void CashBoxError()
        {
            if (log.IsDebugEnabled) { log.Debug("Отсылка события CashBoxError на технический сервер."); }
            
            this.isBillAccepterError = true;
            SendInformationRequest();
        }

        /// <summary>
        /// Отсылает информацию о текущем состоянии кассеты купюроприемника.
        /// </summary>
        /// <param name="percentFilling">Процент заполнения кассеты купюроприемника</param>
        /// <param name="sum">Сумма полностью принятых купюр, находящихся в кассете купюроприемника, в копейках</param>
        /// <param name="billCount">Количество полностью принятых купюр, находящихся в кассете купюроприемника</param>
        public void CashBoxState(byte percentFilling, uint sum, uint billCount)
        {
            // An information packet is sent only when the fill percentage changes. The sum and the
            // bill count are stored every time and go out with the next information packet.
            bool update = (this.billAccepterPercentFilling != percentFilling);
            
            this.billAccepterPercentFilling = percentFilling;
            this.billAccepterSum = sum;
            this.billAccepterBillCount = billCount;
            
            if (update)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Отсылка события CashBoxState(" + percentFilling + ", " + sum + ", " + billCount +
                              "%) на технический сервер.");
                }
                
                SendInformationRequest();
            }
        }

        /// <summary>
        /// Доступность терминала
        /// </summary>
        public void Enabled()
        {
            if (log.IsDebugEnabled) { log.Debug("Флаг доступности терминала устанавливается в true."); }
            
            // Enabling the terminal also clears the bill acceptor error flag. Nothing is sent
            // here, and both changes go out with the next information packet.
            this.isBillAccepterError = false;
            this.isEnabled = true;
        }

        /// <summary>
        /// Недоступность терминала
        /// </summary>
        public void Disabled()
        {
            if (log.IsDebugEnabled) { log.Debug("Флаг доступности терминала устанавливается в false."); }
            
            // Nothing is sent here either. The disabled state is reported with the next
            // information packet.
            this.isEnabled = false;
		}

        #endregion

        #region Protected

        /// <summary>
        /// Создает событие запроса приостановки.
        /// </summary>
        internal void RaisePauseRequestEvent()
        {
            if (PauseRequest != null)
            {
                PauseRequest();
            }
        }

        /// <summary>
        /// Создает событие запроса возобнрвления.
        /// </summary>
        internal void RaiseResumeRequestEvent()
        {
            if (ResumeRequest != null)
            {
                ResumeRequest();
            }
        }

        /// <summary>
        /// Формирует пакет перезагрузки.
        /// </summary>
        /// <param name="rebootId">Идентификатор перезагрузки.</param>
        internal void DispatchRebootRequest(Guid rebootId)
        {
            // A different rebootId means a new request. The id is saved before the event is
            // raised, so it is already stored even if the handler restarts the process and never
            // returns. After the restart the same id can arrive again and falls to the else branch
            // instead of causing a second reboot.
            if (this.persistentState.RebootId != rebootId)
            {
                this.persistentState.RebootId = rebootId;
                this.persistentState.Save();
                RaiseRebootRequestEvent();
            }
            else
            {
                // The id matches the stored one, so this reboot has already happened. Completion
                // is reported with that id instead of rebooting again.
                InformationRequestItem packetItem = CreateInformationRequestItem();
                RebootCompletedInformationItem infoItem = new RebootCompletedInformationItem();
                infoItem.RebootId = rebootId;
                packetItem.Add(infoItem);
                SendInformationRequestItem(packetItem);
            }
        }

        /// <summary>
        /// Устанавливает или возвращает значение флага приостановки.
        /// </summary>
        internal bool IsPauseRequested
        {
            set { isPauseRequested = value; }
            get { return isPauseRequested; }
        }

        /// <summary>
        /// Возвращает интрфейс взаимодействия с сервером.
        /// </summary>
        internal CommunicatorWrapper Communicator
        {
            get { return this.communicator; }
        }

        #endregion

        #region Database

        /// <summary>
        /// Отправляет INFO пакет на сервер мониторинга.
        /// </summary>
        private void SendInformationRequest()
        {
            SendInformationRequestItem(CreateInformationRequestItem());
        }

        #endregion

        #region Private members

        /// <summary>
        /// Событие запроса перезагрузки.
        /// </summary>
        private void RaiseRebootRequestEvent()
        {
            if (this.RebootRequest != null)
            {
                this.RebootRequest();
            }
        }


        /// <summary>
        /// Создает пакет запроса информации.
        /// </summary>
        /// <returns></returns>
        private InformationRequestItem CreateInformationRequestItem()
        {
            InformationRequestItem result = new InformationRequestItem();

            // Every information packet carries the ping interval in milliseconds.
            result.PingTimeOut = this.PingTimeOut;
            result.BillAccepterPercentFilling = this.billAccepterPercentFilling;

            TerminalEnabledInformationItem terminalEnabledInformationItem = new TerminalEnabledInformationItem();
            terminalEnabledInformationItem.Enabled = this.isEnabled;          
            result.Add(terminalEnabledInformationItem);

            // This lock is shared with Payment. A ping built on the timer thread therefore never
            // sees the totals and the last payment date half updated.
            lock (this.persistentState)
            {
                // This is the same call Payment makes before adding, so both paths see the daily
                // totals brought up to the current date before they are read.
                this.persistentState.UpdateDailyInformation(DateTime.Now);

                PaymentsResumeInformationItem paymentsResumeInformationItem = new PaymentsResumeInformationItem();
                paymentsResumeInformationItem.LastPaymentDateTime = this.persistentState.LastPaymentDate;
                // The bill acceptor sum and count are plain fields and are not guarded by the
                // persistentState lock. They are read here only because the payments item is built
                // at this point.
                paymentsResumeInformationItem.SumCachInTerminal = billAccepterSum;
                paymentsResumeInformationItem.TotalDenominationsInTerminal = billAccepterBillCount;
                paymentsResumeInformationItem.TotalPaymentsToday = this.persistentState.TotalPaymentsToday;
                paymentsResumeInformationItem.TotalSumCachToday = this.persistentState.TotalSumCashToday;
                result.Add(paymentsResumeInformationItem);
            }

            // The optional items below are added only while their flags are set. A cleared flag
            // simply leaves its item out of the packet.
            if (this.isBillAccepterError)
            {
                BillAccepterErrorInformationItem billAccepterErrorInformationItem = 
                    new BillAccepterErrorInformationItem();   
                // Only a flag is kept for the bill acceptor error, so the error code sent is
                // always 0.
                billAccepterErrorInformationItem.ErrorCode = 0;             
                result.Add(billAccepterErrorInformationItem);
            }
    
            if (this.isBillAccepterOpened)
            {
                BillAccepterOpenedInformationItem billAccepterOpenedInformationItem = 
                    new BillAccepterOpenedInformationItem();   
                billAccepterOpenedInformationItem.DateTime = this.billAccepterOpenDate;        
                result.Add(billAccepterOpenedInformationItem);
            }
            
            if (this.isBillAccepterFull)
            {
                StackFullInformationItem stackFullInformationItem = new StackFullInformationItem();          
                result.Add(stackFullInformationItem);
            }
            
            if (this.isPrinterPaperEnded)
            {
                PrinterPaperEndedInformationItem printerPaperEndedInformationItem = 
                    new PrinterPaperEndedInformationItem();          
                result.Add(printerPaperEndedInformationItem);
            }
            
            if (this.isPrinterPaperLow)
            {
                PrinterPaperLowInformationItem printerPaperLowInformationItem = new PrinterPaperLowInformationItem();          
                result.Add(printerPaperLowInformationItem);
            }
    
            if (this.isPrinterError)
            {
                PrinterErrorInformationItem printerErrorInformationItem = new PrinterErrorInformationItem();          
                // The printer error is also only a flag, so its error code is always 0.
                printerErrorInformationItem.ErrorCode = 0;
                result.Add(printerErrorInformationItem);
            };
            
            return result;
        }

        /// <summary>
        /// Посылает пакет системы безопасности на сервер мониторинга.
        /// </summary>
        /// <param name="securityRequestItem">Пакет системы безопасности</param>
        private void SendSecurityRequestItem(SecutiryRequestItem securityRequestItem)
        {
            Request request = new Request();
            request.Add(securityRequestItem);
            // Security events are buffered when there is no connection, so a tilt, a door opening
            // or a collection is still delivered later.
            SendRequest(request, true);
        }

        /// <summary>
        /// Отправляет INFO пакет на сервер мониторинга.
        /// </summary>
        /// <param name="informationRequestItem">Пакет информации</param>
        private void SendInformationRequestItem(InformationRequestItem informationRequestItem)
        {
            Request request = new Request();
            request.Add(informationRequestItem);
            // Information packets are sent unbuffered. Each one is rebuilt from current state, so
            // the next ping carries newer data anyway.
            SendRequest(request, false);
        }

        /// <summary>
        /// Отправляет пакет на сервер мониторинга.
        /// </summary>
        /// <param name="request">Пакет</param>
        /// <param name="buffered">Указывает, требуется ли данный пакет буферизовать в случае отсутствия
        /// связи с сервером.</param>
        private void SendRequest(Request request, bool buffered)
        {
            // Only SerializeException is caught here. Exceptions from Sender reach the caller, for
            // example Ping or OnTimerElapsed.
            try
            {
                BinarySerializer data = new BinarySerializer();
                data.Serialize(request);
                byte[] packet = data.ToArray();

                Sender sender = new Sender(packet, buffered, this);
                sender.Send();
            }
            catch (SerializeException sex)
            {
                log.Error("Ошибка сериализации пакета запроса сервера технического мониторинга", sex);
            }
        }

        /// <summary>
        /// Проверяет наличие сетевого соединения.
        /// </summary>
        /// <returns>true - сетевое соединение установлено, false - иначе</returns>
        private bool NetworkAvailable()
        {
            // This method is handed to the Communicator as its network check. If the indicator
            // throws, the result is treated as no network instead of breaking the exchange.
            try
            {
                return this.networkIndicator.NetworkAvailable;
            }
            catch (Exception ex)
            {
                log.Warn("Ошибка определения состояния сетевого соединения.", ex);
                return false;
            }
        }

        /// <summary>
        /// Обрабатывает событие таймера ожидания отправки информационных сообщений.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Ping();
            }
            catch (Exception ex)
            {
                log.Error("Ошибка обработчика события от таймера отправки информационных сообщений.", ex);
            }
            finally
            {
                // This runs in finally, so the timer is restarted after any exception from Ping.
                // Pinging carries on after a failed send.
                this.timer.Start();
            }
        }


        /// <summary>
        /// Отправляет на сервер мониторинга момандой INFO.
        /// </summary>
        private void Ping()
        {
            try
            {
                if (log.IsDebugEnabled) { log.Debug("Отправка пинга на технический сервер. Флаг доступности терминала: " + this.isEnabled + "."); }
                
                SendInformationRequest();
            }
            catch (RequestCastException rex)
            {
                // A failed ping is logged only at debug level. The next attempt comes one interval
                // later with freshly built state.
                if (log.IsDebugEnabled) { log.Debug("Ошибка отправки пинга.", rex); }
            }
        }

        /// <summary>
        /// Возвращает интервал отправки сообщений смрвру мониторинга в мс.
        /// </summary>
        private int PingTimeOut
        {
            get { return this.pingTimeOut; }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Тысяча миллисекунд.
        /// </summary>
        private const int milliseconds = 1000;

        #endregion

        #region Logging implementation

        /// <summary>
        /// Префикс сообщений журнала.
        /// </summary>
        private const string LogPrefix = "Larus_";

        /// <summary>
        /// Журнал протоколирования.
        /// </summary>
       private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        // ReSharper disable InconsistentNaming
        #region Фields

        /// <summary>
        /// Индикатор наличия сетевого соединения.
        /// </summary>
        private INetworkIndicator networkIndicator;

        /// <summary>
        /// Управление обменом с сервером мониторинга.
        /// </summary>
        private CommunicatorWrapper communicator;

        /// <summary>
        /// Флаг, свидетельствующий о получении запроса на приостановку работы.
        /// </summary>
        private bool isPauseRequested;
        
        /// <summary>
        /// Таймер.
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// Конфигурация.
        /// </summary>
        private Configurator configurator;

        /// <summary>
        /// Устойчивые данные.
        /// </summary>
        private PersistentState persistentState;

        /// <summary>
        /// Интервал ожидания отправки сообщений серверу мониторинга в мс.
        /// </summary>
        private int pingTimeOut;

        /// <summary>
        /// Флаг - бумага на исходе.
        /// </summary>
        private bool isPrinterPaperLow;

        /// <summary>
        /// Флаг - бумага закончилась.
        /// </summary>
        private bool isPrinterPaperEnded;

        /// <summary>
        /// Флаг - ошибка принтера.
        /// </summary>
        private bool isPrinterError;
        

        /// <summary>
        /// Флаг - открыта кассета купюроприемника.
        /// </summary>
        private bool isBillAccepterOpened;

        /// <summary>
        /// Дата открытия кассеты купюроприемника.
        /// </summary>
        private DateTime billAccepterOpenDate;

        /// <summary>
        /// Флаг - ошибка при работе с купюроприемником.
        /// </summary>
        private bool isBillAccepterError;

        /// <summary>
        /// Флаг - кассета купюроприемника заполнена.
        /// </summary>
        private bool isBillAccepterFull;

        /// <summary>
        /// Процент заполнения кассеты.
        /// </summary>
        private byte billAccepterPercentFilling;

        /// <summary>
        /// Сумма принятых купюр.
        /// </summary>
        private uint billAccepterSum;

        /// <summary>
        /// Количество принятых купюр.
        /// </summary>
        private uint billAccepterBillCount;

        /// <summary>
        /// Флаг - терминал доступен
        /// </summary>
        private bool isEnabled;
                
        #endregion
        // ReSharper restore InconsistentNaming
	}
}
