using System;
using System.Collections;
using System.Xml;

namespace RelePowerSwitcher
{
	/// <summary>
	/// Holds the port number, the channel table (letter to interval) and the device table
	/// (lowercased name to channel).
	/// </summary>
	public class PowerSwitcherConfig
	{
		/// <summary>
		/// Название тэга для номера rele порта.
		/// </summary>
		private const string PortNumberTagName= "ComportNumber";
		/// <summary>
		/// Название тэга для группы.
		/// </summary>
		private const string ReleTagName= "Rele";
		/// <summary>
		/// Название тэга для устройств, подключаемых к группе.
		/// </summary>
		private const string DeviceTagName= "Device";
		/// <summary>
		/// Название атрибута для индекса rele группы.
		/// </summary>
		private const string ReleIndexAttributeName= "index";
		/// <summary>
		/// Название атрибута для интервала отключения.
		/// </summary>
		private const string ReleIntervalAttributeName= "interval";


		/// <summary>
		/// Номер COM-порта, к которому подключены rele.
		/// </summary>
		private int portNumber;
		/// <summary>
		/// Список устройств, ключом является имя устройства, значением имя rele канала.
		/// </summary>
		private Hashtable deviceList;
		/// <summary>
		/// Список rele каналов. ключом является имя канала, значением время отключения в мсек.
		/// </summary>
		private Hashtable releys;

		#region PublicSection

		/// <summary>
		/// Конструктор.
		/// </summary>
		public PowerSwitcherConfig()
		{
			deviceList= new Hashtable();
			releys= new Hashtable();
			// Port 1 is used only until Load, which requires the ComportNumber tag.
			portNumber= 1;
		}

		/// <summary>
		/// Загружает настройки из xml-тэга
		/// </summary>
		/// <param name="baseNode">Стартовый тэг.</param>
		public void Load(XmlNode baseNode)
		{
			portNumber= XmlValueReader.GetIntValue(
								XmlValueReader.GetNode(baseNode, PortNumberTagName));

			XmlNodeList releNodes= XmlValueReader.GetNodes(baseNode, ReleTagName);
			foreach(XmlNode releNode in releNodes)
			{
				string targetIndex= XmlValueReader.GetStringValue(releNode, ReleIndexAttributeName);
				int interval= XmlValueReader.GetIntValue(releNode, ReleIntervalAttributeName);

				// A repeated index throws. Keys are case-sensitive, so "A" and "a" both load and
				// then drive the same bit.
				releys.Add(targetIndex, interval);

				XmlNodeList devNodes= XmlValueReader.GetNodes(releNode, DeviceTagName);
				foreach(XmlNode deviceNode in devNodes)
				{
					// Names are lowercased to match the switcher's lookups. A device listed twice,
					// even under different channels, throws, so each device belongs to one
					// channel.
					deviceList.Add(deviceNode.InnerText.ToLower(), targetIndex);
				}
			}
		}

		/// <summary>
		/// Возвращает или задаёт номер COM-порта, к которому подключены rele.
		/// </summary>
		public int PortNumber
		{
			get
			{
				return portNumber;
			}
			set
			{
				portNumber= value;
			}
		}

		/// <summary>
		/// Возвращает таблицу устройств.
		/// </summary>
		public Hashtable Devices
		{
			get
			{
				return deviceList;
			}
		}

		/// <summary>
		/// Возвращает список rele каналов.
		/// </summary>
		public Hashtable Releys
		{
			get
			{
				return releys;
			}
		}
		#endregion

	}
}
