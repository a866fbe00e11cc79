/*
 * Keeps a bounded queue of idle TCP connections to one host and port: callers borrow one with
 * GetSocket and hand it back with PutSocket. GetSocket reuses the first queued connection that is
 * still connected and within its lifetime. Otherwise it resolves the host and connects to a
 * randomly chosen address. PutSocket queues a returned connection only while the queue is below
 * the pool size and the connection has not outlived its lifetime, and closes it in the other
 * cases. Both methods lock the pool instance, and Dispose closes the connections still queued.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using log4net;

namespace SydeVia.Hatch.NetworkOutlet
{
	/// <summary>
	/// Description of ConnectPool.
	/// </summary>
	internal class ConnectionPool : IDisposable
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		/// <summary>
		/// Idle connections, wrapped by Queue.Synchronized so that Count can also be read outside
		/// the lock.
		/// </summary>
		Queue availableSockets;
		int poolSize;
		int timeout;
		string remoteAddress;
		int remotePort;
		/// <summary>
		/// Lifetime in milliseconds handed to TcpSocket.Connect; 0 means the connections never
		/// expire.
		/// </summary>
		int connectionLifeTime;
		
		public ConnectionPool(string hostAddress, int port, int timeout, int poolSize, int connectionLifeTime)
		{
			this.connectionLifeTime = connectionLifeTime;
			availableSockets = Queue.Synchronized( new Queue(poolSize) );
			this.poolSize = poolSize;
			this.timeout = timeout;
			this.remoteAddress = hostAddress;
			this.remotePort = port;
		}
		public void Dispose()
		{
			foreach (TcpSocket socket in availableSockets)
			{
				socket.Close();
			}
		}
		
		public TcpClient GetSocket()
		{
			log.Debug("Get Socket(this)");
			lock(this)
			{
				log.Debug("this.availableSockets.Count = "+availableSockets.Count);
				if (availableSockets.Count > 0)
				{
					log.Debug("Поиск свободного сокета");
					TcpSocket tcpSocket = null;
					// Disconnected or expired entries are dequeued and dropped until a usable one
					// turns up or the queue runs empty.
					while(availableSockets.Count > 0)
					{
						tcpSocket = availableSockets.Dequeue() as TcpSocket;
						if (tcpSocket.Connected && ! tcpSocket.IsTimeExceeded)
						{
							return tcpSocket;
						}
					}
				}
				log.Debug("Вызов OpenSocket()");
				return OpenSocket();
			}
		}
		
		public virtual void PutSocket(TcpClient socket)
		{
			log.Debug("call PutSocket(this)");
			lock(this)
			{
				log.Debug("Put socket after");
				// Only connections created by this pool can be queued; anything else, including
				// null, ends here.
				if (!(socket is TcpSocket))
				{
					socket?.Close();
					return;
				}
				var tcpSocket = socket as TcpSocket;
				log.Debug("this.availableSockets.Count = "+availableSockets.Count+" "+"PoolSize = "+poolSize+" "+
				          "tcpSocket.IsTimeExceeded"+tcpSocket.IsTimeExceeded.ToString());
				// Example: with poolSize 2 and two idle connections already queued, a third
				// returned connection goes to the else branch and is closed.
				if ((availableSockets.Count < poolSize) && !tcpSocket.IsTimeExceeded)
				{
					log.Debug("In if condition");
					if (tcpSocket != null && tcpSocket.Connected)
					{
						availableSockets.Enqueue(tcpSocket);
					}
				}
				else
				{
					log.Debug("Close socket "+availableSockets.Count);
					tcpSocket.Close();
					log.Debug("Close socket after");
				}
			}
		}
		
		public int Count { get { return availableSockets.Count; } }
		
		private TcpClient OpenSocket()
		{
			if (log.IsDebugEnabled)
				log.Debug("Создание соединения к удаленной машине с адресом " + remoteAddress + ":" + remotePort + ".");
			
			IPHostEntry ipEntry = Dns.GetHostByName(remoteAddress);
			
			IPEndPoint iPEndPoint = new IPEndPoint(SelectRandom(ipEntry.AddressList), remotePort);
			log.Debug("TcpSocket socket = new TcpSocket();");
			var socket = new TcpSocket();
			log.Debug("socket.ReceiveTimeout = "+timeout);
			socket.ReceiveTimeout = timeout;
			log.Debug("socket.SendTimeout = "+timeout);
			socket.SendTimeout = timeout;
			log.Debug("socket.Connect");
			socket.Connect(iPEndPoint, connectionLifeTime);
			log.Debug("return (TcpClient)socket");
			return socket;
		}
		
		/// <summary>
		/// Выбор адреса из списка для подключения
		/// </summary>
		/// <returns>Адрес из списка выбираемый произвольно</returns>
		private IPAddress SelectRandom(IPAddress[] list)
		{
			if (list.Length == 0)
			{
				throw new ConnectException("Не найден удаленный хост"); 
			}
			// The index is uniform over 0..Length-1, which spreads new connections over all the
			// resolved addresses.
			Random rnd = new Random();
			int index = rnd.Next(list.Length);
			if (log.IsDebugEnabled)
				log.Debug("Для подключения выбран адрес " + list[index].ToString() +
				          ". Всего найдено адресов " + list.Length + ".");
			return list[index];
		}
		
		internal class TcpSocket : TcpClient
		{
			int exceedTime;
			int startTime;
			public void Connect(System.Net.IPEndPoint remotePoint, int socketLifeTime)
			{
				startTime = Environment.TickCount;
				if (socketLifeTime == 0)
				{
					// -1 marks an unlimited lifetime, which IsTimeExceeded checks first.
					exceedTime = -1;
				}
				else
				{
					exceedTime = startTime + socketLifeTime;
				}
				base.Connect(remotePoint);
			}
			
			public bool IsTimeExceeded { get {
					if (-1 == exceedTime)
					{
						return false;
					}
					int currenTime = Environment.TickCount;
					// TickCount is a signed int that wraps. If startTime plus lifetime overflowed,
					// the deadline lies past the wrap, so expiry requires the counter to have
					// wrapped below startTime and then passed exceedTime.
					if (exceedTime <= startTime)
					{
						// currenTime растет, до переполнения
						return (exceedTime < currenTime) && (startTime > currenTime);
					}
					else
					{
						// Example: startTime 1000 with lifetime 5000 gives 6000; the connection
						// counts as expired once the counter exceeds 6000, or once it wraps below
						// 1000.
						return (exceedTime < currenTime) || (startTime > currenTime);
					}
				} }
			public bool Connected { get { return base.Client.Connected; } }
		}
	}
}
