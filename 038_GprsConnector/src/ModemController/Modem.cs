using System;
using System.Collections;
using System.IO.Ports;
using System.Text.RegularExpressions;

using log4net;

namespace GprsConnector.ModemController
{
	/// <summary>
	/// GSM модем на последовательном порту COMn: 115200 бод, 8N1, аппаратное управление потоком
	/// RTS/CTS. Команды AT и ответы модема построчно. Ошибки порта пишутся в лог: на закрытом порту
	/// команда не отправляется, а ответа нет.
	/// </summary>
	internal class Modem
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Время ожидания ответа на команду, мс.
		/// </summary>
		private const int ResponseTimeout = 5000;
		private static readonly Regex finalResult = new Regex(@"^(OK|ERROR|\+CME ERROR:.*|\+CMS ERROR:.*|NO CARRIER)$");

		private SerialPort port;
		private bool cts;

		public Modem(int portNumber)
		{
			port = new SerialPort("COM" + portNumber, 115200, Parity.None, 8, StopBits.One);
			port.Handshake = Handshake.RequestToSend;
			port.NewLine = "\n";
		}

		/// <summary>
		/// Открывает порт; открытый порт остаётся открытым.
		/// </summary>
		public void Open()
		{
			if (port.IsOpen)
			{
				return;
			}
			try
			{
				port.Open();
				Signals();
			}
			catch (Exception e)
			{
				log.Error("Не удалось открыть порт " + port.PortName + ": " + e.Message);
			}
		}

		public void Close()
		{
			if (port.IsOpen)
			{
				port.Close();
			}
		}

		public bool IsPortOpen
		{
			get { return port.IsOpen; }
		}

		/// <summary>
		/// Модем готов к приёму данных: линия CTS установлена (по последнему чтению Signals).
		/// </summary>
		public bool IsModemReady
		{
			get { return cts; }
		}

		/// <summary>
		/// Перечитывает состояние линий модема.
		/// </summary>
		public void Signals()
		{
			try
			{
				cts = port.IsOpen && port.CtsHolding;
			}
			catch (Exception e)
			{
				log.Error("Ошибка чтения линий модема: " + e.Message);
				cts = false;
			}
		}

		/// <summary>
		/// Отправляет команду; непрочитанный ответ на прежние команды отбрасывается.
		/// </summary>
		public void SendAT(string command)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("-> " + command);
			}
			try
			{
				port.DiscardInBuffer();
				port.Write(command + "\r");
			}
			catch (Exception e)
			{
				log.Error("Ошибка отправки команды " + command + ": " + e.Message);
			}
		}

		/// <summary>
		/// Строки ответа до итогового кода (OK, ERROR, +CME ERROR...) или до истечения времени ожидания.
		/// </summary>
		public void Response(out string[] lines)
		{
			lines = ReadResponse(ResponseTimeout, 1);
		}

		public void Response(out Reply reply, string regex)
		{
			Response(out reply, regex, ResponseTimeout, 1);
		}

		/// <summary>
		/// Читает n ответов (каждый до итогового кода) за время timeout и разбирает их выражением
		/// regex из ATCodes: Result - группа RESULT, ErrorCode - группа ERROR ("OK" при успехе). Если
		/// ответ не подошёл к выражению, ErrorCode - последняя строка ответа (или пусто без ответа).
		/// </summary>
		public void Response(out Reply reply, string regex, int timeout, int n)
		{
			string[] lines = ReadResponse(timeout, n);
			reply.Result = String.Empty;
			reply.ErrorCode = lines.Length > 0 ? lines[lines.Length - 1] : String.Empty;
			Match m = Regex.Match(String.Join("\n", lines), regex);
			if (m.Success)
			{
				reply.Result = m.Groups["RESULT"].Value;
				reply.ErrorCode = m.Groups["ERROR"].Value;
			}
		}

		private string[] ReadResponse(int timeout, int n)
		{
			ArrayList lines = new ArrayList();
			DateTime end = DateTime.Now.AddMilliseconds(timeout);
			try
			{
				while (n > 0 && port.IsOpen)
				{
					int left = (int)(end - DateTime.Now).TotalMilliseconds;
					if (left <= 0)
					{
						log.Error("Нет ответа модема.");
						break;
					}
					port.ReadTimeout = left;
					string line = port.ReadLine().Trim();
					if (line.Length == 0)
					{
						continue;
					}
					if (log.IsDebugEnabled)
					{
						log.Debug("<- " + line);
					}
					lines.Add(line);
					if (finalResult.IsMatch(line))
					{
						n--;
					}
				}
			}
			catch (TimeoutException)
			{
				log.Error("Нет ответа модема.");
			}
			catch (Exception e)
			{
				log.Error("Ошибка чтения ответа модема: " + e.Message);
			}
			return (string[])lines.ToArray(typeof(string));
		}
	}
}
