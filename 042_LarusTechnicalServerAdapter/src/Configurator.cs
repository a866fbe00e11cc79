/*
 * Reads every technical-server setting from the configuration node once, in the constructor, and
 * after that only hands out the values. GetNode rejects a missing element with an error that names
 * it, and that error passes through unchanged. Any other failure, such as a number or a key that
 * cannot be parsed, is wrapped into a TechnicalServerInitializationException with a general
 * message.
 */
using System;
using System.Xml;
using FendeTor;
using SydeVia.Hatch.Cryptography;

namespace LarusTechnicalServerAdapter
{
	/// <summary>
	/// Конфигурация технического сервера из узла Adapters/TechnicalServer:
	/// Server, Port, TerminalId, SendReceiveTimeout (с), SleepTimeout (с), PingTimeout (с),
	/// PrivateKey/RSAKeyValue (закрытый ключ терминала), PublicKey/RSAKeyValue (открытый ключ сервера).
	/// </summary>
	internal class Configurator
	{
		private string server;

		private int port;

		private Guid terminalId;

		private int sendReceiveTimeout;

		private int sleepTimeout;

		private int pingTimeout;

		private RsaEncryptor applicationEncryptor;

		private RsaEncryptor serverEncryptor;

		public Configurator(XmlNode node)
		{
			try
			{
				this.server = GetNode(node, "Server").InnerText;
				this.port = Convert.ToInt32(GetNode(node, "Port").InnerText);
				this.terminalId = new Guid(GetNode(node, "TerminalId").InnerText);
				this.sendReceiveTimeout = Convert.ToInt32(GetNode(node, "SendReceiveTimeout").InnerText);
				this.sleepTimeout = Convert.ToInt32(GetNode(node, "SleepTimeout").InnerText);
				this.pingTimeout = Convert.ToInt32(GetNode(node, "PingTimeout").InnerText);
				// OuterXml passes the whole RSAKeyValue element, including its own tag, to Key.
				// The private key goes to the application encryptor and the server's public key to
				// the server encryptor.
				this.applicationEncryptor = new RsaEncryptor(new Key(GetNode(node, "PrivateKey/RSAKeyValue").OuterXml));
				this.serverEncryptor = new RsaEncryptor(new Key(GetNode(node, "PublicKey/RSAKeyValue").OuterXml));
			}
			catch (TechnicalServerInitializationException)
			{
				// Without this rethrow, the message from GetNode that names the missing parameter
				// would be wrapped by the general handler below.
				throw;
			}
			catch (Exception exc)
			{
				// Example: a Port of "abc" makes Convert.ToInt32 throw FormatException, which ends
				// up here as the inner exception.
				throw new TechnicalServerInitializationException("Ошибка чтения параметра конфигурации технического сервера.", exc);
			}
		}

		public string Server
		{
			get { return server; }
		}

		public int Port
		{
			get { return port; }
		}

		public Guid TerminalId
		{
			get { return terminalId; }
		}

		public int SendReceiveTimeout
		{
			get { return sendReceiveTimeout; }
		}

		public int SleepTimeout
		{
			get { return sleepTimeout; }
		}

		public int PingTimeout
		{
			get { return pingTimeout; }
		}

		public RsaEncryptor ApplicationEncryptor
		{
			get { return applicationEncryptor; }
		}

		public RsaEncryptor ServerEncryptor
		{
			get { return serverEncryptor; }
		}

		private static XmlNode GetNode(XmlNode root, string name)
		{
			// The name may be a path such as "PrivateKey/RSAKeyValue", which is resolved relative
			// to root.
			XmlNode node = root.SelectSingleNode(name);
			if (node == null)
			{
				throw new TechnicalServerInitializationException("Ошибка конфигурации технического сервера. Не найден параметр " + name + ".");
			}
			return node;
		}
	}
}
