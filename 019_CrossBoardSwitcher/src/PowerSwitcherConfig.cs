using System;
using System.Xml;
using System.Collections;

namespace CrossBoardSwitcher
{
	/// <summary>
	/// Содержит информацию о настройках PowerSwitcher'а
	/// </summary>
	public class PowerSwitcherConfig
	{
		#region Конструкторы
		public PowerSwitcherConfig()
		{
			devices = new Hashtable();
			releys = new Hashtable();
		}
		#endregion
 
		#region Открытые методы
		/// <summary>
		/// Разбор настроек
		/// </summary>
		/// <param name="baseNode">XML-узел с настройками</param>
		public void Load( XmlNode baseNode )
		{
			XmlNodeList releNodes = XmlValueReader.GetNodes( 
				baseNode, 
				ReleTagName );
			foreach( XmlNode releNode in releNodes )
			{
				string index;
				int interval;
				index = XmlValueReader.GetStringValue( 
					releNode, 
					ReleIndexAttributeName );
				// Required: a missing or non-numeric interval fails here.
				interval = XmlValueReader.GetIntValue(
					releNode,
					ReleIntervalAttributeName );

				// Hashtable.Add throws on a repeated key, so two Rele elements with the same index
				// abort the whole Load.
				releys.Add( index, interval );

				XmlNodeList deviceNodes = XmlValueReader.GetNodes( 
					releNode, 
					DeviceTagName );
				// Maps each lowercased device name to its relay index string. A device listed
				// under two relays makes Add throw.
				foreach( XmlNode deviceNode in deviceNodes )
					devices.Add( 
						deviceNode.InnerText.ToLower(), 
						index );
			}
		}
		#endregion
		#region Открытые свойства
		/// <summary>
		/// Список устройств и индексы реле, к которым они подключены
		/// </summary>
		public Hashtable Devices
		{
			get{ return devices; }
		}

		public Hashtable Releys
		{
			get{ return releys; }		
		}
		#endregion
		
		#region Конфигурационные параметры
		private const string ReleTagName = "Rele";
		private const string DeviceTagName = "Device";
		private const string ReleIndexAttributeName = "index";
		private const string ReleIntervalAttributeName = "interval";
		#endregion		

		#region Закрытые поля
		/// <summary>
		/// Список устройств и реле к которым они подключены
		/// </summary>
		private Hashtable devices;
		private Hashtable releys;
		#endregion
	}
}
