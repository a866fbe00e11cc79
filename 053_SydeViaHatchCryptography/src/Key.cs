using System.Xml;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace SydeVia.Hatch.Cryptography
{
	/// <summary>
	/// Класс ключа шифровании.
	/// </summary>
	[ComVisible(false)]
	public class Key
	{
		/// <summary>
		/// Holds the XML from RSA ToXmlString unchanged. Parsing and validation happen only in
		/// RsaEncryptor.
		/// </summary>
		private string keyXmlString;

		/// <summary>
		/// Создание объекта ключа.
		/// </summary>
		/// <param name="keyXmlString">Xml строка ключа шифровании.</param>
		public Key(string keyXmlString)
		{
			this.keyXmlString=keyXmlString;
		}

		/// <summary>
		/// Переводит объект к XML строке ключа шифровании.
		/// </summary>
		/// <returns>Xml строка ключа шифровании.</returns>
		public override string ToString()
		{
			return keyXmlString;
		}

	}
}
