using System;
using System.Net.Sockets;
using System.Reflection;
using log4net;

namespace SydeVia.Hatch.NetworkOutlet
{
    /// <summary>
    /// Подключение к указанному серверу, отправка и получение сообщений.
    /// </summary>
    public class NetworkOutlet
    {
        /// <summary>
        /// Every message in both directions starts with a two-byte length that counts only the
        /// payload, not these two bytes.
        /// </summary>
        const int dataSizeFiledLength = 2;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private string server;
        private int port;
        private int timeout;
        
        ConnectionPool connections;
        int connectionMaxCount;
        
        /// <summary>
        /// timeout becomes the send and receive timeout of each socket, in milliseconds.
        /// socketLifeTime is how many milliseconds a pooled connection may be reused, and 0 means
        /// it never expires.
        /// </summary>
        public NetworkOutlet(string server, int port, int timeout, int connectionMaxCount, int socketLifeTime)
        {
            this.server = server;
            this.port = port;
            this.timeout = timeout;
            this.connectionMaxCount = connectionMaxCount;
            connections = new ConnectionPool(server, port, timeout, connectionMaxCount, socketLifeTime);
        }

        /// <summary>
        /// Инициализация транспортного уровня с заданными адресом удаленного узла и ожидаемой длиной пакета ответа
        /// </summary>
        /// <param name="server">Адрес или имя удаленной машины (сервера)</param>
        /// <param name="port">Номер порта на удаленной машине (сервере)</param>
        public NetworkOutlet(string server, int port, int timeout, int connectionMaxCount)
            : this(server, port, timeout, connectionMaxCount, 0)
        {}
		
		/// <summary>
		/// A SocketException from getting or using the connection becomes ConnectException.
		/// SendException, ReceiveException and ConnectException from the steps below pass through
		/// unchanged.
		/// </summary>
		public virtual byte[] GetResponse(byte[] request)
		{
			NetworkStream stream = null;
			TcpClient socket = null;
			byte[] response = null;
			
			try
			{
				socket = connections.GetSocket();
				
                stream = socket.GetStream();
                SendMessage(stream, request);
                response = ReceiveMessage(stream); 
            }
			catch (SocketException exception)
			{
				log.Error("Ошибка при отправке запроса на сервер.", exception);
				throw new ConnectException("Ошибка соединения с сервером.", exception);
			}
			finally
			{
				// The socket goes back to the pool even after a failure, but after a failure its
				// connection is closed first so that a late reply can never be read by the next
				// request. If GetSocket threw, socket is still null here.
				// Errors while returning it are only logged, so they never replace the original
				// exception or the response.
				try
				{
				    if (response == null && socket != null && socket.Client != null)
				    {
				        socket.Client.Close();
				    }
				    connections.PutSocket(socket);
				}
				catch (Exception exception)
				{
				    log.Warn("Ошибка закрытия соединения с сервером.", exception);
				}
			}
			
			return response;
        }

        #region Работа с сетью

        private void SendMessage(NetworkStream stream, byte[] bytes)
        {
            byte[] buf = CreateSendBuffer(bytes);

            try
            {
                log.Debug("SendMessage(" + buf.Length + " bytes)");
                stream.Write(buf, 0, buf.Length);
            }
            catch (Exception exception)
            {
                log.Error("Ошибка при отправке запроса на сервер.", exception);
                throw new SendException("Ошибка при отправке запроса на сервер.", exception);
            }
        }

        private byte[] ReceiveMessage(NetworkStream stream)
        {
            try
            {
                int dataSize = ReceiveSize(stream);
                byte[] data = ReceiveData(stream, dataSize);
                
                // Leftover bytes are dropped so that a reused connection starts its next reply at
                // a length prefix.
                GetTail(stream);

                return data;
            }
            catch (Exception exception)
            {
                log.Error("Ошибка при приеме ответа.", exception);
                throw new ReceiveException("Ошибка при приеме ответа.", exception);
            }
        }
        /// <summary>
        /// Чтение заданного количества байт из потока
        /// </summary>
        /// <param name="stream">Поток, содержащий данные</param>
        /// <param name="size">Количество байт</param>
        /// <returns>Массив байт нужного размера</returns>
        /// <remarks>Предусмотрено чтение по кусочкам для больших объемов данных, так как
        /// в других случаях вызов read возвращал значение на меньше, чем требовалось.
        /// Основано на предположении, что поток содержит необходимую длину данных.</remarks>
        private byte[] ReceiveData(NetworkStream stream, int size)
        {
            byte[] result = new byte[size];
            byte[] block = new byte[size]; // получаемый блок данных

            int gotten = 0;
            log.Debug("ReceiveData (" + size + " bytes)");
            while(gotten < size)
            {
                // Read may return fewer bytes than asked for, so the loop runs until size bytes
                // have been copied. A return of 0 means the peer closed the stream. A size of 0
                // skips the loop and yields an empty array.
                int current = stream.Read(block, 0, size - gotten);
                if (current == 0)
                {
                    throw new ReceiveException("Удаленный сервер закрыл соединение");
                }
                Buffer.BlockCopy(block, 0, result, gotten, current);
                gotten += current;

                log.Debug("Read " + current + " bytes from " + size + " bytes. Total is " + gotten + " bytes");
            }
            log.Debug("Exit ReceiveData. Result " + result.Length);
            return result;
        }

        private int ReceiveSize(NetworkStream stream)
        {
            return GetSize(ReceiveData(stream, dataSizeFiledLength));
        }        

        /// <summary>
        /// The length is written as two base-255 digits, the same base GetSize reads. For 300
        /// bytes, 300 / 255 = 1 and 300 % 255 = 45, giving {1, 45}. Lengths up to 65279 fit in the
        /// two bytes.
        /// </summary>
        private byte[] GetSizeBytes(int size)
        {
            byte firstHalfByte = (byte)(size / 0xff);
            byte otherHalfByte = (byte)(size % 0xff); 
            byte[] result = { firstHalfByte, otherHalfByte };
            return result;
        }

        private int GetSize(byte[] source)
        {
            // This is the inverse of GetSizeBytes: {1, 45} gives 1 * 255 + 45 = 300. Changing the
            // base on one side only breaks the framing with the other side.
            return source[0] * 0xff + source[1];
        }

        private byte[] CreateSendBuffer(byte[] data)
        {
            byte[] buf = new byte[data.Length + dataSizeFiledLength];
            // дозаполняем поле размера
            Buffer.BlockCopy(GetSizeBytes(data.Length), 0, buf, 0, dataSizeFiledLength);
            // размещаем данные, начиная со второго элемента
            Buffer.BlockCopy(data, 0, buf, dataSizeFiledLength, data.Length);

            return buf;
        }

        /// <summary>
        /// В целях безопасности: проверить не выделена ли оперативная память 
        /// для потока ответа больше, чем требуется на самом деле.
        /// </summary>
        /// <param name="stream"></param>
        private void GetTail(NetworkStream stream)
        {
            byte[] buf = new byte[128];
            // Only bytes that have already arrived are discarded. Anything still in transit is not
            // waited for.
            if (stream.DataAvailable)
            {
                do
                {
                    log.Debug("Get tail");
                    stream.Read(buf, 0, 1);
                }
                while(stream.DataAvailable);
            }
            log.Debug("Exit GetTail");
        }
        
        #endregion
    }
	
	#region Exceptions
	
	/// <summary>
	/// Ошибки соединения
	/// </summary>
	public class CommunicationException : ApplicationException
	{
		public CommunicationException()
		{
		}
		
		/// <param name="message">Сообщение</param>
		public CommunicationException(string message) : base(message)
		{
		}
		
		public CommunicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
	
	/// <summary>
	/// Ошибки соединения
	/// </summary>
	public class ConnectException : CommunicationException
	{
		public ConnectException()
		{
		}
		
		/// <param name="message">Сообщение</param>
		public ConnectException(string message) : base(message)
		{
		}
		
		public ConnectException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
	
	/// <summary>
	/// Ошибки соединения
	/// </summary>
	public class SendException : CommunicationException
	{
		public SendException()
		{
		}
		
		/// <param name="message">Сообщение</param>
		public SendException(string message) : base(message)
		{
		}
		
		public SendException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
	
	/// <summary>
	/// Ошибки соединения
	/// </summary>
	public class ReceiveException : CommunicationException
	{
		public ReceiveException()
		{
		}
		
		/// <param name="message">Сообщение</param>
		public ReceiveException(string message) : base(message)
		{
		}
		
		public ReceiveException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}	
	#endregion Exceptions
}
