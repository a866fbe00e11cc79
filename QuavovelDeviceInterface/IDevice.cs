using System.Xml;

namespace QuavovelDeviceInterface
{
    /// <summary>
    /// Raised by a device that asks to be reset or asks for a system reboot; the sender is the device.
    /// </summary>
    public delegate void QuavovelDeviceNotificationHandler(IDevice device);

    /// <summary>
    /// What every device of the terminal offers to the core and to the power switcher.
    /// </summary>
    public interface IDevice
    {
        event QuavovelDeviceNotificationHandler OnResetRequest;
        event QuavovelDeviceNotificationHandler OnSystemRebootRequest;
        DeviceType Type { get; set; }
        void Initialize(XmlNode node);
        void PowerUp();
    }
}
