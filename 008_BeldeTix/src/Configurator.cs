/*
 * Builds a read-only set of payment server settings from an XML element. The constructor copies
 * the element into a private document, reads each required child through GetNode, and converts
 * that child's text with the typed helpers. A missing element, an unparsable number or GUID, or a
 * missing RSAKeyValue stops construction with PaymentServerInitializationException, so a
 * constructed instance has every field set. The two RSA keys are rebuilt from their serialized
 * RSAKeyValue markup and wrapped in RsaEncryptor objects.
 */
using System;
using System.IO;
using System.Xml;
using IxteFen;
using SydeVia.Hatch.Cryptography;

namespace BeldeTix
{
	/// <summary>
	/// Структура файла Config.xml
	/// 
	/// <PaymentServer AdapterFactory="BeldeTix.BeldeTixFactory">
	///	<Server>203.0.113.10</Server>
	///		<Port>9000</Port>
	///		<ApplicationId>00000000-0000-0000-0000-000000000000</ApplicationId>
	///		<SenderId>00000000-0000-0000-0000-000000000000</SenderId>
	///		<ReceiverId>00000000-0000-0000-0000-000000000000</ReceiverId>
	///		<PrivateKey>
	///			<RSAKeyValue>...</RSAKeyValue>
	///		</PrivateKey>
	///		<PublicKey>
	///			<RSAKeyValue>...</RSAKeyValue>
	///		</PublicKey>
	///	</PaymentServer>
	/// 
	/// </summary>
	internal class Configurator
	{
		private String server;

		private Int32 port;

		private Guid applicationId;

		private Guid senderId;

		private Guid receiverId;

		private RsaEncryptor privateEncryptor;

		private RsaEncryptor publicEncryptor;

		private Int32 bufferSize;

		private Int32 sendReceiveTimeout;

		private Int32 sleepTimeout;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="node">Узел XML, содержащий конфигурацию</param>
		public Configurator(XmlNode node)
		{
			XmlDocument doc = new XmlDocument();
			// Importing the node as the document's only child means the path below matches only
			// when the passed element is itself named PaymentServer; passing its parent would not
			// find it.
			doc.AppendChild(doc.ImportNode(node, true));

			XmlNode configuratorSection = doc.SelectSingleNode("PaymentServer");

			if (configuratorSection != null)
			{
				// Every parameter is mandatory, including BufferSize, SendReceiveTimeout and
				// SleepTimeout, because GetNode throws when an element is absent; numeric values
				// get no range check here.
				this.server = this.GetStringValue(GetNode(configuratorSection, "Server"));
				this.port = this.GetIntValue(GetNode(configuratorSection, "Port"));
				this.applicationId = this.GetGuidValue(GetNode(configuratorSection, "ApplicationId"));
				this.senderId = this.GetGuidValue(GetNode(configuratorSection, "SenderId"));
				this.receiverId = this.GetGuidValue(GetNode(configuratorSection, "ReceiverId"));
				this.bufferSize = this.GetIntValue(GetNode(configuratorSection, "BufferSize"));
				this.sendReceiveTimeout = this.GetIntValue(GetNode(configuratorSection, "SendReceiveTimeout"));
				this.sleepTimeout = this.GetIntValue(GetNode(configuratorSection, "SleepTimeout"));
				// Keys are read after all scalar values, so a bad port or GUID is reported before
				// any key is parsed.
				this.privateEncryptor = new RsaEncryptor(new Key(GetRsaKeyContent(GetNode(configuratorSection, "PrivateKey"))));
				this.publicEncryptor = new RsaEncryptor(new Key(GetRsaKeyContent(GetNode(configuratorSection, "PublicKey"))));
			}
			else
			{
				throw new PaymentServerInitializationException("Ошибка конфигурации. Не найден раздел PaymentServer.");
			}
		}

		/// <summary>
		/// IP-адрес платёжного сервера
		/// </summary>
		public String Server
		{
			get
			{
				return server;
			}
		}

		/// <summary>
		/// TCP-порт платёжного сервера
		/// </summary>
		public Int32 Port
		{
			get
			{
				return port;
			}
		}

		/// <summary>
		/// ID приложения
		/// </summary>
		public Guid ApplicationId
		{
			get
			{
				return applicationId;
			}
		}

		/// <summary>
		/// ID отправителя
		/// </summary>
		public Guid SenderId
		{
			get
			{
				return senderId;
			}
		}

		/// <summary>
		/// ID ПС к которому идёт обращение
		/// </summary>
		public Guid ReceiverId
		{
			get
			{
				return receiverId;
			}
		}

		/// <summary>
		/// Секретный ключ
		/// </summary>
		public RsaEncryptor PrivateEncryptor
		{
			get
			{
				return privateEncryptor;
			}
		}

		/// <summary>
		/// Публичный ключ
		/// </summary>
		public RsaEncryptor PublicEncryptor
		{
			get
			{
				return publicEncryptor;
			}
		}

		/// <summary>
		/// Размер буфера
		/// </summary>
		public Int32 BufferSize
		{
			get
			{
				return bufferSize;
			}
		}

		/// <summary>
		/// Таймаут соединений
		/// </summary>
		public Int32 SendReceiveTimeout
		{
			get
			{
				return sendReceiveTimeout;
			}
		}

		/// <summary>
		/// Таймаут в цикле ожидания соединения
		/// </summary>
		public Int32 SleepTimeout
		{
			get
			{
				return sleepTimeout;
			}
		}

		private XmlNode GetNode(XmlNode root, String name)
		{
			// The name is used as a relative XPath, so only a direct child with that exact tag
			// matches, and the first one wins if it is repeated.
			XmlNode node = root.SelectSingleNode(name);

			if (node == null)
			{
				throw new PaymentServerInitializationException("Ошибка конфигурации. Не найден параметр с именем " + name + ".");
			}

			return node;
		}

		private String GetStringValue(XmlNode node)
		{
			// Only the first direct text child counts, so <Port>9000</Port> yields "9000", while
			// an empty element yields an empty string that the integer and GUID readers then
			// reject.
			foreach (XmlNode currentNode in node.ChildNodes)
			{
				if (currentNode is XmlText)
				{
					return currentNode.Value;
				}
			}

			return String.Empty;
		}

		private Int32 GetIntValue(XmlNode node)
		{
			try
			{
				// Both kinds of failure are wrapped: an empty Port fails with FormatException and
				// 3000000000 fails with OverflowException, and each surfaces as an initialization
				// error.
				return Convert.ToInt32(GetStringValue(node));
			}
			catch (FormatException exc)
			{
				throw new PaymentServerInitializationException("Ошибка чтения параметра.", exc);
			}
			catch (OverflowException exc)
			{
				throw new PaymentServerInitializationException("Ошибка чтения параметра.", exc);
			}
		}

		private Guid GetGuidValue(XmlNode node)
		{
			try
			{
				// Only FormatException is caught here, which covers an empty string returned by
				// GetStringValue.
				return new Guid(GetStringValue(node));
			}
			catch (FormatException exc)
			{
				throw new PaymentServerInitializationException("Ошибка чтения параметра.", exc);
			}
		}

		private String GetRsaKeyContent(XmlNode node)
		{
			if (node == null)
			{
				throw new PaymentServerInitializationException("Не задан параметр ключа шифрования.");
			}

			XmlNode rsaNode = node.SelectSingleNode("RSAKeyValue");

			if (rsaNode != null)
			{
				// WriteTo emits the RSAKeyValue element with its own tags, so Key receives the
				// full element markup rather than just its inner values.
				StringWriter content = new StringWriter();
				XmlTextWriter writer = new XmlTextWriter(content);

				rsaNode.WriteTo(writer);

				return content.ToString();
			}
			else
			{
				throw new PaymentServerInitializationException("Не найден раздел RSAKeyValue.");
			}
		}
	}
}
