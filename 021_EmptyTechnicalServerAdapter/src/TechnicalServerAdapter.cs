using System;
using System.Xml;
using NordeZa;
using FendeTor;

namespace EmptyTechnicalServerAdapter
{
    /// <summary>
    /// Пустой адаптер для работы с сервером технического мониторинга.
    /// </summary>
    public class TechnicalServerAdapter : ITechnicalServer
    {
        /// <summary>
        /// Событие, генерируемое при запросе для отключения терминального сервера.
        /// </summary>
        public event VoidHandler PauseRequest;

        /// <summary>
        /// Событие, генерируемое при запросе для включения терминального сервера.
        /// </summary>
        public event VoidHandler ResumeRequest;

        /// <summary>
        /// Событие, генерируемое при запросе для перезагрузки терминального сервера.
        /// </summary>
        public event VoidHandler RebootRequest;

        /// <summary>
        /// Процедура инициализации адаптера.
        /// </summary>
        /// <param name="node">Узел конфигурации.</param>
        /// <param name="networkIndicator">Объект доступа к состоянию сетевой системы.</param>
        public void Initialize(XmlNode node, INetworkIndicator networkIndicator)
        {
            // The configuration node and network indicator are never read, so any node, even null,
            // is accepted and nothing in it is checked. The guard keeps this trace at Debug level,
            // so it is silent unless debug logging is on.
            if (log.IsDebugEnabled)
                log.Debug("Инициализация пустого подключаемого модуля для работы с сервером технического мониторинга.");
        }

        /// <summary>
        /// Метод, вызываемый при нажатии кнопок в служебном меню, для передачи данных о состоянии оборудования.
        /// </summary>
        /// <param name="isLowPaper">Истина, если в принтере заканчивается бумага.</param>
        /// <param name="isNoPaper">Истина, если в принтере нет бумаги.</param>
        /// <param name="isPrinterError">Истина, если в принтере произошла ошибка.</param>
        /// <param name="isCashBoxOpened">Истина, если кассета купюроприемника открыта или отсутствует.</param>
        /// <param name="isCashBoxError">Истина, если в купюроприемнике произошла ошибка.</param>
        /// <param name="isCashBoxFull">Истина, если кассета купюроприемника заполнена.</param>
        /// <param name="cashBoxFullness">Процент заполнения кассеты купюроприемника.</param>
        /// <param name="cashBoxSum">Численное выражение суммы в номиналах принимаемой валюты в кассете купюроприемника.</param>
        /// <param name="cashBoxBillCount">Количество купюр в кассете купюроприемника.</param>
        /// <param name="isEnabled">Истина, если терминал доступен для пользования.</param>
        public void InitializeParameters(bool isLowPaper, bool isNoPaper, bool isPrinterError, 
            bool isCashBoxOpened, bool isCashBoxError, bool isCashBoxFull, byte cashBoxFullness, 
            uint cashBoxSum, uint cashBoxBillCount, bool isEnabled)
        {
            // None of the arguments is kept, so the state reported from the service menu is
            // neither stored nor compared with later events, and no value is range-checked.
            if (log.IsDebugEnabled)
                log.Debug("Инициализация параметров технического состояния.");
        }

        /// <summary>
        /// Получить сообщение о наклоне терминала.
        /// </summary>
        public void Tilt()
        {
            // Equipment events are logged at Info rather than Debug, so they are recorded even
            // when debug output is off; each call writes one line and no state is kept.
            log.Info("Зарегистрировано событие о наклоне терминала.");
        }

        /// <summary>
        /// Получить сообщение о платеже.
        /// </summary>
        /// <param name="sum">Сумма, внесенная для зачисления.</param>
        public void Payment(UInt32 sum)
        {
            // The sum is written as received, with the currency word fixed in the message; a call
            // with 500 logs a payment of 500 rubles.
            log.Info("Зарегистрировано событие платежа с вложенной суммой " + sum + " рублей.");
        }

        /// <summary>
        /// Получить сообщение об инкассации.
        /// </summary>
        /// <param name="sum">Сумма, инкассированная из купюроприемника.</param>
        /// <param name="billCount">Количество купюр, инкассированное из купюроприемника.</param>
        public void Collection(Int32 sum, Int32 billCount)
        {
            // Sum and count are signed here, unlike in Payment, and are written as given with no
            // range check, so a negative value reaches the log unchanged.
            log.Info("Зарегистрировано событие инкассации с суммой " + sum + " рублей и количеством купюр " + billCount + " штук.");
        }

        /// <summary>
        /// Получить сообщение об ошибке принтера.
        /// </summary>
        public void PrinterError()
        {
            log.Info("Зарегистрирована ошибка принтера.");
        }

        /// <summary>
        /// Получить сообщение об открытии сейфа.
        /// </summary>
        public void SafeOpen()
        {
            log.Info("Зарегистрировано событие открытия сейфа.");
        }

        /// <summary>
        /// Получить сообщение об отсутствии бумаги в принтере.
        /// </summary>
        public void NoPaper()
        {
            log.Info("Зарегистрировано событие окончания бумаги в принтере.");
        }

        /// <summary>
        /// Получить сообщение о скором отсутствии бумаги в принтере.
        /// </summary>
        public void LowPaper()
        {
            log.Info("Зарегистрировано сообщение о скором окончании бумаги в принтере.");
        }

        /// <summary>
        /// Получить сообщение об открытии кассеты купюроприемника.
        /// </summary>
        public void CashBoxOpened()
        {
            log.Info("Зарегистрировано событие открытия купюроприемника.");
        }

        /// <summary>
        /// Получить сообщение о закрытии кассеты купюроприемника.
        /// </summary>
        public void CashBoxClosed()
        {
            log.Info("Зарегистрировано событие закрытия купюроприемника.");
        }

        /// <summary>
        /// Получить сообщение об открытии двери терминала.
        /// </summary>
        public void DoorOpen()
        {
            log.Info("Зарегистрировано событие открытия двери терминала.");
        }

        /// <summary>
        /// Получить сообщение о переполнении кассеты купюроприемника.
        /// </summary>
        public void CashBoxFull()
        {
            log.Info("Зарегистрировано событие переполнения купюроприемника.");
        }

        /// <summary>
        /// Получить сообщение о полном опустошении кассеты купюроприемника.
        /// </summary>
        public void CashBoxEmpty()
        {
            log.Info("Зарегистрировано событие опустошения купюроприемника.");
        }

        /// <summary>
        /// Получить сообщение об ошибке купюроприемника.
        /// </summary>
        public void CashBoxError()
        {
            log.Info("Зарегистрирована ошибка купюроприемника.");
        }

        /// <summary>
        /// Получить сообщение о текущем состоянии кассеты купюроприемника.
        /// </summary>
        /// <param name="percentFilling">Процент заполнения кассеты.</param>
        /// <param name="sum">Сумма, вложенная в кассету.</param>
        /// <param name="billCount">Количество купюр, вложенных в кассету.</param>
        public void CashBoxState(byte percentFilling, UInt32 sum, UInt32 billCount)
        {
            // The byte allows 0 to 255 and is not clamped; a call with 75, 1500 and 12 logs a
            // filling of 75%, sum 1500 and 12 bills.
            log.Info("Процент заполнения купюроприемника " + percentFilling + "%, сумма: " + sum + ", количество купюр: " + billCount + ".");
        }

        /// <summary>
        /// Получить сообщение о недоступности терминала для использования.
        /// </summary>
        public void Disabled()
        {
            // No availability flag is stored, so repeated calls log again every time.
            log.Info("Терминал недоступен.");
        }

        /// <summary>
        /// Получить сообщение о доступности терминала для использования.
        /// </summary>
        public void Enabled()
        {
            log.Info("Терминал доступен.");
        }

        /// <summary>
        /// Объект для трассировки исполнения.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
