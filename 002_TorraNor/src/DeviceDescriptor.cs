/*
 * Wraps any supported device behind one IDevice, giving it a fixed name and role and re-raising
 * its reset and reboot notifications. The constructor subscribes to the wrapped device's events,
 * then classifies the device by the first interface it implements. Unknown kinds are logged and
 * rejected with ArgumentException. Initialize, PowerUp and Type pass straight through to the
 * wrapped device, while event subscribers receive the descriptor itself as sender.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Runtime.CompilerServices;
using log4net;
using QuavovelDeviceInterface;
using AlriNix;
using CalvaRix;
using EldeLia;
using NordeZa;
using GaldaVia;

namespace TorraNor
{
    public class DeviceDescriptor : IDevice
    {
        public const string ConnectorDeviceName = "Connector";
        public const string BillAcceptorDeviceName = "BillAcceptor";
        public const string CardAcceptorDeviceName = "CardAcceptor";
        public const string PrinterDeviceName = "Printer";
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The wrapped device; all lifecycle calls and the Type property are delegated to it.
        /// </summary>
        private IDevice device;
        private string name;
        private event QuavovelDeviceNotificationHandler OnResetRequestExternally;
        private event QuavovelDeviceNotificationHandler OnSystemRebootRequestExternally = null;
        public DeviceDescriptor(IDevice device)
        {
            this.name = string.Empty;
            this.device = device;
            device.OnResetRequest += DoFireDeviceNotification;
            device.OnSystemRebootRequest += DoFireSystemRebootNotification;
            // Every device starts as SubOrdinary and only the connector branch overrides this.
            // Check order decides the result: a device implementing both IBillAcceptor and
            // IConnector is named BillAcceptor and stays SubOrdinary.
            device.Type = DeviceType.SubOrdinary;
            if (device is AlriNix.IBillAcceptor)
            {
                name = BillAcceptorDeviceName;
            }
            else if (device is CalvaRix.ICardAcceptor)
            {
                name = CardAcceptorDeviceName;
            }
            else if (device is EldeLia.IPrinter)
            {
                name = PrinterDeviceName;
            }
            else if (device is NordeZa.IConnector)
            {
                name = ConnectorDeviceName;
                this.device.Type = DeviceType.Connector;
            }
            else if (device is GaldaVia.ISimpleDevice)
            {
                // Simple devices supply their own name instead of a fixed constant.
                name = ((GaldaVia.ISimpleDevice)device).Name;
            }
            else
            {
                log.Error("Неизвестный тип устройства: " + device.GetType().Name + ".");
                throw new ArgumentException("Ошибка создания описания устройства");
            }
        }
        public event QuavovelDeviceNotificationHandler OnResetRequest
        {
            // Synchronized on instance accessors locks this instance, so concurrent subscribe and
            // unsubscribe calls run one at a time.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnResetRequestExternally += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnResetRequestExternally -= value; }
        }
        public event QuavovelDeviceNotificationHandler OnSystemRebootRequest
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnSystemRebootRequestExternally += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnSystemRebootRequestExternally -= value; }
        }
        public DeviceType Type
        {
            get { return device.Type; }
            set { device.Type = value; }
        }
        public string Name
        {
            get { return name; }
        }
        public void Initialize(XmlNode configurationNode)
        {
            device.Initialize(configurationNode);
        }
        public void PowerUp()
        {
            device.PowerUp();
        }
        private void DoFireDeviceNotification(IDevice device)
        {
            if (OnResetRequestExternally != null)
            {
                // The descriptor, not the inner device passed in, is reported as sender, so
                // listeners see the wrapper.
                OnResetRequestExternally(this);
            }
        }
        private void DoFireSystemRebootNotification(IDevice device)
        {
            // Copying to a local first means an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            QuavovelDeviceNotificationHandler handler = OnSystemRebootRequestExternally;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
