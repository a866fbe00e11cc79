/*
 * Runs a GPRS modem connection as a finite state machine whose states call the private methods
 * below and whose edges test flags those methods set. Initialize loads settings from an XmlNode,
 * builds one Connection per connection config and one ConnectionGuard per guard config, closes all
 * opened connections, then starts the machine. After Connect, the machine closes connections,
 * rotates to the next connection, resets the modem, opens its port, waits for CTS, authorizes the
 * SIM, checks registration, attaches GPRS and dials. Connection and guard callbacks post
 * connection-opened or connection-lost events back into the machine. A lost connection loops back
 * to the start, and fatal paths end in FinalState, which may raise a reboot request.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Xml;

using NordeZa;
using QuavovelDeviceInterface;

using GprsConnector.Automaton;
using GprsConnector.ModemController;
using GprsConnector.PingController;

using FiniteStateMachine;

using log4net;

using Predicate;

namespace GprsConnector
{
    public class Connector : IConnector, INetworkIndicator
    {
        #region static data
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// Values are separate bits, so several can be held at once in eventRegister; EALL is
        /// 1|2|4|8 = 15, all four set.
        /// </summary>
        public enum Events : int
        {
            ECONNECT = 1,
            EDISCONNECT = 2,
            EERROR = 4,
            ECONNECTLOST = 8,
            EALL = 15,
        }

        #region local data
        private ConnectorConfig config;
        private ConnectionsList connections;
        /// <summary>
        /// Filled from the guard configs, but only the first entry is read, through CurrentGuard.
        /// </summary>
        private GuardsList guards;
        private XmlNode node;
        /// <summary>
        /// Событие готовности модема после аппаратного сброса.
        /// </summary>
        private AutoResetEvent resetDoneEvent;
        /// <summary>
        /// Признак того что сброс выполнен и модем готов к передаче данных
        /// </summary>
        private bool deviceReady;
        /// <summary>
        /// Признак того, в свойстве соединения содержит состояние авторизации.
        /// Если true - SIM карта авторизована, иначе - нет
        /// </summary>
        private bool loginOk;
        /// <summary>
        /// Признак того, в свойстве соединения содержит результат подключения GPRS услуги.
        /// Если true - GPRS услуга подключена, иначе - нет.
        /// </summary>
        private bool isGprsAttached;
        /// <summary>
        /// Result of the last CloseAllOpenedConnections call; it decides whether
        /// CloseAllConnectionState moves on to choosing a connection or ends in FinalState with a
        /// reboot requested.
        /// </summary>
        private bool isConnectionsClosed;
        /// <summary>
        /// Set by RequestReboot; FinalStateEntryAction raises OnSystemRebootRequest only when it is
        /// true, and nothing here clears it again.
        /// </summary>
        private bool rebootEnabled;
        /// <summary>
        /// True from SetNetworkUpState until Close; ConnectionTest re-arms the guard timer only
        /// while it is set.
        /// </summary>
        private bool connectionGuardEnabled;
        private DeviceType type;
        /// <summary>
        /// Bit set of Events values, changed only by PostEvent and ResetEvent.
        /// </summary>
        private int eventRegister;
        /// <summary>
        /// Количество попыток установки GPRS соедниеннения.
        /// </summary>
        private int connectAttemptCount;
        /// <summary>
        /// Built in the constructor but started only at the end of Initialize, after configuration
        /// and object creation have succeeded.
        /// </summary>
        private ConnectorStateMachine connectorStateMachine;
        /// <summary>
        /// A field initializer cannot refer to instance members, which is why the function it wraps
        /// is static; it is the always-true condition on the edge out of CloseConnectionState.
        /// </summary>
        private Predicate.BoolFunc1 Unconditional = new Predicate.BoolFunc1(UnconditionalFunc);
        /// <summary>
        /// Drives connection testing; ConnectionTest switches it off on every tick and switches it
        /// back on only while the guard is enabled, so checks do not overlap.
        /// </summary>
        private System.Timers.Timer guardTimer;
        #endregion

        #region Constructors
        public Connector()
        {
            type = DeviceType.DTYPE_NONE;
            resetDoneEvent = new AutoResetEvent(false);
            connections = new ConnectionsList();
            guards = new GuardsList();
            config = new ConnectorConfig();
            // CreateStateMachine wires instance methods such as SelectConnection that read config,
            // so config must already exist at this point.
            connectorStateMachine = CreateStateMachine();
            connectAttemptCount = 0;

            deviceReady = false;
            loginOk = false;
            isGprsAttached = false;
            isConnectionsClosed = false;
            rebootEnabled = false;
            connectionGuardEnabled = false;
            guardTimer = new System.Timers.Timer();
            guardTimer.Enabled = false;
            // The timer stays disabled until SetNetworkUpStateEntryAction starts it.
            guardTimer.Elapsed += new ElapsedEventHandler(ConnectionTest);
        }
        #endregion

        /// <summary>
        /// Each ReportingState gets the Connector method that does its work. Edges left by a
        /// condition come in pairs, a MemFunc1 predicate and its Not, so exactly one of them is
        /// taken. The optional third AddEdge argument is an action run on that transition.
        /// RasDialState and SetNetworkUpState instead wait for events posted by the connection and
        /// guard callbacks.
        /// </summary>
        private ConnectorStateMachine CreateStateMachine()
        {
            ConnectorStateMachine stm = new ConnectorStateMachine();
            InitialState initial = new InitialState("InitialState");
            ReportingState closeconnections = new ReportingState("CloseAllConnectionState", CloseAllConnections);
            ReportingState selectSIM = new ReportingState("SelectConnectionState", SelectConnection);
            ReportingState reset = new ReportingState("ResetModemState", Reset);
            ReportingState openport = new ReportingState("OpenPortState", OpenComport);
            ReportingState waitCTSS = new ReportingState("WaitingCtsState", ReadLineState);
            ReportingState selectsim = new ReportingState("AuthorizationState", SelectSIM);
            ReportingState authorizeErrorState = new ReportingState("AuthorizationErrorState");
            ReportingState monitoring = new ReportingState("MonitoringState", StartMonitoring, StopMonitoring);
            ReportingState gprsattach = new ReportingState("GprsAttachingState", GprsAttach);
            ReportingState wait = new ReportingState("RasDialState", Open);
            ReportingState NetworkUpState = new ReportingState("SetNetworkUpState", SetNetworkUpStateEntryAction);
            ReportingState NetworkDownState = new ReportingState("CloseConnectionState", Close);
            FinalState final = new FinalState("FinalState", FinalStateEntryAction);

            stm.Add(initial);
            stm.Add(closeconnections);
            stm.Add(selectSIM);
            stm.Add(reset);
            stm.Add(openport);
            stm.Add(waitCTSS);
            stm.Add(selectsim);
            stm.Add(authorizeErrorState);
            stm.Add(monitoring);
            stm.Add(gprsattach);
            stm.Add(wait);
            stm.Add(NetworkUpState);
            stm.Add(NetworkDownState);
            stm.Add(final);


            // Only the open event posted by Connect leaves InitialState.
            initial.AddEdge(closeconnections, ConnectorStateMachine.openEvent, Connect);
            closeconnections.AddEdge(selectSIM, new MemFunc1(IsConnectionsClosed), null);
            closeconnections.AddEdge(final, new Not(new MemFunc1(IsConnectionsClosed)), RequestReboot);
            // SelectConnection empties the list when the attempt limit is reached, so this pair is
            // also how that limit ends the machine. With MaxConnectionAttemptCount 3, three
            // entries into MonitoringState without the network coming up make the next
            // SelectConnection request a reboot and clear the list. The empty-list edge then leads
            // to FinalState.
            selectSIM.AddEdge(reset, new Not(new MemFunc1(IsConnectionListEmpty)), null);
            selectSIM.AddEdge(final, new MemFunc1(IsConnectionListEmpty), ConnectionListEmptyMessage);
            // IsPowerUp reads deviceReady, which Reset clears first and only the CTS or power-up
            // handlers can set.
            reset.AddEdge(openport, new MemFunc1(IsPowerUp), null);
            reset.AddEdge(final, new Not(new MemFunc1(IsPowerUp)), ModemResetErrorMessage);
            // If the port could not be opened, the machine stops in FinalState with a reboot
            // requested.
            openport.AddEdge(waitCTSS, new MemFunc1(IsPortOpen), WriteWaitCtsMessage);
            openport.AddEdge(final, new Not(new MemFunc1(IsPortOpen)), RequestReboot);
            waitCTSS.AddEdge(selectsim, new MemFunc1(IsModemReady), null);
            // The self edge keeps polling the CTS line, with 500 ms pauses, until the modem
            // reports ready; no counter limits this loop.
            waitCTSS.AddEdge(waitCTSS, new Not(new MemFunc1(IsModemReady)), Pause);
            selectsim.AddEdge(monitoring, new MemFunc1(IsAuthOK), GetDeviceInfo);
            selectsim.AddEdge(authorizeErrorState, new Not(new MemFunc1(IsAuthOK)), WriteAuthorizationErrorMessage);
            // A non-fatal SIM error retries authorization on the same connection after a pause. A
            // fatal one drops the connection and goes back to choose another.
            authorizeErrorState.AddEdge(selectsim, new MemFunc1(IsTemporaryAuthError), Pause);
            authorizeErrorState.AddEdge(selectSIM, new Not(new MemFunc1(IsTemporaryAuthError)), RemoveConnection);
            monitoring.AddEdge(gprsattach, new MemFunc1(IsRegistrationOK), null);
            // Without network registration the port is closed and the next connection is tried,
            // which costs one attempt, since StartMonitoring counted it.
            monitoring.AddEdge(selectSIM, new Not(new MemFunc1(IsRegistrationOK)), CloseComport);
            // The port is closed on both outcomes, so dialing in RasDialState happens with the
            // command port released.
            gprsattach.AddEdge(wait, new MemFunc1(IsGprsON), CloseComport);
            gprsattach.AddEdge(selectSIM, new Not(new MemFunc1(IsGprsON)), CloseComport);
            // These events come from OnConnect, OnDisconnect and OnConnectionError, which Open
            // subscribes to the current connection.
            wait.AddEdge(NetworkUpState, ConnectorStateMachine.connectionOpenedEvent, null);
            wait.AddEdge(NetworkDownState, ConnectorStateMachine.conectionLostEvent, null);
            NetworkUpState.AddEdge(NetworkDownState, ConnectorStateMachine.conectionLostEvent, null);
            // After a lost connection is closed, the cycle restarts from closing all connections,
            // then rotating to the next one.
            NetworkDownState.AddEdge(closeconnections, new MemFunc1(Unconditional), null);

            return stm;
        }

        #region INetworkIndicator Member
        /// <summary>
        /// Reports false while the connection list is empty, for example after SelectConnection
        /// cleared it.
        /// </summary>
        public bool NetworkAvailable
        {
            get
            {
                if (CurrentConnection == null)
                {
                    return false;
                }
                return CurrentConnection.NetworkAvailable;
            }
        }

        #endregion

        #region Application code executed by Machine

        #region ConnectorStateMachine actions

        /// <summary>
        /// Closes connections left open at the Connection level, not just the current one; the
        /// result feeds the next edge.
        /// </summary>
        private void CloseAllConnections()
        {
            isConnectionsClosed = Connection.CloseAllOpenedConnections();
        }

        /// <summary>
        /// Метод вызова установки соединения на порту. 
        /// </summary>
        private void Open()
        {
            // Handlers are attached before OpenConnection so that a connect or error raised during
            // the call still posts its event to the machine.
            CurrentConnection.OnConnectHandler += new ConnectionEventHandler(OnConnect);
            CurrentConnection.OnDisconnectHandler += new ConnectionEventHandler(OnDisconnect);
            CurrentConnection.OnErrorHandler += new ConnectionEventHandler(OnConnectionError);
            CurrentConnection.OpenConnection();
        }

        /// <summary>
        /// Откорытие последовательного порта.
        /// </summary>
        private void OpenComport()
        {
            CurrentConnection.OpenPort();
        }

        private void CloseComport()
        {
            CurrentConnection.ClosePort();
        }

        /// <summary>
        /// Метод разрыва соединения на порту.
        /// </summary>
        private void Close()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызов Close метода для соединения.");
            }
            // The flag is cleared before the timer is stopped so that a ConnectionTest already
            // running on a timer thread does not re-arm the timer afterwards.
            connectionGuardEnabled = false;
            StopConnectionGuard();
            CurrentConnection.ClosingConnection();
            // Removing with a new delegate works because delegates with the same target and method
            // compare equal, so the handlers added in Open are detached.
            CurrentConnection.OnConnectHandler -= new ConnectionEventHandler(OnConnect);
            CurrentConnection.OnDisconnectHandler -= new ConnectionEventHandler(OnDisconnect);
            CurrentConnection.OnErrorHandler -= new ConnectionEventHandler(OnConnectionError);
            CurrentConnection.CloseConnection();
        }

        /// <summary>
        /// Переключение на новое соединиение. 
        /// </summary>
        private void SelectConnection()
        {
            // When the limit is reached, the list is emptied instead of rotating;
            // IsConnectionListEmpty then sends the machine to FinalState.
            if (connectAttemptCount >= config.MaxConnectionAttemptCount)
            {
                RequestReboot();
                connections.RemoveAll();
                return;
            }
            if (connections.Count > 0)
            {
                // CircularList.Next advances before reading, so with connections A and B and the
                // index at 0, the first selection is B, then A, then B again.
                connections.Next();
                if (log.IsInfoEnabled)
                {
                    log.Info("Переключаемся на новое соединение " + CurrentConnection.Name);
                }
            }
        }

        #endregion
        #endregion

        #region Helper methods


        /// <summary>
        /// Any failure while building connections or guards surfaces as a
        /// ConnectorInitializationException that keeps the original as inner exception.
        /// </summary>
        void CreateObjects()
        {
            try
            {
                CreateConnections();
                CreateConnectionGuard();
            }
            catch (Exception ex)
            {
                throw new ConnectorInitializationException("Ошибка создания объекта: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Connections are added in config order, which sets the rotation order used by
        /// SelectConnection.
        /// </summary>
        void CreateConnections()
        {
            foreach (ConnectionConfig cfg in config.ConnectionCfgs)
            {
                Connection conn = new Connection(cfg);
                connections.Add(conn);
            }
        }

        void CreateConnectionGuard()
        {
            foreach (ConnectionGuardConfig cfg in config.GuardCfgs)
            {
                ConnectionGuard guard = new ConnectionGuard(cfg);
                // Both guard outcomes end up posting the same connection-lost event to the
                // machine.
                guard.OnConnectionLost += new ConnectionGuardHandler(OnConnectionLost);
                guard.OnConnectionError += new ConnectionGuardHandler(OnConnectionError);
                guards.Add(guard);
            }
        }

        /// <summary>
        /// Конфигурирование подключения от конфигурационного файла.
        /// </summary>
        private void Configure()
        {
            // Must run before CreateObjects, which builds objects from the connection and guard
            // config lists loaded here.
            config.Load(node);
        }

        /// <summary>
        /// Выполнить программный сброс модема. 
        /// Устанавливается сигнал сброса на линии RTS (низкий уровень).
        /// </summary>
        private void Reset()
        {
            // deviceReady is cleared first, so a failed or silent reset leaves IsPowerUp false and
            // the machine goes to FinalState.
            deviceReady = false;

            try
            {
                CurrentConnection.ModemAdapter.Open();
                CurrentConnection.OnCTS += new ConnectionEventHandler(OnCTSSignalHandler);
                // Clears a signal left from an earlier reset so the wait below reacts only to this
                // one.
                resetDoneEvent.Reset();
                // With hardware reset, OnResetRequest lets a subscriber cycle the modem's power.
                // The loop then probes the modem every 500 ms and has no limit. It ends only when
                // OnCTSSignalHandler or OnPowerUp sets the event.
                if (config.HwResetEnabled)
                {
                    if (OnResetRequest != null)
                    {
                        OnResetRequest(this);
                    }

                    bool test = false;
                    while (!test)
                    {
                        CurrentConnection.TestPowerOnModem();
                        test = resetDoneEvent.WaitOne(500, false);
                    }
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("Сброс выполнен");
                    }
                }
                else
                {
                    try
                    {
                        // A ResetModemExceptions failure is logged and leaves deviceReady false;
                        // other exceptions leave the method.
                        CurrentConnection.Reset();
                        // The CTS handler runs inside Reset, so a modem that never raised CTS leaves
                        // the event unset and deviceReady false: the wait is bounded.
                        resetDoneEvent.WaitOne(500, false);
                    }
                    catch (ResetModemExceptions e)
                    {
                        log.Error("Ошибка операции: " + e.Message);
                        deviceReady = false;
                    }
                }
            }
            finally
            {
                // The CTS handler is detached and the adapter closed even when the reset throws,
                // so later CTS changes do not touch deviceReady.
                CurrentConnection.OnCTS -= new ConnectionEventHandler(OnCTSSignalHandler);
                CurrentConnection.ModemAdapter.Close();
            }
        }

        private void UpdateDeviceParams()
        {
            (connections.CurrentItem as Connection).UpdateDeviceConfig();
        }

        /// <summary>
        /// Static because it is bound in a field initializer.
        /// </summary>
        private static bool UnconditionalFunc()
        {
            return true;
        }

        /// <summary>
        /// Метод авторизации SIM карты. В немм идет пробрасывание
        /// кода PIN карты в ее чипсет. В случае оложительного ответа
        /// на этот запрос устанавливается свойство соединения.
        /// </summary>
        private void SelectSIM()
        {
            // Any exception, not only a refused PIN, counts as failed authorization, which sends
            // the machine to AuthorizationErrorState.
            try
            {
                if (CurrentConnection.SelectSIM())
                {
                    if (log.IsInfoEnabled)
                    {
                        log.Info("Авторизация SIM карты прошла успешно");
                    }
                    loginOk = true;
                }
                else
                {
                    if (log.IsInfoEnabled)
                    {
                        log.Info("Авторизация SIM карты не удалась");
                    }
                    loginOk = false;
                }
            }
            catch (Exception ex)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error("Ошибка работы с SIM картой. "
                        + ex.Message + ": " + CurrentConnection.LastError);
                }
                loginOk = false;
            }
        }

        private void StartMonitoring()
        {
            // Each entry into MonitoringState counts as one connect attempt. The count is reset
            // only when the network comes up, so the limit counts consecutive failures.
            connectAttemptCount++;
            CurrentConnection.StartMonitoring();
        }

        private void StopMonitoring()
        {
        }

        private void GetDeviceInfo()
        {
            CurrentConnection.GetDeviceInfo();
        }

        /// <summary>
        /// Runs on a thread-pool thread raised by System.Timers.Timer. The timer is stopped while
        /// the test runs, and the guard tests only while the network is up. Results come back
        /// through the guard's OnConnectionLost and OnConnectionError events.
        /// </summary>
        private void ConnectionTest(object sender, ElapsedEventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Событие таймера контроля соединения.");
            }
            //Останавливаем таймер, так как текущий поток отработав остновиться
            StopConnectionGuard();

            if (CurrentConnection.NetworkAvailable)
            {
                CurrentGuard.TestConnection();
            }

            if (connectionGuardEnabled)
            {
                StartConnectionGuard();
            }
        }

        /// <summary>
        /// With no current connection, GPRS counts as not attached, so the machine goes back to
        /// SelectConnectionState.
        /// </summary>
        private void GprsAttach()
        {
            if (CurrentConnection == null)
            {
                isGprsAttached = false;
                return;
            }
            isGprsAttached = CurrentConnection.AttachGprs();
        }

        private void ConnectionListEmptyMessage()
        {
            if (log.IsInfoEnabled)
            {
                log.Info("Ошибка при работе с операторами. Продолжение работы невозможно. Необходимо перезапустить сервис");
            }
        }

        /// <summary>
        /// With connections A, B, C and B current, removal leaves the index on C. The following
        /// SelectConnection calls Next, so A is chosen next.
        /// </summary>
        private void RemoveConnection()
        {
            CurrentConnection.ClosePort();
            if (log.IsDebugEnabled)
            {
                log.Debug("Удаляем соединение из списка");
            }
            connections.Remove(CurrentConnection);
        }

        /// <summary>
        /// Refreshes the line state that IsModemReady reads on the next edge check.
        /// </summary>
        private void ReadLineState()
        {
            //Опрос состояния линии CTS
            CurrentConnection.ReadModemLineState();
        }

        private void WriteWaitCtsMessage()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Ожидаем CTS сигнала на линии (сигнал, что модем готов к приему данных)");
            }
        }

        private void WriteAuthorizationErrorMessage()
        {
            if (log.IsInfoEnabled)
            {
                log.Info("Ошибка работы с SIM картой");
            }
        }

        /// <summary>
        /// Blocks the calling thread, which spaces out retries on the CTS and SIM edges.
        /// </summary>
        private void Pause()
        {
            Thread.Sleep(500);
        }

        /// <summary>
        /// Starting from 0, posting EERROR gives 4 and posting ECONNECT gives 5; ResetEvent(EERROR)
        /// then leaves 1.
        /// </summary>
        private void PostEvent(Events ev)
        {
            eventRegister |= (int)ev;
        }

        private void ResetEvent(Events ev)
        {
            eventRegister &= ~((int)ev);
        }

        /// <summary>
        /// Without hardware reset a reboot is requested, because the modem can only recover by a
        /// power cycle. The last error line is written in both cases.
        /// </summary>
        private void ModemResetErrorMessage()
        {
            if (!config.HwResetEnabled)
            {
                log.Error("Ошибка сброса модема. Модем не отвечает на команды, " +
                            "для продолжения работы модем необходимо сбросить по питанию. Требуется перезапустить сервис");
                RequestReboot();
            }
            log.Error("Ошибка сброса по питанию модема");
        }

        /// <summary>
        /// Запуск таймера контроля соединения
        /// </summary>
        private void StartConnectionGuard()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Запуск таймера контроля соединения.");
            }
            // The interval comes from the first guard and is re-read on every start, so the timer
            // period follows that guard's PingInterval in milliseconds.
            guardTimer.Interval = (double)CurrentGuard.PingInterval;
            guardTimer.Enabled = true;
        }

        /// <summary>
        /// Остановка таймера контроля соединения.
        /// </summary>
        private void StopConnectionGuard()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Остановка таймера контроля соединения.");
            }
            guardTimer.Enabled = false;
        }

        private void GetHwInformation()
        {
            ReleaseResources();
        }

        /// <summary>
        /// Closes all opened connections during Initialize; the stored flag is overwritten when
        /// CloseAllConnectionState runs.
        /// </summary>
        private void ReleaseResources()
        {
            CloseAllConnections();
        }

        private void RequestReboot()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Запрос перезагрузки.");
            }
            rebootEnabled = true;
        }

        /// <summary>
        /// Действие при входе в конечное состояние конечного автомата.
        /// </summary>
        private void FinalStateEntryAction()
        {
            log.Info("GprsConnector закончил работу вследствии критической ошибки в процессе работы.");
            if (rebootEnabled)
            {
                SystemRebootRequest();
            }
        }

        /// <summary>
        /// Код выполняемый при входе в состояние SetNetworkUp.
        /// </summary>
        private void SetNetworkUpStateEntryAction()
        {
            // The flag is set before the timer starts so the first tick re-arms it, and the
            // attempt count is reset because a working connection ends the failure run.
            connectionGuardEnabled = true;
            connectAttemptCount = 0;
            StartConnectionGuard();
        }
        #endregion
 
        #region Guards
        #region Property access methods for timestamp data

        /// <summary>
        /// Null when the list is empty; NetworkAvailable, IsNetworkUp and GprsAttach check for that
        /// before using it.
        /// </summary>
        private Connection CurrentConnection
        {
            get
            {
                return connections.CurrentItem as Connection;
            }
        }

        private ConnectionGuard CurrentGuard
        {
            get
            {
                // Always the first configured guard, whichever connection is current.
                return guards[0] as ConnectionGuard;
            }
        }
        #endregion
        #region Predicates

        private bool IsConnectionsClosed()
        {
            return isConnectionsClosed;
        }

        private bool IsNetworkUp()
        {
            if (CurrentConnection == null)
            {
                return false;
            }
            return CurrentConnection.NetworkAvailable;
        }

        private bool IsModemReady()
        {
            return CurrentConnection.IsModemReady;
        }

        private bool IsPortOpen()
        {
            return CurrentConnection.IsPortOpen;
        }

        private bool IsPowerUp()
        {
            return deviceReady;
        }

        private bool IsAuthOK()
        {
            return loginOk;
        }

        private bool IsConnectionListEmpty()
        {
            return 0 == connections.Count;
        }

        /// <summary>
        /// A non-fatal error keeps the connection and retries authorization; a fatal one removes
        /// it.
        /// </summary>
        private bool IsTemporaryAuthError()
        {
            return !(CurrentConnection as Connection).IsFatalError;
        }

        private bool IsRegistrationOK()
        {
            return CurrentConnection.IsRegistrate;
        }

        private bool IsGprsON()
        {
            return isGprsAttached;
        }
        #endregion
        #endregion

        #region Модем. Обработка событий.
        /// <summary>
        /// Attached only during Reset; it records whether the modem is ready and wakes the wait in
        /// Reset.
        /// </summary>
        private void OnCTSSignalHandler()
        {
            log.Debug("Изменеие состояния линии CTS");
            deviceReady = CurrentConnection.IsModemReady;
            resetDoneEvent.Set();
        }

        /// <summary>
        /// Обработчик событий от соединений возникающих после включения питания
        /// модема
        /// </summary>
        private void OnPowerUp(string message)
        {
            // The event is set here only when power-up fails, so a hardware reset wait ends with
            // deviceReady false; on success the CTS handler has to end the wait.
            log.Debug(message);
            deviceReady = CurrentConnection.IsModemPowerUp();
            if (!deviceReady)
            {
                log.Error("============================================================================================================================");
                log.Error("|| Нет сигнала на линии CTS модема! Возможно на модеме отсутствует питание. Проверте правильность подключения устройства! ||");
                log.Error("============================================================================================================================");
                resetDoneEvent.Set();
            }
        }

        private void OnModemError()
        {
            deviceReady = false;
        }

        /// <summary>
        /// Loss, disconnect and error callbacks all post the same event, which the machine acts on
        /// only in RasDialState and SetNetworkUpState.
        /// </summary>
        private void OnConnectionLost()
        {
            connectorStateMachine.PostEvent(ConnectorStateMachine.conectionLostEvent);
        }

        private void OnConnect()
        {
            connectorStateMachine.PostEvent(ConnectorStateMachine.connectionOpenedEvent);
        }

        private void OnDisconnect()
        {
            connectorStateMachine.PostEvent(ConnectorStateMachine.conectionLostEvent);
        }

        private void OnConnectionError()
        {
            connectorStateMachine.PostEvent(ConnectorStateMachine.conectionLostEvent);
        }
        #endregion

        #region IConnector Member

        public void Connect()
        {
            // Public start of the connect cycle; in the graph, the open event leads out of
            // InitialState only.
            connectorStateMachine.PostEvent(ConnectorStateMachine.openEvent);
        }

        public void PowerUp()
        {
            OnPowerUp("Обработка события OnPowerUp");
        }
        #endregion

        /// <summary>
        /// Диспечер. 
        /// </summary>
        /// <param name="node"></param>
        public void Initialize(XmlNode node)
        {

            // The node is stored before Configure reads it. Configure must precede CreateObjects,
            // and the machine starts only after all three steps succeed; on failure the exception
            // is rethrown and the machine is never started.
            this.node = node;
            try
            {
                Configure();
                CreateObjects();
                GetHwInformation();
            }
            catch (Exception ex)
            {
                log.Error("Ошибка создания объекта GprsConnector: " + ex.Message);
                throw new ConnectorInitializationException("Ошибка инициализации объекта GprsConnector: " + ex.Message);
            }

            connectorStateMachine.Start();
            connectorStateMachine.PostEvent(ConnectorStateMachine.createConnectionEvent);
        }

        #region IDevice Member

        public event QuavovelDeviceInterface.QuavovelDeviceNotificationHandler OnResetRequest;
        /// <summary>
        /// Raised from FinalStateEntryAction when a reboot was requested; with no subscribers it
        /// only logs.
        /// </summary>
        public void SystemRebootRequest()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Оповещение о событии OnSystemRebootRequest.");
            }
            if (OnSystemRebootRequest != null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("На событие OnSystemRebootRequest есть подписчики.");
                }
                OnSystemRebootRequest(this);
            }
        }
        /// <summary>
        /// Stored and returned only; set to DTYPE_NONE in the constructor.
        /// </summary>
        public DeviceType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        #endregion

        #region INetworkIndicator Member

        public event QuavovelDeviceInterface.QuavovelDeviceNotificationHandler OnSystemRebootRequest;

        #endregion
    }
}
