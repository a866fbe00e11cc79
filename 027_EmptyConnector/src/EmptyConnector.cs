/*
 * Stands in as a connector and device that does no work: Initialize, Connect and PowerUp return at
 * once, the network always reads as available, and the only state is the device type, which
 * callers may reassign.
 */
using System;
using QuavovelDeviceInterface;
using System.Xml;

namespace EmptyConnector{
	/// <summary>
	/// Summary description for EmptyConnector.
	/// </summary>
	public class EmptyConnector : NordeZa.IConnector, QuavovelDeviceInterface.IDevice, NordeZa.INetworkIndicator
	{
		private QuavovelDeviceInterface.DeviceType deviceType;

		public EmptyConnector()
		{
			// Starts as NETWORKLESS; the Type setter can change it later.
			deviceType = DeviceType.NETWORKLESS;
		}

		#region Quavovel Device Interface Members
		#region IConnector Members

		public void Initialize(System.Xml.XmlNode node)
		{
		}

		public void Connect()
		{
		}

		#endregion

		#region IConnector Members


		public bool NetworkAvailable
		{
			get
			{
				// Reports availability unconditionally, whatever the device type is set to.
				return true;
			}
		}

		public void PowerUp()
		{
		}

		#endregion

		#region IDevice Members

		public QuavovelDeviceInterface.DeviceType Type
		{
			get
			{
				return deviceType;
			}
			set
			{
				deviceType = value;
			}
		}

		/// <summary>
		/// Neither event is raised anywhere in this class.
		/// </summary>
		public event QuavovelDeviceInterface.QuavovelDeviceNotificationHandler OnResetRequest;

		public event QuavovelDeviceInterface.QuavovelDeviceNotificationHandler OnSystemRebootRequest;
		#endregion

		#endregion
	}
}
