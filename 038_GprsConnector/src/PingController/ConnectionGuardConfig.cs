/*
 * Reads the settings for one ping-based connection check from child elements of a Ping node:
 * target host, probe interval, reply timeout, failure limit and packet size. Every element is
 * required, and each value is logged. Intervals are given in seconds and stored in milliseconds,
 * and a warning is logged when a period exceeds an hour. Until Load has run, the properties return
 * the default values of their types.
 */
using System;
using System.Xml;
using System.Reflection;

using log4net;

namespace GprsConnector.PingController
{
	/// <summary>
	///  Класс используется для хранения настроек служб наблюдения за состоянием соединения  .
	/// </summary>
	internal class ConnectionGuardConfig : IConfig
    {
        /// <summary>
        /// логгер.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private const string pingHostName = "PingHostName";
        private const string pingSamplingTime = "PingIntervalTimeout";
        private const string pingSocketTimeout = "PingWaitingTimeout";
        private const string pingPacketSize = "PingPacketSize";
        private const string pingFailedMaxNumber = "PingFailedMaxNumber";

        private const int BUFFER_MAX_SIZE = 65500;
        private const int BUFFER_MIN_SIZE = 0;
        private const int TIMEOUT_MAX_VALUE = 3600;
        /// <summary>
        /// Converts seconds to milliseconds. TIMEOUT_MAX_VALUE is in seconds, so 3600 is one hour.
        /// </summary>
        private const int MSEC = 1000;

        private string hostName;
        private int samplingTime;
        private int socketTimeout;
        private int packetSize;
        private int failedMaxNumber;

        public ConnectionGuardConfig()
        {
        }
        /// <summary>
        ///  Считывает настройки службы наблюдения за состоянием соединения.
        /// </summary>
        /// <param name="pingNode"> Узел, содержащий настройки службы.</param>
        public void Load(XmlNode pingNode)
        {
            if (log.IsInfoEnabled)
            {
                log.Info("Чтение параметров из узла " + pingNode.Name);
            }
           XmlValueReader reader = new XmlValueReader();
			
           // GetNode throws ConfigurationException when an element is missing, so a partial Ping
           // node stops Load at the first absent setting and leaves later fields as they were.
           XmlNode node = reader.GetNode(pingNode, pingHostName);

           hostName = reader.GetStringValue(node);

           if (log.IsInfoEnabled)
            {
                log.Info("PingHostName: " + hostName);
            }

            node = reader.GetNode(pingNode, pingSamplingTime);
            samplingTime = reader.GetIntValue(node);
            // This DateTime is built only to format the period for the warning; a negative value
            // makes its constructor throw ArgumentOutOfRangeException.
            DateTime dateTime = new DateTime(TimeSpan.FromSeconds(samplingTime).Ticks);

            if ((samplingTime > TIMEOUT_MAX_VALUE)&& (log.IsWarnEnabled))
            {
                 log.Warn("Внимание! Период опроса сотояния соединения составляет " + dateTime.ToString("d дней, h часов, m минут, s секунд"));
            }
            // Scaling happens after the check, so the limit is compared in seconds; for example, a
            // value of 30 becomes 30000 ms.
            samplingTime *= MSEC;

            if (log.IsInfoEnabled)
            {
                log.Info("PingIntervalTimeout: " + samplingTime + " миллисекунд");
            }

            node = reader.GetNode(pingNode, pingSocketTimeout);
            socketTimeout = reader.GetIntValue(node);
            dateTime = new DateTime(TimeSpan.FromSeconds(socketTimeout).Ticks);
            
            if ((socketTimeout > TIMEOUT_MAX_VALUE) && (log.IsWarnEnabled))
            {
                log.Warn("Внимание! Время ожидания ответа установлено в " + dateTime.ToString("d дней, h часов, m минут, s секунд"));
            }

            socketTimeout *= MSEC;

            if (log.IsInfoEnabled)
            {
                log.Info("PingWaitingTimeout: " + socketTimeout + " миллисекунд");
            }
			
			node = reader.GetNode(pingNode, pingFailedMaxNumber);
			failedMaxNumber = reader.GetIntValue(node);
			// samplingTime is already in milliseconds here, so the product is the span the failure
			// limit covers. With 30 s and a limit of 200 it is 6000000 ms, which is above the
			// 3600000 ms threshold, so a warning is logged.
			dateTime = new DateTime(TimeSpan.FromMilliseconds(failedMaxNumber * samplingTime).Ticks);
			
			if  (((failedMaxNumber * samplingTime) > (TIMEOUT_MAX_VALUE * MSEC))&& (log.IsWarnEnabled))
			{
				log.Warn("Внимание! В случае отсутствия соединения система сможет выбрать другое соединение из списка только через " + dateTime.ToString("d дней, h часов, m минут, s секунд"));
			}
			if (log.IsInfoEnabled)
			{
				log.Info("PingFailedMaxNumber: " + failedMaxNumber);
			}
			
			node = reader.GetNode(pingNode, pingPacketSize);
			packetSize = reader.GetIntValue(node);
			
			// Packet size is read last, so when it falls outside 0 to 65500 the other settings are
			// already stored before the exception is thrown.
			if ((packetSize > BUFFER_MAX_SIZE)|(packetSize < 0))
            {
			 throw new ArgumentOutOfRangeException( pingPacketSize, packetSize, "Допустимыми являются пакеты длиной от " + BUFFER_MIN_SIZE.ToString() + " до " + BUFFER_MAX_SIZE.ToString() + " байт");
			}
			if (log.IsInfoEnabled)
			{
				log.Info("PingPacketSize: " + packetSize + " байт");
			}
		}
           
		   public string HostName
        {
            get
            {
                return hostName;
            }
        }
		public int SocketTimeout
        {
            get
            {
                return socketTimeout;
            }
        }
        public int SamplingTime
        {
            get
            {
                return samplingTime;
            }
        }
		  public int PacketSize
        {
            get
            {
                return packetSize;
            }
        }
		  public int FailedMaxNumber
        {
            get
            {
                return failedMaxNumber;
            }
        }
		
}

}
