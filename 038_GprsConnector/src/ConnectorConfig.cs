/*
 * Reads the connector section of an XML configuration into a power-reset flag, a connection
 * attempt limit and two lists. One list holds ConnectionConfig objects and the other holds
 * ConnectionGuardConfig objects, and each of these loads its own XML node. Load must run before
 * the properties are read; until then the lists are empty and the limit is Int32.MaxValue.
 */
using System;
using System.Xml;
using GprsConnector.PingController;
using GprsConnector.Exceptions;

namespace GprsConnector
{
	/// <summary>
	/// Содержит конфигурацию коннектора.
	/// </summary>
	internal class ConnectorConfig : IConfig
	{
		private bool hwResetEnabled;
		private int connectAttemptCount;
		private ConfigList connectionConfigs;
   private ConfigList guardConfigs;

   private const string connectionsNodeName = "Connections";
		private const string connectionNodeName = "Connection";

		private const string hwResetEnabledAttributeName = "powerResetEnabled";

		private const string connectAttemptCountTagName = "MaxConnectionAttempt";
    
		private const string pingsNodeName = ".";     
		private const string pingNodeName = "Ping";
		private const string pingHostNameNodeName = "HostName";

		private const string pingIntervalTimeoutNodeName = "PingIntervalTimeout";
		private const string pingWaitingTimeoutNodeName = "PingWaitingTimeout";
		private const string delimeter = "/";

		public ConnectorConfig(){
			connectionConfigs = new ConfigList();
      guardConfigs = new ConfigList();
			// This value is kept when Load finds no MaxConnectionAttempt element.
			connectAttemptCount = Int32.MaxValue;
		}
		/// <summary>
		/// Считывает конфигурацию коннектора.
		/// </summary>
		/// <param name="connector">Узел, содержащий конфигурацию коннектора.</param>
    public void Load(XmlNode connector)
    {
			XmlValueReader reader = new XmlValueReader();

			// The attribute is required. When it is absent the reader gets an empty string, which
			// Convert.ToBoolean rejects, so Load throws an ArgumentException.
			hwResetEnabled = reader.GetBoolValue(connector, hwResetEnabledAttributeName);
      
			XmlNode node = connector.SelectSingleNode(connectAttemptCountTagName);
			if (node != null)
			{
				connectAttemptCount = reader.GetIntValue(node);
			}
			// Selects every Connection element under a Connections child; each one is loaded and
			// appended in document order.
			XmlNodeList nodes = connector.SelectNodes(  connectionsNodeName + delimeter + connectionNodeName);
			ConnectionConfig connectionCfg;
			foreach(XmlNode connection in nodes)
			{
				  connectionCfg = new ConnectionConfig();
					connectionCfg.Load(connection);
					// Appends to the list made in the constructor, so calling Load again adds
					// entries rather than replacing them; the guard list below behaves the same
					// way.
					connectionConfigs.Add(connectionCfg);
			}
			ConnectionGuardConfig guardConfig;
   {
				 // The path ./Ping selects Ping elements that are direct children of the connector
				 // node.
				 XmlNodeList list = connector.SelectNodes(pingsNodeName + delimeter + pingNodeName);
				 				 
             foreach (XmlNode config in list)
				   	{
							 guardConfig = new ConnectionGuardConfig();
							 guardConfig.Load(config);
							 guardConfigs.Add(guardConfig);
				   	}
		  	}
	  }				
		/// <summary>
		/// Конфигурации соединений.
		/// </summary>
		public ConfigList ConnectionCfgs
		{
			get { return connectionConfigs; }
		}

		/// <summary>
		/// Максимальное количество попыток подключений,
    /// прежде чем будет выполнена операция ресета устройства.
    /// </summary>
		public int MaxConnectionAttemptCount
    {
			get	{return connectAttemptCount; }
    }
      /// <summary>
		/// Конфигурация служб наблюдения за состоянием соединения.
		/// </summary>
		public ConfigList GuardCfgs
    {
			get	{return guardConfigs; }
    }

    /// <summary>
		/// Разрешено ли аппаратное выключение устройства.
		/// </summary>
		public bool HwResetEnabled
		{
			get{return hwResetEnabled;}
		}
  }
}
