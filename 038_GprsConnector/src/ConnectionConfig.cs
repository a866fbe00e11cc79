using System;
using System.Xml;
using Microsoft.Win32;

namespace GprsConnector
{
	/// <summary>
	/// Конфигурация соединения с оператором (узел Connections/Connection): запись телефонной книги,
	/// SIM карта и порт модема.
	/// </summary>
	public class ConnectionConfig : IConfig
	{
		private const string entryNameNodeName = "EntryName";
		private const string userNameNodeName = "UserName";
		private const string passwordNodeName = "Password";
		private const string phoneNumberNodeName = "PhoneNumber";
		private const string initCommandNodeName = "InitCommand";
		private const string pinNodeName = "PIN";
		private const string modemComPortNumberNodeName = "ModemComPortNumber";
		private const string ipSettingsNodeName = "IpSettings";
		private const string ipAddressNodeName = "IpAddress";
		private const string ipDnsAddressNodeName = "IpDnsAddress";
		private const string ipDnsAlternateAddressNodeName = "IpDnsAlternateAddress";

		/// <summary>
		/// Тип устройства RAS для модема (RASDT_Modem).
		/// </summary>
		private const string modemDeviceType = "modem";
		/// <summary>
		/// Класс устройств "Модемы" в реестре: у каждого модема значения AttachedTo (порт),
		/// FriendlyName (имя устройства RAS) и UserInit (дополнительная строка инициализации).
		/// </summary>
		private const string modemClassKeyName = @"SYSTEM\CurrentControlSet\Control\Class\{4D36E96D-E325-11CE-BFC1-08002BE10318}";

		private string providerName;
		private string login;
		private string password;
		private string callNumber;
		private string initCommand;
		private string pin;
		private string comPortName;
		private IpSettings tcpIpProperties;

		public void Load(XmlNode node)
		{
			XmlValueReader reader = new XmlValueReader();
			providerName = reader.GetStringValue(reader.GetNode(node, entryNameNodeName));
			login = reader.GetStringValue(reader.GetNode(node, userNameNodeName));
			password = reader.GetStringValue(reader.GetNode(node, passwordNodeName));
			callNumber = reader.GetStringValue(reader.GetNode(node, phoneNumberNodeName));
			initCommand = reader.GetStringValue(reader.GetNode(node, initCommandNodeName));
			pin = reader.GetStringValue(reader.GetNode(node, pinNodeName));
			comPortName = reader.GetStringValue(reader.GetNode(node, modemComPortNumberNodeName));

			// IpSettings and each of its addresses are optional: a missing address stays empty, and
			// the server assigns it.
			XmlNode ipSettings = node.SelectSingleNode(ipSettingsNodeName);
			tcpIpProperties = null;
			if (ipSettings != null)
			{
				tcpIpProperties = new IpSettings();
				XmlNode address = ipSettings.SelectSingleNode(ipAddressNodeName);
				if (address != null) tcpIpProperties.IpAddress = address.InnerText;
				address = ipSettings.SelectSingleNode(ipDnsAddressNodeName);
				if (address != null) tcpIpProperties.IpDnsAddress = address.InnerText;
				address = ipSettings.SelectSingleNode(ipDnsAlternateAddressNodeName);
				if (address != null) tcpIpProperties.IpDnsAlternateAddress = address.InnerText;
			}
		}

		/// <summary>
		/// Записывает команду инициализации соединения (например, точку доступа AT+CGDCONT) в
		/// настройки модема, с которыми его набирает RAS. Без модема в реестре ничего не делает.
		/// </summary>
		public void SetDeviceParams()
		{
			using (RegistryKey modem = OpenModemKey(true))
			{
				if (modem != null)
				{
					modem.SetValue("UserInit", initCommand);
				}
			}
		}

		/// <summary>
		/// Ключ модема, подключенного к порту ComPortName, или null.
		/// </summary>
		private RegistryKey OpenModemKey(bool writable)
		{
			using (RegistryKey modems = Registry.LocalMachine.OpenSubKey(modemClassKeyName))
			{
				if (modems == null)
				{
					return null;
				}
				foreach (string name in modems.GetSubKeyNames())
				{
					RegistryKey modem = modems.OpenSubKey(name, writable);
					if (modem != null && String.Equals(modem.GetValue("AttachedTo") as string, comPortName, StringComparison.OrdinalIgnoreCase))
					{
						return modem;
					}
					if (modem != null)
					{
						modem.Close();
					}
				}
			}
			return null;
		}

		public string ProviderName
		{
			get { return providerName; }
		}

		public string Login
		{
			get { return login; }
		}

		public string Password
		{
			get { return password; }
		}

		public string CallNumber
		{
			get { return callNumber; }
		}

		public string PIN
		{
			get { return pin; }
		}

		/// <summary>
		/// Имя последовательного порта модема, например COM3.
		/// </summary>
		public string ComPortName
		{
			get { return comPortName; }
		}

		public string DeviceType
		{
			get { return modemDeviceType; }
		}

		/// <summary>
		/// Имя модема на порту ComPortName для RAS; без модема в реестре - имя порта.
		/// </summary>
		public string DeviceName
		{
			get
			{
				using (RegistryKey modem = OpenModemKey(false))
				{
					return modem != null ? modem.GetValue("FriendlyName", comPortName) as string : comPortName;
				}
			}
		}

		/// <summary>
		/// Статические настройки IP или null, если их нет в конфигурации.
		/// </summary>
		public IpSettings TcpIpProperties
		{
			get { return tcpIpProperties; }
		}
	}
}
