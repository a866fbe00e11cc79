/*
 * Checks a connection by pinging a configured host once per TestConnection call and counting
 * consecutive failed probes. When the count reaches the configured limit, it resets and raises
 * OnConnectionLost; an exception from the ping raises OnConnectionError instead. TestConnection
 * does not loop, so the caller schedules it, and PingInterval exposes the configured sampling
 * time.
 */
using System;
using System.Reflection;

using log4net;

namespace GprsConnector.PingController
{
	public delegate void ConnectionGuardHandler();

	/// <summary>
    /// Предоставляет методы наблюдения за состоянием соединения .
	/// </summary>
	internal class ConnectionGuard
    {
		/// <summary>
		/// логгер.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		private ConnectionGuardConfig config;

		/// <summary>
		/// Происходит, когда соединение потеряно.
		/// </summary>
        private ConnectionGuardHandler connectionLost;

		/// <summary>
		/// Происходит, когда возникла внутренняя ошибка при попытке выяснить состояние соединения.
		/// </summary>
        private ConnectionGuardHandler connectionError;

		/// <summary>
		/// Counts consecutive failed probes since the last success, error or lost notification.
		/// </summary>
		private int badPacketsNumber;

        public event ConnectionGuardHandler OnConnectionLost
        {
            // Synchronized makes add and remove calls on the same guard instance run one at a time
            // while the delegate is recombined.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                connectionLost = (ConnectionGuardHandler)Delegate.Combine(this.connectionLost, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                connectionLost = (ConnectionGuardHandler)Delegate.Remove(this.connectionLost, value);
            }
        }

        public event ConnectionGuardHandler OnConnectionError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                connectionError = (ConnectionGuardHandler)Delegate.Combine(this.connectionError, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                connectionError = (ConnectionGuardHandler)Delegate.Remove(this.connectionError, value);
            }
        }
        /// <summary>
        /// Конструктор класса службы наблюдения за состоянием соединения.     
		/// </summary>
		/// <param name="config">Настройки службы наблюдения за состоянием соединения.</param>
		public ConnectionGuard(ConnectionGuardConfig config)
		{
			this.config = config;
			badPacketsNumber = 0;
		}
		/// <summary>
		/// Проверяет состояние соединения.
		/// </summary>
		public void TestConnection()
		{
			UInt32 sendedPacketsNumber = (UInt32)1;
			
			try
			{
				// Sends one packet with the configured timeout in milliseconds. A result below one
				// counts as a failed probe, and any other result clears the run.
				if (Ping.PingHost(config.HostName,  config.PacketSize, sendedPacketsNumber, (UInt32)config.SocketTimeout) < sendedPacketsNumber)
				{
					badPacketsNumber = badPacketsNumber + 1;
				}
				else
				{
					badPacketsNumber = 0;
				}
            }
			catch (Exception)
            {
		        // An exception also clears the run, so errors do not count toward the lost
		        // threshold.
		        badPacketsNumber = 0;
				if(this.connectionError!=null)
				{
				this.connectionError();
				}
			}
			// For example, with FailedMaxNumber 3 the third failure in a row raises
			// OnConnectionLost and the count restarts at zero. A limit of zero or less makes every
			// call raise it, even after a success or an error.
			if (badPacketsNumber >= config.FailedMaxNumber)
			{
				badPacketsNumber = 0;
				if(this.connectionLost!=null)
				{
				this.connectionLost();
				}
			}
		}
        /// <summary>
        /// Период опроса соединения.
        /// </summary>
        public int PingInterval
        {
            get
            {
                // The value is in milliseconds, because ConnectionGuardConfig.Load converts the
                // seconds read from XML.
                return config.SamplingTime;
            }
        }
    }
}
