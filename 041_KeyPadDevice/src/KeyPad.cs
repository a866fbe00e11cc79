using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using GaldaVia;
using log4net;
using QuavovelDeviceInterface;

namespace KeyPadDevice
{
    /// <summary>
    /// The PIN pad as the terminal's simple device "KeyPad". Its node holds the pad's serial settings
    /// (KeypadDriver) and the key map (KeyMap, Bind key="code" value="value"). Execute asks the pad for
    /// its version: the version is the answer, or the pad's error text the failure. Each key pressed on
    /// the pad that the key map names is reported as a success with the key's value.
    /// </summary>
    public class KeyPad : ISimpleDevice
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private DrvZT598 driver = new DrvZT598();
        private Hashtable keyMap = new Hashtable();
        private DeviceType type = DeviceType.DTRS232;

        public event SimpleDeviceResultHandler ExecutionSucceed;
        public event SimpleDeviceResultHandler ExecutionFailed;
        public event QuavovelDeviceNotificationHandler OnResetRequest;
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;

        public string Name
        {
            get { return "KeyPad"; }
        }

        public DeviceType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <exception cref="SimpleDeviceInitializationException">
        /// The serial settings or the key map are wrong.
        /// </exception>
        public void Initialize(XmlNode node)
        {
            if (!driver.Init(node))
                throw new SimpleDeviceInitializationException("Неправильный формат настроек драйвера клавиатуры (KeypadDriver).");
            try
            {
                foreach (XmlNode bind in node.SelectNodes("KeyMap/Bind"))
                    keyMap.Add(Convert.ToInt16(bind.Attributes["key"].Value), Convert.ToInt32(bind.Attributes["value"].Value));
            }
            catch (Exception e)
            {
                throw new SimpleDeviceInitializationException("Неправильный формат таблицы клавиш (KeyMap).", e);
            }
            driver.OnKeyPressEvent += new OnKeyPressDelegate(OnKeyPress);
            lock (driver)
            {
                if (driver.Connect() != 0)
                    log.Error("Клавиатура не отвечает: " + driver.ResultCodeDescription);
            }
        }

        public void Execute(string parameters)
        {
            if (log.IsDebugEnabled)
                log.Debug("Запрос клавиатуре: '" + parameters + "'.");
            string version;
            string error;
            lock (driver)
            {
                driver.GetHardwareVersion();
                version = driver.Version.Trim();
                error = driver.ResultCode == 0 ? null : driver.ResultCodeDescription;
            }
            if (error == null)
                Raise(ExecutionSucceed, version);
            else
                Raise(ExecutionFailed, error);
        }

        public void PowerUp()
        {
        }

        private void OnKeyPress(short key)
        {
            if (keyMap.Contains(key))
                Raise(ExecutionSucceed, keyMap[key].ToString());
            else
                log.Warn("Клавиша с кодом " + key + " не назначена в таблице клавиш.");
        }

        private void Raise(SimpleDeviceResultHandler handler, string result)
        {
            if (handler != null)
                handler(this, result);
        }
    }
}
