using QuavovelDeviceInterface;

namespace TelraLio
{
    /// <summary>
    /// All three switcher events share this signature, so each notification carries an array of
    /// devices.
    /// </summary>
    public delegate void QuavovelSwitcherNotificationHandler(IDevice[] devices);

    /// <summary>
    /// The switcher is itself an IDevice, so it can be passed wherever other device drivers are
    /// accepted.
    /// </summary>
    public interface ISwitcher : IDevice
    {
        /// <summary>
        ///Регистрация устройств и проверка на доступность.
        ///Если устройство уже зарегистрировано, эта попытка игнорируется.
        /// </summary>
        /// <param name="device">Драйвер устройства</param>
        void RegisterDevice(IDevice device);

        bool ResetPrinter();
        /// <summary>
        /// Unlike the other reset methods, this one picks the device by a name string.
        /// </summary>
        bool ResetSimpleDevice(string deviceName);

        bool ResetConnector();
        bool ResetBillAcceptor();
        bool ResetCardAcceptor();


        /// <summary>
        /// Убрать блокировку с коммутатора
        /// </summary>
        /// <returns>true если убрали установленную блокировку, false если блокировки не было</returns>
        bool Unlock();

        /// <summary>
        /// Признак запертой дверцы. Возвращает true, если дверца закрыта на замок
        /// </summary>
        bool DoorIsLocked
        {
            get;
        }

        /// <summary>
        /// Разрешить  аппарату задавать вопрос про сброс устройства
        /// </summary>
        /// <param name="type">Тип устройства 
        /// для которого разрешен сброс</param>
        void AllowReset(DeviceType type);


        /// <summary>
        /// Запретить аппарату задавать вопрос про сброс устройства
        /// </summary>
        /// <param name="type">Тип устройства 
        /// для которого запрещен сброс</param>
        void DenyReset(DeviceType type);


        //Сброс разрешен
        event QuavovelSwitcherNotificationHandler OnEnableReset;
        event QuavovelSwitcherNotificationHandler OnResetDone;

        event QuavovelSwitcherNotificationHandler OnResetError;
    }
}
