/*
 * An IBillAcceptor that drives no hardware: Stack, AcceptBill, Disable and Return only write a
 * debug log line, and Reset also raises Disabled if it has subscribers. Initialize and PowerUp do
 * nothing, and no other event is raised by this class. The device type defaults to the emulator
 * and no nominals are reported.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using log4net;
using QuavovelDeviceInterface;
using AlriNix;

namespace EmptyBillAcceptor
{
    public class EmptyBillAcceptor : IBillAcceptor
    {
        // Обработчики событий
        public event QuavovelDeviceNotificationHandler OnResetRequest;
        /// <summary>
        /// Backing delegate for OnSystemRebootRequest. Its explicit accessors add subscribers here
        /// with += and remove them with -=, but this class never invokes it.
        /// </summary>
        private QuavovelDeviceNotificationHandler _OnSystemRebootRequest = null;
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest
        {
            add { _OnSystemRebootRequest += value; }
            remove { _OnSystemRebootRequest -= value; }
        }

        private DeviceType deviceType;
        // Конструктор
        public EmptyBillAcceptor()
        {
            // Type starts as DeviceType.Emulator, and the public setter can change it later.
            deviceType = DeviceType.Emulator;
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void PowerUp() {}

        public DeviceType Type
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        public event VoidHandler Enabled;
        public event VoidHandler StackDone;
        public event VoidHandler ReturnDone;
        public event VoidHandler Disabled;
        public event BillAcceptedHandler BillAccepted;

        public event ErrorHandler InitializationError;
        public event ErrorHandler DeviceUnavailableError;
        public event VoidHandler BillJamError;
        public event VoidHandler StackerOpenError;
        public event VoidHandler StackerFullError;
        public event ErrorHandler HardwareError;
        public event ErrorHandler OverflowError;
        public event ErrorHandler FailureError;

        // Выполняет начальную инициализацию купюроприемника
        public void Initialize(XmlNode node)
        {}

        // Перезагрузка купюроприемника
        public void Reset()
        {
            if (log.IsDebugEnabled) log.Debug("Вызов метода Reset.");
            // The delegate is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot leave a null to invoke.
            VoidHandler handler = Disabled;
            if (handler != null) handler();
        }

        // Втянуть купюру в накопитель
        public void Stack()
        {
            if (log.IsDebugEnabled) log.Debug("Вызов метода Stack.");
        }

        // Разрешить прием купюр (прием покупюрный)
        public void AcceptBill()
        {
            if (log.IsDebugEnabled) log.Debug("Вызов метода AcceptBill.");
        }

        // Запретить прием купюр
        public void Disable()
        {
            if (log.IsDebugEnabled) log.Debug("Вызов метода Disable.");
        }

        // Вернуть купюру
        public void Return()
        {
            if (log.IsDebugEnabled) log.Debug("Вызов метода Return.");
        }

        // Поддерживаемые номиналы купюр
        public int[] SupportedNominals
        {
            // A new empty array is built on each read, so callers always see zero nominals and
            // cannot alter a shared array.
            get { return new int[0]; }
        }
    }
}
