/*
 * Reads text and typed values from XML elements and attributes for the configuration classes. Each
 * typed getter passes a converter delegate to one of two GetConvertedValue overloads, which fetch
 * the string and convert it. Converter failures become ConfigurationException, and
 * GetConvertedValue then rewraps any exception into an ArgumentException that names the node.
 */
using System;
using System.Xml;

using GprsConnector.Exceptions;

namespace GprsConnector
{
	internal class XmlValueReader
	{
		#region Конструктор и делегаты

		public XmlValueReader() {
		}

		/// <summary>
		/// Returns object so that one pair of GetConvertedValue methods serves every type; each
		/// getter unboxes the result with a cast.
		/// </summary>
		private delegate object ConvertMethodHandler(string val);

		#endregion Конструктор и делегаты

		#region Методы (общественные)

		/// <summary>
		/// nodeName is an XPath expression evaluated relative to node; when nothing matches, the
		/// method throws ConfigurationException rather than returning null.
		/// </summary>
		public XmlNode GetNode(XmlNode node, string nodeName)	{
			XmlNode cNode;			
			if((cNode = node.SelectSingleNode(nodeName))==null) {
				throw new ConfigurationException("Ошибка конфигурации. Не найден параметр с именем " + nodeName + ".");
			}
			return cNode;
		}

		public string GetStringValue(XmlNode node)	{	
			if(node == null)
				throw  new ArgumentNullException("node");
			return node.InnerText;
		}

		public string GetStringValue(XmlNode node, string attributeName)	{			
			if(node == null)
				throw  new ArgumentNullException("node");			
			// An absent attribute yields an empty string, which every converter here rejects as a
			// bad format.
			XmlAttribute attr = node.Attributes[attributeName];
			if(attr!=null)
				return attr.Value;
			return string.Empty;
		}

		public int GetIntValue(XmlNode node)	{
			return (int)this.GetConvertedValue(node, new ConvertMethodHandler(this.ConvertToInt));
		}

		public int GetIntValue(XmlNode node, string attributeName)	{			
			return (int)this.GetConvertedValue(node, attributeName, new ConvertMethodHandler(this.ConvertToInt));
		}

		public byte GetByteValue(XmlNode node)	{
			return (byte)this.GetConvertedValue(node, new ConvertMethodHandler(this.ConvertToByte));
		}

		public byte GetByteValue(XmlNode node, string attributeName)	{			
			return (byte)this.GetConvertedValue(node, attributeName, new ConvertMethodHandler(this.ConvertToByte));
		}

		public Guid GetGuidValue(XmlNode node)	{
			return (Guid)this.GetConvertedValue(node, new ConvertMethodHandler(this.ConvertToGuid));
		}

		public Guid GetGuidValue(XmlNode node, string attributeName)	{			
			return (Guid)this.GetConvertedValue(node, attributeName, new ConvertMethodHandler(this.ConvertToGuid));
		}

		public bool GetBoolValue(XmlNode node)	{
			return (bool)this.GetConvertedValue(node, new ConvertMethodHandler(this.ConvertToBool));
		}

		public bool GetBoolValue(XmlNode node, string attributeName)	{			
			return (bool)this.GetConvertedValue(node, attributeName, new ConvertMethodHandler(this.ConvertToBool));
		}

		#endregion Методы (общественные)

		#region Методы (закрытые)

		private object GetConvertedValue(XmlNode node, ConvertMethodHandler convertHadler)	{
			try{
				// Only the message of the caught exception is copied into the ArgumentException;
				// the exception itself is not attached as the inner exception.
				return convertHadler(this.GetStringValue(node));
			}
			catch(Exception ex){
				throw new ArgumentException("Ошибка чтения параметра " + node.Name + ": " + ex.Message);
			}
		}

		private object GetConvertedValue(XmlNode node, string attributeName, ConvertMethodHandler convertHadler)	{
			try	{
				return convertHadler(this.GetStringValue(node, attributeName));
			}
			catch(Exception ex)	{
				throw new ArgumentException("Ошибка чтения атрибута " + attributeName + " параметра " + node.Name + " " + ex.Message);
			}
		}

		private object ConvertToInt(string val)
		{
			try
			{
				// For example, 3000000000 exceeds Int32.MaxValue and throws OverflowException,
				// while 12a throws FormatException; both become ConfigurationException.
				return Convert.ToInt32(val);
			}
			catch (OverflowException overflowException)
			{

				throw new ConfigurationException("Переполнение значения параметра.",overflowException);
			}
			catch(FormatException formatException)
			{
				throw new ConfigurationException("Неправильный формат значения параметра.",formatException);
			}

		}

		private object ConvertToByte(string val)
		{
			try
			{
				// Accepts 0 to 255; 256 and -1 both throw OverflowException.
				return Convert.ToByte(val);
			}
			catch (OverflowException overflowException)
			{
				throw new ConfigurationException("Переполнение значения параметра.",overflowException);
			}
			catch(FormatException formatException)
			{
				throw new ConfigurationException("Неправильный формат значения параметра.",formatException);
			}
		}

		private object ConvertToGuid(string val)
		{
			try
			{
				// The Guid constructor rejects text that is not in a recognised Guid format, and
				// the catch turns every exception type into ConfigurationException.
				return new Guid(val);
			}
			catch (Exception formatException)
			{
				throw new ConfigurationException("Неправильный формат значения параметра.",formatException);
			}
		}

		private object ConvertToBool(string val)
		{
			try
			{
				// Accepts True or False in any letter case, with surrounding whitespace; text such
				// as 1 or yes throws FormatException.
				return Convert.ToBoolean(val);
			}
			catch (Exception formatException)
			{
				throw new ConfigurationException("Неправильный формат значения параметра.",formatException);
			}
		}
		#endregion Методы (закрытые)
	}
}
