/*
 * Manages a GPRS data connection over a serial GSM modem together with a RAS dial-up entry. The
 * constructor builds the CME error-text table and the list of temporary error codes, parses the
 * port number and wires the RAS dialer events. Callers open the serial port, which also detects
 * the modem model, before the SIM, registration, GPRS and reset methods send AT commands.
 * OpenConnection rebuilds the phonebook file and dials, and the RAS callbacks then keep isActive
 * current. lastError and fatalError hold the outcome of the most recent modem error that
 * SetErrorStatus or CheckPassword parsed.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections;

using Ras;
using log4net;

using GprsConnector.Exceptions;
using GprsConnector.ModemController;

namespace GprsConnector {
    public class Connection : IConnection, INetworkIndicator {
        /// <summary>
        /// One shared logger for every instance; the static CloseAllOpenedConnections also writes
        /// to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #region Коды ошибок GSM модема
        /// <summary>
        /// The numeric values are the modem's CME error numbers. SetErrorStatus turns a number
        /// taken from a reply into this enum and then uses it as the key into simCmeErrorCodes.
        /// </summary>
        private enum SimCmeErrorCodes {
            [System.ComponentModel.Description("Phone Failure")]
            CME_PHONE_FAILURE = 0,
            [System.ComponentModel.Description("No connection to phone")]
            CME_PHONE_NO_CONNECTION = 1,
            [System.ComponentModel.Description("Phone-adapter link reserved")]
            CME_PHONEADAPTER_LINK_RESERVED = 2,
            [System.ComponentModel.Description("Operation not allowed")]
            CME_OPERATION_NOT_ALLOWED = 3,
            [System.ComponentModel.Description("Operation not supported")]
            CME_OPERATION_NOT_SUPPORTED = 4,
            [System.ComponentModel.Description("PH-SIM PIN required")]
            CME_PH_SIM_REQUIRED = 5,
            [System.ComponentModel.Description("PH-FSIM PIN required")]
            CME_PH_FSIM_REQUIRED = 6,
            [System.ComponentModel.Description("PH-FSIM PUK required")]
            CME_PH_FSIM_PUK_REQUIRED = 7,
            [System.ComponentModel.Description("SIM not inserted")]
            CME_SIM_NOT_INSERTED = 10,
            [System.ComponentModel.Description("SIM PIN required")]
            CME_PIN_REQUIRED = 11,
            [System.ComponentModel.Description("SIM PUK required")]
            CME_SIM_PUK_REQUIRED = 12,
            [System.ComponentModel.Description("SIM failure")]
            CME_SIM_FAILURE = 13,
            [System.ComponentModel.Description("SIM busy")]
            CME_SIM_BUSY = 14,
            [System.ComponentModel.Description("SIM wrong")]
            CME_SIM_WRONG = 15,
            [System.ComponentModel.Description("Incorrect password")]
            CME_INCORRECT_PASSWORD = 16,
            [System.ComponentModel.Description("SIM PIN2 required")]
            CME_SIM_PIN2_REQUIRED = 17,
            [System.ComponentModel.Description("SIM PUK2 required")]
            CME_SIM_PUK2_REQUIRED = 18,
            [System.ComponentModel.Description("Memory full")]
            CME_MEMORY_FULL = 20,
            [System.ComponentModel.Description("Invalid index")]
            CME_INVALID_INDEX = 21,
            [System.ComponentModel.Description("Not found")]
            CME_NOT_FOUND = 22,
            [System.ComponentModel.Description("Memory failure")]
            CME_MEMORY_FAILURE = 23,
            [System.ComponentModel.Description("Text string too long")]
            CME_TEXT_TOO_LONG = 24,
            [System.ComponentModel.Description("Invalid characters in text string")]
            CME_INVALID_CHARS_IN_TEXT = 25,
            [System.ComponentModel.Description("Dial string too long")]
            CME_DIAL_STRING_TOO_LONG = 26,
            [System.ComponentModel.Description("Invalid characters in dial string")]
            CME_INVALID_CHARS_IN_DIAL = 27,
            [System.ComponentModel.Description("No network service")]
            CME_NO_NETWWORK_SERVICE = 30,
            [System.ComponentModel.Description("Network timeout")]
            CME_NETWORK_TIMEOUT = 31,
            [System.ComponentModel.Description("Network not allowed emergency calls only")]
            CME_NETWORK_NOT_ALLOWED_EMERGENCY_CALL_ONLY = 32,
            [System.ComponentModel.Description("Network personalization PIN required")]
            CME_NETWORK_PERSONALIZATION_PIN_REQUIRED = 40,
            [System.ComponentModel.Description("Network personalization PUK required")]
            CME_NETWORK_PUK_REQUIRED = 41,
            [System.ComponentModel.Description("Network subset personalization PIN required")]
            CME_NETWORK_SUBSET_PIN_REQUIRED = 42,
            [System.ComponentModel.Description("Network subset personalization PUK required")]
            CME_NETWORK_SUBSET_PUK_REQUIRED = 43,
            [System.ComponentModel.Description("Service provider personalization PIN required")]
            CME_SERVICE_PROVIDER_PIN_REQUIRED = 44,
            [System.ComponentModel.Description("Service provider personalization PUK required")]
            CME_SERVICE_PROVIDER_PUK_REQUIRED = 45,
            [System.ComponentModel.Description("Corporate personalization PIN required")]
            CME_CORPORATE_PIN_REQUIRED = 46,
            [System.ComponentModel.Description("Corporate personalization PUK required")]
            CME_CORPORATE_PUK_REAUIRED = 47,
            [System.ComponentModel.Description("PH-SIM PUK required (PH-SIM PUK may also be referred to as Master Phone Code")]
            CME_PH_SIM_PUK_REQUIRED = 48,
            [System.ComponentModel.Description("Unknown")]
            CME_UNKNOWN = 100,

            [System.ComponentModel.Description("service option not supported")]
            CME_SERVICE_OPTION_NOT_SUPPORTED = 132,
            [System.ComponentModel.Description("requested service option not subscribed")]
            CME_REQUESTED_SERVICE_OPTION_NOT_SUPPORTED = 133,
            [System.ComponentModel.Description("service option temporarily out of order")]
            CME_SERVICE_OPTION_TEMPORARILY_OUT_OF_ORDER = 134,
            [System.ComponentModel.Description("Operation temporary not allowed")]
            CME_OPERATION_TEMPORARY_NOT_ALLOWED = 256,
            [System.ComponentModel.Description("call barred")]
            CME_CALL_BARRED = 257,
            [System.ComponentModel.Description("phone is busy")]
            CME_PHONE_BEASY = 258,
            [System.ComponentModel.Description("user abort")]
            CME_USER_ABORT = 259,
            [System.ComponentModel.Description("invalid dial string")]
            CME_INVALID_DIAL_STRING = 260,
            [System.ComponentModel.Description("ss not executed")]
            CME_SS_NOT_EXECUTED = 261,
            [System.ComponentModel.Description("SIM blocked")]
            CME_SIM_BLOCKED = 262
        }
        #endregion
        /// <summary>
        /// Maps boxed SimCmeErrorCodes values to readable text. Hashtable.Add throws on a duplicate
        /// key, so each enum value can be added only once in the constructor.
        /// </summary>
        private Hashtable simCmeErrorCodes = new Hashtable();
        //Обработчики событий
        public event ConnectionEventHandler OnConnectHandler;
        /// <summary>
        /// Raised from OnDisconnectEvent after isActive has been cleared.
        /// </summary>
        public event ConnectionEventHandler OnDisconnectHandler;
        /// <summary>
        /// Raised from OnErrorEvent, including dialer notifications that OnNotifyEvent forwards
        /// with a nonzero error.
        /// </summary>
        public event ConnectionEventHandler OnErrorHandler;
        /// <summary>
        /// Raised by WaitCTS as soon as the modem reports that it is ready, before WaitCTS returns
        /// true.
        /// </summary>
        public event ConnectionEventHandler OnCTS;
        private ArrayList CmeFatalErrorList;
        /// <summary>
        /// Holds boxed ints, not enum values. SetErrorStatus calls Contains with an int, so any
        /// entry added here must also be an int or it will never match.
        /// </summary>
        private ArrayList CmeTemporaryErrorList;

        /// <summary>
        /// Set by GetModemType and used to choose model-specific AT commands. Generic gets no
        /// flow-control, SIM-ID or reset command.
        /// </summary>
        private enum ModemType {
            Generic,
            MC35,
            SIM300
        }

        /// <summary>
        /// File name of the RAS phonebook, placed in the application base directory by the
        /// constructor.
        /// </summary>
        private const string PHONE_BOOK_NAME = "phones.pbk";

        /// <summary>
        /// True between the RAS Connected event and a disconnect, an error or ClosingConnection.
        /// NetworkAvailable returns this value.
        /// </summary>
        private bool isActive;
        private ConnectionConfig config;
        private GprsConnector.ModemController.Modem modem;
        private RasConnection rasConnection;
        private string phonebookName;
        /// <summary>
        /// Set by CheckPassword and SetErrorStatus. After a CME number is parsed, it is false only
        /// when that number is in CmeTemporaryErrorList.
        /// </summary>
        private bool fatalError;
        /// <summary>
        /// Set true only by StartMonitoring after the operator name and signal quality were read.
        /// StartMonitoring, GetDeviceInfo or their exceptions can clear it.
        /// </summary>
        private bool isSimAuth;
        /// <summary>
        /// Keeps its default, Generic, until OpenPort has called GetModemType.
        /// </summary>
        private ModemType modemType;

        /// <summary>
        /// Stays null until CheckPassword or SetErrorStatus records an error.
        /// </summary>
        private string lastError;
        public bool NetworkAvailable {
            get { return isActive; }
        }

        public bool IsPortOpen {
            // Passes straight through to the modem object; no state is cached here.
            get { return modem.IsPortOpen; }
        }

        public bool IsModemReady {
            // Reflects the line state last read by ReadModemLineState, so it may be stale unless
            // WaitCTS or TestPowerOnModem ran shortly before.
            get { return modem.IsModemReady; }
        }

        public string LastError {
            get { return lastError; }
        }

        public bool IsFatalError {
            get { return fatalError; }
        }

        public string Name {
            get {  return config.ProviderName; }
        }
        
        public bool IsRegistrate {
            // Shows the last result of StartMonitoring, not a live network query.
            get {
                return isSimAuth; 
            }
        }

        /// <summary>
        /// Does no modem I/O. Serial traffic starts only when OpenPort is called.
        /// </summary>
        public Connection(ConnectionConfig config) {
            // The table is filled before anything else so SetErrorStatus can find error texts even
            // if the port check below throws.
            simCmeErrorCodes.Add(SimCmeErrorCodes.CME_PHONE_FAILURE, "Phone Failure");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PHONE_NO_CONNECTION, "No connection to phone");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PHONEADAPTER_LINK_RESERVED, "Phone-adapter link reserved");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_OPERATION_NOT_ALLOWED, "Операция запрещена");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_OPERATION_NOT_SUPPORTED, "Операция не поддерживается");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PH_SIM_REQUIRED, "Требуется ввести PH-SIM PIN");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PH_FSIM_REQUIRED, "Требуется ввести PH-FSIM PIN");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PH_FSIM_PUK_REQUIRED, "Требуется ввести PH-FSIM PUK");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_NOT_INSERTED, "SIM карта отсутствует в устройстве или повреждена");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PIN_REQUIRED, "Требуется ввести SIM PIN");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_PUK_REQUIRED, "Требуется ввести SIM PUK");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_FAILURE, "SIM failure");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_BUSY, "SIM карта занята");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_WRONG, "Неверная SIM карта");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_INCORRECT_PASSWORD, "Введен неверный пароль");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_PIN2_REQUIRED, "Требуется ввести SIM PIN2");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_PUK2_REQUIRED, "Требуется ввести SIM PUK2");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_MEMORY_FULL, "Нет свободной памяти");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_INVALID_INDEX, "Неправильный индекс");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NOT_FOUND, "Не найдено");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_MEMORY_FAILURE, "Ошибка работы с памятью");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_TEXT_TOO_LONG, "Длина текстовая стока больше максимально допустимого размера");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_INVALID_CHARS_IN_TEXT, "В стоке встретились недопустимые символы");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_DIAL_STRING_TOO_LONG, "Длина номера больше максимально допустимого размера");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_INVALID_CHARS_IN_DIAL, "В номере использованы недопустимые символы");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NO_NETWWORK_SERVICE, "Сеть недоступна");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NETWORK_TIMEOUT, "Network timeout");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NETWORK_NOT_ALLOWED_EMERGENCY_CALL_ONLY, "Network not allowed emergency calls only");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NETWORK_PERSONALIZATION_PIN_REQUIRED, "Network personalization PIN required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NETWORK_PUK_REQUIRED, "Network personalization PUK required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NETWORK_SUBSET_PIN_REQUIRED, "Network subset personalization PIN required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_NETWORK_SUBSET_PUK_REQUIRED, "Network subset personalization PUK required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SERVICE_PROVIDER_PIN_REQUIRED, "Service provider personalization PIN required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SERVICE_PROVIDER_PUK_REQUIRED, "Service provider personalization PUK required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_CORPORATE_PIN_REQUIRED, "Corporate personalization PIN required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_CORPORATE_PUK_REAUIRED, "Corporate personalization PUK required");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PH_SIM_PUK_REQUIRED, "PH-SIM PUK required (PH-SIM PUK may also be referred to as Master Phone Code");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_UNKNOWN, "Unknown");

            //Ошибки TE установленные стандартом ETSI
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SERVICE_OPTION_NOT_SUPPORTED, "Service option not supported");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_REQUESTED_SERVICE_OPTION_NOT_SUPPORTED, "requested service option not subscribed");
            simCmeErrorCodes.Add(SimCmeErrorCodes.CME_SERVICE_OPTION_TEMPORARILY_OUT_OF_ORDER, "Service option temporarily out of order");
            simCmeErrorCodes.Add(SimCmeErrorCodes.CME_OPERATION_TEMPORARY_NOT_ALLOWED, "Операция временно недоступна");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_CALL_BARRED, "call barred");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_PHONE_BEASY, "Телефон занят");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_USER_ABORT, "Операция прервана пользователем");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_INVALID_DIAL_STRING, "invalid dial string");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SS_NOT_EXECUTED, "ss not executed");
            simCmeErrorCodes.Add(Connection.SimCmeErrorCodes.CME_SIM_BLOCKED, "SIM карта заблокирована");
            // The temporary list must exist before FormCmeTemporaryErrors adds to it.
            CmeFatalErrorList = new ArrayList();
            CmeTemporaryErrorList = new ArrayList();
            FormCmeTemporaryErrors();
            FormCmeFatalErrors();
            fatalError = false;
            isActive = false;
            isSimAuth = false;
            this.config = config;
            // Only the first run of digits in the port name is used. For example, "COM12" gives
            // 12, and a name with no digits throws ArgumentException.
            Regex r = new Regex(@"\d+");
            Match m = r.Match(config.ComPortName);

            if (!m.Success) {
                throw new ArgumentException("Не верный формат: Имя последовательного порта дожно содержать его номер. Например COM1", "portName");
            }

            int portNumber = int.Parse(m.Value);

            // Accepts only 1 to 255. For example, "COM0" gives 0 and throws
            // ArgumentOutOfRangeException.
            if (portNumber < 1 || portNumber > 255) { 
                throw new ArgumentOutOfRangeException("portName", portNumber, "Допустимые номера последовательного порта 1-255");
            }

            modem = new Modem(portNumber);
            // BaseDirectory normally ends with a separator, so the plain concatenation produces a
            // path inside that directory.
            phonebookName = AppDomain.CurrentDomain.BaseDirectory + PHONE_BOOK_NAME;
            rasConnection = new RasConnection();

            // Set Dailing Parameters
            rasConnection.Phonebook = phonebookName;
            // Credentials and the entry name are copied once here. Config changes made after
            // construction do not reach the RAS object.
            rasConnection.Password = config.Password;
            rasConnection.UserName = config.Login;
            rasConnection.EntryName = config.ProviderName;

            // Handle Dialer Events one by one
            rasConnection.DialNotify1 += new RasDialNotify1EventHandler(OnNotifyEvent);
            // Connected, Disconnected and Error are the only paths that change isActive besides
            // ClosingConnection.
            rasConnection.Connected += new EventHandler(OnConnected);
            rasConnection.Disconnected += new EventHandler(OnDisconnectEvent);
            rasConnection.Error += new RasErrorEventHandler(OnErrorEvent);
        }

        // Initate Dial. 
        public void OpenConnection() {
            // The phonebook is rebuilt before every dial, so the dial always uses the current
            // config values.
            CreatePhoneBook();
            config.SetDeviceParams();
            rasConnection.Dial();
        }

        /// <summary>
        /// Hangs up only this instance's RAS connection. CloseAllOpenedConnections handles every
        /// RAS connection.
        /// </summary>
        public void CloseConnection() {
            rasConnection.HangUp();
        }

        /// <summary>
        /// Must run before any method that sends model-specific commands, because it sets
        /// modemType.
        /// </summary>
        public void OpenPort() {
            modem.Open();
            // The plain AT probe's reply is read only to clear it from the line before model
            // detection.
            modem.SendAT("AT");
            string[] answer;
            // Each SendAT is followed by one Response read, which keeps replies paired with their
            // commands.
            modem.Response(out answer);
            if (log.IsDebugEnabled) log.Debug("Получен ответ на команду AT");
            //Get model
            GetModemType();
            //Запустить управление аппаратным потоком
            if (modemType == ModemType.MC35) {
                // MC35 and SIM300 use different commands to turn on hardware flow control. For
                // Generic no command is sent before the reply read below.
                modem.SendAT(@"AT\Q3");
            } else if (modemType == ModemType.SIM300) {
                modem.SendAT("AT+IFC=2,2");
            }
            // The reply is only logged, so a modem that rejects the flow-control command still
            // leaves the port open.
            modem.Response(out answer);
            if (log.IsDebugEnabled) log.Debug("Получен ответ на команду set flow control");
            
        }

        /// <summary>
        /// Does not hang up a RAS connection. Use CloseConnection for that.
        /// </summary>
        public void ClosePort() {
            modem.Close();
        }

        /// <summary>
        /// Reapplies device parameters from config without rebuilding the phonebook or dialing.
        /// </summary>
        public void UpdateDeviceConfig() {
            config.SetDeviceParams();
        }

        /// <summary>
        /// Returns true when the SIM is already unlocked or the configured PIN is accepted.
        /// CheckPassword throws GprsException for any other SIM state or a failed query.
        /// </summary>
        public bool SelectSIM() {
            if (log.IsInfoEnabled) log.Info("Выбор SIM карты");

            //Проверка пин-кода sim карты
            if (CheckPassword()) {
                // CheckPassword returned true, meaning the SIM reports READY, so no PIN is sent.
                return true;
            }

            //ввод пин-кода
            modem.SendAT("AT+CPIN=" + config.PIN);
            // CheckPassword returned false, which happens only for the "SIM PIN" state. The
            // configured PIN has been sent above.
            Reply reply;
            modem.Response(out reply, ATCodes.ENTERPIN);

            // Any reply other than OK counts as a wrong PIN. SetErrorStatus then turns the CME
            // number into lastError and fatalError.
            if (reply.ErrorCode != "OK")
            {
                if (log.IsInfoEnabled)
                    log.Info("Введен неверный пин-код.");
                
                SetErrorStatus(reply.ErrorCode);

                // The command that reads the remaining attempts differs by model. For Generic no
                // command is sent.
                if (modemType == ModemType.MC35)
                {
                    modem.SendAT("AT^SPIC");
                }
                else if (modemType == ModemType.SIM300)
                {
                    modem.SendAT("AT+SPIC");
                }

                // The count of remaining attempts is only logged. It does not change the return
                // value or fatalError.
                Reply spicrly;
                modem.Response(out spicrly, ATCodes.SPIC);
                if (spicrly.ErrorCode == "OK")
                {
                    if (log.IsInfoEnabled)
                        log.Info("Внимание! Осталось " + spicrly.Result + " попыток.");
                }
            }
            
            return reply.ErrorCode == "OK";
        }

        /// <summary>
        /// Blocks for up to about 7 s while WaitCTS polls the modem lines. Exceptions are logged
        /// and rethrown.
        /// </summary>
        public bool IsModemPowerUp() {
            try {
                // A false result means the ready signal did not appear within the timeout.
                bool res = WaitCTS(7000);
                return res;
            } catch (Exception e) {
                log.Error("Ошибка при выполненении операции: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Reads the line state once, so IsModemReady is up to date. Errors are logged and
        /// swallowed.
        /// </summary>
        public void TestPowerOnModem() {
            try {
                ReadModemLineState();
            } catch (Exception e) {
                log.Error("Ошибка при работе с модемом: " + e.Message);
            }
        }

        /// <summary>
        /// Any exception from the attach request becomes false, so callers cannot tell a failure
        /// from a refusal.
        /// </summary>
        public bool AttachGprs() {
            try {
                return WaitGprs();
            } catch (Exception) {
                return false; 
            }
        }

        /// <summary>
        /// Can block for several minutes, because GetOperatorName keeps polling until the modem
        /// reports an operator.
        /// </summary>
        public void StartMonitoring() {
            try {
                string oper = GetOperatorName();
                // An empty name means no operator was found within GetOperatorName's polling
                // window.
                if (oper == string.Empty) {
                    isSimAuth = false;
                    return;
                }
                if (log.IsInfoEnabled) {
                  log.Info("Зарегистрировались в сети: " + oper);
                }
                // The value is a percentage from 0 to 100, or 99 when it is unknown. A scaled
                // value can never be 99: 30 gives 96 and 31 gives 100.
                int rssi = GetSignalQuality();
                if (log.IsInfoEnabled) {
                    if (rssi < 99) {
                        log.Info("Текущий уровень сигнала: " + rssi);
                    } else { 
                        log.Info("Невозможно определить уровень сигнала");
                    }
                }
                // Registration counts as successful even if the signal level stayed unknown.
                isSimAuth = true;
            }catch (Exception) {
                // Any failure, including a parse error in GetSignalQuality, clears the
                // registration flag.
                isSimAuth = false;
            }
        }

        /// <summary>
        /// Queries are sent in order: IMEI, modem info, then the SIM ID. A GprsException stops the
        /// remaining queries.
        /// </summary>
        public void GetDeviceInfo() {
            try {
                GetIMEI();
                GetATI();
                GetSimId();
            } catch (GprsException e) {
                if (log.IsErrorEnabled) {
                    log.Error("Ошибка работы с модемом: " + e.Message);
                }
                // Only GprsException is caught here. Any other exception type reaches the caller.
                isSimAuth = false;
            }
        }

        public void StopMonitoring() {
        }

        /// <summary>
        /// Закрывает все соединения, создаваемые этим приложением
        /// </summary>
        /// <returns>
        /// True - Если нет открытых соединений, или все соединения закрыты успешно,
        /// False - Если не удалось закрыть хотя бы одно соединение
        /// </returns>
        public static bool CloseAllOpenedConnections() {
            // Static, so it works on every RAS connection the enumerator reports, not only on this
            // instance's connection.
            RasConnection[] connections = null;
            try {
                connections = RasConnectionEnumerator.GetConnections();
                // A null array is treated as failure.
                if (connections == null) {
                    return false;
                }
            } catch (Exception e) {
                log.Error("Ошибка вызова метода GetConnections: " + e.Message);
                return false;
            }
            if (log.IsInfoEnabled) {
                log.Info("Обнаружено " + connections.Length + " соединений.");
            }
            // b starts true, so an empty array returns true.
            bool b = true;
            foreach (RasConnection connection in connections)
            {
                b = connection.HangUp();
                if (log.IsInfoEnabled) {
                    log.Info("Соединение закрыто.");
                }
            }
            // Holds the HangUp result of the connection handled last in the loop.
            return b;
        }

        /// <summary>
        /// Opens the port itself, then closes it on success. Counting the two fixed sleeps and the
        /// wait for the ready signal, it blocks for about 9 to 16 s.
        /// </summary>
        public void Reset() {

            try {
                // OpenPort sets modemType, which chooses the reset command below.
                OpenPort();
                if (log.IsDebugEnabled) log.Debug("вызов метода программного сброса");
                // MC35 uses a function reset and SIM300 uses a power-down command. Generic gets no
                // reset command but still goes through the waits.
                if (modemType == ModemType.MC35) {
                    modem.SendAT(String.Format("AT+CFUN=1,1"));
                    Reply reply;
                    modem.Response(out reply, ATCodes.CFUN);
                    if ("OK" == reply.ErrorCode) { 
                        log.Info("Reset: " + reply.Result);
                    }
                } else if (modemType == ModemType.SIM300) {
                    // The SIM300 reply is read as raw lines. Any non-empty reply is logged as
                    // done.
                    modem.SendAT(String.Format("AT+CPOWD=1"));
                    string[] answer;
                    modem.Response(out answer);
                    if (answer.Length > 0) { 
                        log.Info("Reset done");
                    }
                }
                //Ждем пока модем упадет
                Thread.Sleep(4000);
                // The result is not checked, so Reset finishes even if the ready signal does not
                // return within 7 s.
                WaitCTS(7000); 
            } catch (Exception e) {
                if (log.IsErrorEnabled) {
                    log.Error("Ошибка сброса модема: " + e.Message);
                }
                // Every failure is wrapped in ResetModemExceptions. On this path the port is not
                // closed.
                throw new ResetModemExceptions("Ошибка сброса модема", e);
            }
            // Reached only when no exception occurred. The 5 s sleep that follows gives the modem
            // time before the next OpenPort.
            ClosePort();
            Thread.Sleep(5000);
        }

        /// <summary>
        /// Ожидать готовности модема
        /// </summary>
        /// <param name="timeout">таймаут ожидания</param>
        /// <returns>True - модем готов перейти в режим передачи данных, иначе False</returns>
        private bool WaitCTS(int timeout) {
            // Counts only the sleep time, so the real wait is longer by the time each
            // ReadModemLineState call takes. A timeout of 7000 allows at most 70 polls.
            int current = 0;
            // A timeout of 0 or less skips the loop and returns false without reading the lines.
            while (current < timeout) {
                ReadModemLineState();
                if (modem.IsModemReady) {
                    if (OnCTS != null)
                        OnCTS();
                    return true;
                }
                Thread.Sleep(100);
                current += 100;
            }
            return false;
        }

        /// <summary>
        /// Matches by case-insensitive substring. For example, "MC35i" gives MC35, and a model
        /// containing neither name gives Generic.
        /// </summary>
        private ModemType GetModemModel(string model) {
            ModemType type = ModemType.Generic;
            if (model.ToLower().IndexOf("mc35") >= 0) {
                type = ModemType.MC35;
            } else if (model.ToLower().IndexOf("sim300") >= 0) {
                type = ModemType.SIM300;
            }
            return type;
        }

        /// <summary>
        /// Must run while the port is open. modemType is overwritten on every call.
        /// </summary>
        private void GetModemType() {
            if (log.IsDebugEnabled) {
                log.Debug("вызов метода Get GMM");
            }
            modem.SendAT(String.Format("AT+GMM"));
            Reply reply;
            modem.Response(out reply, ATCodes.GMM);
            if (log.IsInfoEnabled) {
                if (reply.ErrorCode == "OK") {
                    log.Info("Модем: " + reply.Result);
                } else {
                    log.Info("Не удалось получить версию устройства!");
                }
            }
            // reply.Result is used even when the query failed. A result without either model name
            // leaves modemType as Generic.
            modemType = GetModemModel(reply.Result);
        }

        #region Вспомогательные методы
        /// <summary>
        /// Writes the phonebook in three passes: the structured entry, the raw key/value settings,
        /// and the entry read back with adjusted options.
        /// </summary>
        private void CreatePhoneBook() {
            RasEntry entry = new RasEntry(config.ProviderName, config.CallNumber, config.DeviceType, config.DeviceName);
            if (log.IsDebugEnabled) {
                log.Debug("Имя телефонной книги " + phonebookName + ".");
            }
            // Deleting the old file first means no entry or key from an earlier config survives.
            if (File.Exists(phonebookName)) {
                File.Delete(phonebookName);
            }
            // Creates the file and the provider section that UpdatePhoneBook then writes into.
            RasEntry.SetEntry(phonebookName, entry);
            UpdatePhoneBook();
            // The entry is read back after the raw writes, so the final SetEntry starts from the
            // file's current state rather than the object built earlier.
            entry = RasEntry.GetEntry(phonebookName, config.ProviderName);
            // Clears the country-code, static-IP, static-DNS and header-compression option bits.
            // Unless UpdateIpSettings sets them again, the static IP and DNS values are not used.
            entry.Options &= ~(uint)(RasEntryOptions.UseCountryAndAreaCodes | RasEntryOptions.SpecificIpAddr | RasEntryOptions.SpecificNameServers | RasEntryOptions.IpHeaderCompression);

            // Must run after the bits are cleared above, because it sets them again only for the
            // addresses that config supplies.
            UpdateIpSettings(entry, config);

            // Writing a second time stores the options and addresses changed above.
            RasEntry.SetEntry(phonebookName, entry);
        }

        /// <summary>
        /// Writes fixed values under the section named by ProviderName. No value here depends on
        /// config except the section name.
        /// </summary>
        private void UpdatePhoneBook() {
            PhonebookFile pbk = new PhonebookFile(phonebookName);
            pbk.Open();

            ConnectionConfig entry = config;
            // Every key is written as a string. The file is opened before the writes and closed
            // after them.
            pbk.WriteValue(config.ProviderName, "DialMode", "1");
            pbk.WriteValue(config.ProviderName, "DialPercent", "75");
            pbk.WriteValue(config.ProviderName, "DialSeconds", "120");
            pbk.WriteValue(config.ProviderName, "HangUpPercent", "10");
            pbk.WriteValue(config.ProviderName, "HangUpSeconds", "120");
            pbk.WriteValue(config.ProviderName, "OverridePref", "15");

            // RedialAttempts of 0 together with RedialOnLinkFailure of 0 below mean RAS itself
            // does not redial after a failure.
            pbk.WriteValue(config.ProviderName, "RedialAttempts", "0");
            pbk.WriteValue(config.ProviderName, "RedialSeconds", "60");

            pbk.WriteValue(config.ProviderName, "IdleDisconnectSeconds", "0");
            pbk.WriteValue(config.ProviderName, "AuthRestrictions", "632");
            //Добавленные настройки
            pbk.WriteValue(config.ProviderName, "RedialOnLinkFailure", "0");

            pbk.WriteValue(config.ProviderName, "IpFrameSize", "0");
            pbk.WriteValue(config.ProviderName, "UseFlags", "1");
            pbk.WriteValue(config.ProviderName, "ConnectBPS", "115200");
            pbk.WriteValue(config.ProviderName, "Protocol", "0");
            pbk.WriteValue(config.ProviderName, "Compression", "0");
            pbk.WriteValue(config.ProviderName, "Speaker", "0");
            pbk.WriteValue(config.ProviderName, "TryNextAlternateOnFail", "0");

            pbk.WriteValue(config.ProviderName, "mdmProtocol", "532480");

            pbk.Close();
        }

        /// <summary>
        /// Задаем статические(адрес назначения и маску подсети) или динамические(IP-адрес назначается сервером) настройки IP-параметров для телефонной книги.
        /// </summary>
        /// <param name="re"></param>
        /// <param name="entry"></param>
        private void UpdateIpSettings(RasEntry re, ConnectionConfig entry) {
            // With no TCP/IP properties the entry keeps the cleared option bits from
            // CreatePhoneBook.
            if (entry.TcpIpProperties == null) {
                return;
            }

            // An empty string means the value is not set. Only non-empty strings are converted
            // with StringToIp.
            if (entry.TcpIpProperties.IpAddress != string.Empty)
            {
                re.IpAddress = RasEntry.StringToIp(entry.TcpIpProperties.IpAddress);
                re.Options |= (uint)RasEntryOptions.SpecificIpAddr;
            }

            // The name-server bit is set when either DNS address is given. Only the addresses that
            // are present are written, so with only the alternate set, Dns keeps its earlier
            // value.
            if (entry.TcpIpProperties.IpDnsAddress != string.Empty || entry.TcpIpProperties.IpDnsAlternateAddress != string.Empty)
            {
                re.Options |= (uint)RasEntryOptions.SpecificNameServers;
                if (entry.TcpIpProperties.IpDnsAddress != string.Empty)
                {
                    re.Dns = RasEntry.StringToIp(entry.TcpIpProperties.IpDnsAddress);
                }
                if (entry.TcpIpProperties.IpDnsAlternateAddress != string.Empty)
                {
                    re.DnsAlternate = RasEntry.StringToIp(entry.TcpIpProperties.IpDnsAlternateAddress);
                }
            }
        }

        /// <summary>
        /// Writes the same IP choices directly as phonebook keys. A given address writes assign
        /// value 2, and the null case writes zero addresses with assign value 1.
        /// </summary>
        private void UpdatePhoneBookIpSettings(PhonebookFile pbk, ConnectionConfig entry) {
            //Если не задано параметров адресации, устанвливаем адреса в 0 
            if (entry.TcpIpProperties == null) {
                // With no properties, all three addresses are reset to zeros. With properties,
                // only the non-empty fields are written below.
                pbk.WriteValue(entry.ProviderName, "IpAddress", "0.0.0.0");
                pbk.WriteValue(entry.ProviderName, "IpDnsAddress", "0.0.0.0");
                pbk.WriteValue(entry.ProviderName, "IpDns2Address", "0.0.0.0");
                pbk.WriteValue(entry.ProviderName, "IpAssign", "1");
                pbk.WriteValue(entry.ProviderName, "IpNameAssign", "1");
                return;
            }

            // IpAssign is written only when an address is given. An empty address leaves whatever
            // value the file already has.
            if (entry.TcpIpProperties.IpAddress != string.Empty)
            {
                pbk.WriteValue(entry.ProviderName, "IpAddress", entry.TcpIpProperties.IpAddress);
                pbk.WriteValue(entry.ProviderName, "IpAssign", "2");
            }

            // Mirrors UpdateIpSettings: either DNS address switches IpNameAssign, and each address
            // is written only when it is non-empty.
            if (entry.TcpIpProperties.IpDnsAddress != string.Empty || entry.TcpIpProperties.IpDnsAlternateAddress != string.Empty)
            {
                pbk.WriteValue(entry.ProviderName, "IpNameAssign", "2");
                if (entry.TcpIpProperties.IpDnsAddress != string.Empty)
                {
                    pbk.WriteValue(entry.ProviderName, "IpDnsAddress", entry.TcpIpProperties.IpDnsAddress);
                }
                if (entry.TcpIpProperties.IpDnsAlternateAddress != string.Empty)
                {
                    pbk.WriteValue(entry.ProviderName, "IpDns2Address", entry.TcpIpProperties.IpDnsAlternateAddress);
                }
            }
        }
        #endregion
        #region работа с модемом


        // Проверка пароля для sim карты
        private bool CheckPassword() {
            //Разрешение вывода кода ошибки при неудачной попытке ввода пароля
            modem.SendAT("AT+CMEE=1");
            // The CMEE reply is read but not checked. Numeric error mode matters because
            // SetErrorStatus extracts the first number from the reply.
            Reply reply;
            modem.Response(out reply, ATCodes.CMEE);

            // Queries the SIM state. Reply.Result carries the reported state text.
            modem.SendAT("AT+CPIN?");
            modem.Response(out reply, ATCodes.CPIN);
            if (log.IsDebugEnabled) {
                log.Debug("Получен ответ на команду AT+CPIN? " + reply.Result);
            }
            if (log.IsDebugEnabled) {
                log.Debug("Получен ответ на команду AT+CPIN? Код ошибки: - " + reply.ErrorCode);
            }
            // Three outcomes are possible: READY returns true, "SIM PIN" returns false so the
            // caller sends the PIN, and any other state throws.
            if (reply.ErrorCode == "OK") {
                if (reply.Result != "READY") {
                    // Any other state, such as a PUK request, cannot be handled with the
                    // configured PIN. It is marked fatal before the exception is thrown.
                    if (reply.Result != "SIM PIN") {
                        //Фатальная ошибка! Неудалось авторизоаться 
                        fatalError = true;
                        // lastError is the fixed prefix followed by the state the modem reported.
                        lastError = "Необходимо ввести " + reply.Result;
                        throw new GprsException("Ошибка авторизации - " + reply.Result);
                    }
                } else {
                    return true;
                }
            } else {
                // SetErrorStatus replaces this raw error code with the table text when it finds a
                // known number.
                lastError = reply.ErrorCode;
                SetErrorStatus(lastError);
                throw new GprsException("Ошибка авторизации ");
            }
            // Reached only for the "SIM PIN" state.
            return false;
        }

        /// <summary>
        /// The IMEI is only logged and not stored. A failed query is silently ignored.
        /// </summary>
        private void GetIMEI() {
            if (log.IsDebugEnabled) {
                log.Debug("вызов метода GetIMEI");
            }
            modem.SendAT("AT+GSN");
            Reply reply;
            modem.Response(out reply, ATCodes.GSN);
            if (reply.ErrorCode == "OK" && log.IsInfoEnabled) { 
                log.Info("IMEI: " + reply.Result);
            }
        }

        /// <summary>
        /// The modem description is only logged and not stored.
        /// </summary>
        private void GetATI() {
            if (log.IsDebugEnabled) {
                log.Debug("вызов метода Get ATI");
            }
            modem.SendAT(String.Format("ATI"));
            Reply reply;
            modem.Response(out reply, ATCodes.ATI);
            if (log.IsInfoEnabled) {
                if (reply.ErrorCode == "OK") {
                    log.Info("Устройство: " + reply.Result);
                } else {
                    log.Info("Не удалось получить версию устройства!");
                }
            }
        }

        /// <summary>
        /// Для номера sim карты выполняется в основном потоке
        /// </summary>
        private void GetSimId() {
            // Only MC35 is queried. Other models skip the query without logging.
            if (modemType == ModemType.MC35) {
                if (log.IsDebugEnabled) {
                    log.Debug("вызов метода Get SIM ID");
                }
                modem.SendAT("AT^SCID");
                Reply reply;
                modem.Response(out reply, ATCodes.SCID);
                if (reply.ErrorCode == "OK") {
                    if (log.IsInfoEnabled) {
                        log.Info("Номер SIM карты: " + reply.Result);
                    }
                }else {
                    SetErrorStatus(reply.ErrorCode);
                    if (log.IsInfoEnabled) {
                        log.Info("Ошибка получения номера SIM карты: " + lastError);
                    }
                }
            }
        }

        /// <summary>
        /// Для определения провайдера необходимо подождать определенное время пока модем не соединится с ним
        /// </summary>
        /// <returns></returns>
        private string GetOperatorName() {
            // Polls every 500 ms for 480 rounds, which is 240 s of sleep plus the time each
            // command takes. An empty string comes back only when all rounds fail.
            for (int time = 0; time < (120 * 2) * 1000; time += 500) { 
                modem.SendAT("AT+COPS?");
                Reply reply;
                modem.Response(out reply, ATCodes.COPS);
                if (reply.ErrorCode == "OK") {
                    // The greedy pattern covers everything from the first quote to the last one.
                    // For a result of 0,0,"Op" the match is "Op" with the quotes kept; Trim
                    // removes only whitespace.
                    Regex rx = new Regex(@""".+""");
                    Match m = rx.Match(reply.Result);
                    if (m.Success) {
                        // Returns on the first quoted name, which ends the polling early.
                        return m.Value.ToString().Trim();
                    }
                } else {
                    // Failed queries update lastError and fatalError but do not stop the polling.
                    SetErrorStatus(reply.ErrorCode);
                    if (log.IsInfoEnabled) {
                        log.Info("Ошибка регистрации в сети: " + lastError);
                    }
                }
                Thread.Sleep(500);
            }
            // An empty result tells StartMonitoring that registration failed.
            return String.Empty;

        }

        /// <summary>
        /// Запросить уровень сигнала GSM сети
        /// </summary>
        /// <returns>уровень сигнала в процентах или 99, если его не удалось определить</returns>
	    private int GetSignalQuality() {
            // Tries up to five times, 300 ms apart, and stops at the first reading below 99.
            Reply reply;
            int i = 0;
            // Starts at 99, so 99 is returned if no attempt succeeds.
            int rssi = 99;
            while (i < 5) {
                //Выполняем команду с 5 попытками
                modem.SendAT("AT+CSQ");
                modem.Response(out reply, ATCodes.CSQ);
                if (reply.ErrorCode == "OK") {
                    Regex rx = new Regex(@"\d+");
                    Match m = rx.Match(reply.Result);
                    // Takes the first number in the reply, the raw 0 to 31 level. For example, 20
                    // gives 2000 / 31 = 64 and 31 gives 100. A reply with no digits makes
                    // int.Parse throw.
                    if ((rssi = int.Parse(m.Value)) < 99) {
                        return (rssi * 100) / 31;
                    }
                }
                i++;
                System.Threading.Thread.Sleep(300);
            }
            // Here rssi is 99, either from its start value or from the modem reporting 99.
            return rssi;
        }

        /// <summary>
        /// Установка статуса ошибки
        /// </summary>
        /// <param name="message">Сообщение</param>
        private void SetErrorStatus(string message) {
            // Takes the first run of digits. For example, "+CME ERROR: 14" gives 14, which is in
            // the temporary list, so fatalError becomes false.
            Regex r = new Regex(@"\d+");
            Match m = r.Match(message);
            // With no digits in the message fatalError keeps its previous value.
            int iError = 0;
            if (m.Success) {
                iError = int.Parse(m.Value.ToString());
                //проверим тип ошибки
                if (CmeTemporaryErrorList.Contains(iError)) {
                    fatalError = false;
                } else {
                    fatalError = true;
                }

            }
            // Enum.Parse accepts any numeric string, even one with no defined member. Such a value
            // has no table entry, so the lookup below returns null.
            SimCmeErrorCodes error = (SimCmeErrorCodes)Enum.Parse(typeof(SimCmeErrorCodes), iError.ToString(), true);
            object errorText = simCmeErrorCodes[error];
            // Falls back to the raw message when the number has no text, so lastError is never
            // left null here.
            lastError = errorText != null ? errorText.ToString() : message;
        }

        /// <summary>
        /// Прочитать состояние линий модема
        /// </summary>
        public void ReadModemLineState() {
            // Updates the modem's line state, which IsModemReady then reports.
            modem.Signals();
        }

        #endregion


        #region Обработчики событий
        /// <summary>
        /// Runs for RAS errors and for notifications that OnNotifyEvent forwards. The connection is
        /// marked inactive before listeners are told.
        /// </summary>
        private void OnErrorEvent(object sender, RasErrorEventArgs e) {

            if (log.IsInfoEnabled) {
                log.Info("Ошибка соединения. Код ошибки: " + e.ErrorCode.ToString() + ": " + e.ErrorMessage + ".");
            }
            // Cleared before the handler runs, so a handler that reads NetworkAvailable already
            // sees false.
            isActive = false;
            if (OnErrorHandler != null) {
                OnErrorHandler();
            }
        }

        /// <summary>
        /// Logs each dial stage. A nonzero error is sent to OnErrorEvent instead.
        /// </summary>
        private void OnNotifyEvent(object sender, RasDialNotify1EventArgs e) {
            if (log.IsInfoEnabled) {
                // Substring(6) removes the "RASCS_" prefix. For example, "RASCS_OpenPort" is
                // logged as "OpenPort".
                log.Info("Событие - " + Enum.GetName(typeof(Ras.RASCONNSTATE), e.ConnectionState).Substring(6));
            }
            // The error check comes before the switch, so an error stage never logs the text set
            // below.
            if (e.Error > 0) {
                OnErrorEvent(sender, new RasErrorEventArgs(e.Error, e.Message));
                return;
            }
            // Only the three stages with text set below are logged a second time. Every other
            // stage returns after the first log line.
            switch (e.ConnectionState) {
                case RASCONNSTATE.RASCS_OpenPort: 
                    e.Message = "Открытие порта";//"Opening Port";
                    break;
                case RASCONNSTATE.RASCS_Authenticate:
                    e.Message = "Проверка пользователя и пароля";//"Authenticate";
                    break;
                case RASCONNSTATE.RASCS_AuthRetry: 
                    e.Message = "Ошибка: " + e.Error.ToString() + ". Пароль и/или имя пользователя указаны неверно";//"Password is incorrect!";
                    break;
                case RASCONNSTATE.RASCS_AuthNotify:
                    //сообщение об ошибке выводтся в OnErrorEvent
                    return;
                default:
                    return;
            }
            if (log.IsInfoEnabled) {
                log.Info(e.Message.ToString());
            }
        }

        /// <summary>
        /// Marks the connection active before listeners run, so NetworkAvailable is already true
        /// inside OnConnectHandler.
        /// </summary>
        private void OnConnected(object sender, System.EventArgs e) {
            if (log.IsInfoEnabled) {
                log.Info("Соединение установлено");//"Сonnection has established.");
            }
            isActive = true;
            if (OnConnectHandler != null) {
                OnConnectHandler();
            }
        }

        /// <summary>
        /// Clears isActive before raising OnDisconnectHandler, in the same order as the error path.
        /// </summary>
        private void OnDisconnectEvent(object sender, System.EventArgs e) {
            if (log.IsInfoEnabled) {
                log.Info("Соединение разорвано");//"Сonnection has disconnected.");
            }
            isActive = false;
            if (OnDisconnectHandler != null) {
                OnDisconnectHandler();
            }
        }
        #endregion

        /// <summary>
        /// Запрос регистрации в GPRS
        /// </summary>
        /// <returns></returns>
        private bool WaitGprs() {
            //AT+CGATT=1
            modem.SendAT("AT+CGATT=1");
            // The reply is read with ATCodes.CGATT and the extra arguments 400000 and 1.
            Reply reply;
            modem.Response(out reply, ATCodes.CGATT, 400000, 1);
            // Any reply other than OK returns false. AttachGprs also turns exceptions into false.
            if (reply.ErrorCode == "OK") {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Marks the network as unavailable without hanging up. CloseConnection does the hang-up.
        /// </summary>
        public void ClosingConnection() {
            isActive = false;
        }

        private void FormCmeFatalErrors() {
        }

        /// <summary>
        /// Adds the six CME numbers that SetErrorStatus treats as temporary. Any other parsed
        /// number sets fatalError.
        /// </summary>
        private void FormCmeTemporaryErrors() {
            //14 | SIM busy
            //31 | Network timeout
            //134 | Service option temporarily out of order
            //256 | Operation temporary not allowed
            //258 | phone is busy
            //262 | SIM blocked
            int[] errors = { 14, 31, 134, 256, 258, 262 };
            // AddRange boxes each int, which keeps Contains(int) in SetErrorStatus matching.
            CmeTemporaryErrorList.AddRange(errors);
        }

        /// <summary>
        /// Получить ссылку на объект Modem
        /// </summary>
        internal Modem ModemAdapter {
            // Returns the live modem object, so callers within the assembly share its port state
            // with this connection.
            get { return modem; }
        }
    }
}
