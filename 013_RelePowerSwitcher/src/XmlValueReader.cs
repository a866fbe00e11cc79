/*
 * Reads configuration values from XML elements and attributes, turning a missing element or an
 * unparseable value into SwitcherInitializationException so configuration errors reach the caller
 * as one exception type. Text is first read as a string, then each typed getter passes it through
 * GetConvertedValue with a parser delegate and casts the boxed result back.
 */
using System;
using System.Xml;

namespace RelePowerSwitcher
{
	/// <summary>
	/// Чтение значений параметров из xml-тэгов и атрибутов.
	/// </summary>
	internal class XmlValueReader
	{
		/// <summary>
		/// Shape of the parsers, so the typed getters share one read path and differ only in how
		/// the string is converted.
		/// </summary>
		private delegate object ConvertMethodHandler(string val);

		#region GetNode
		public static XmlNode GetNode(XmlNode node, string nodeName)
		{
			// nodeName is evaluated as an XPath relative to node, so a plain tag name finds only a
			// direct child.
			XmlNode valueNode= node.SelectSingleNode(nodeName);
			if(valueNode== null)
				throw new TelraLio.SwitcherInitializationException("Ошибка конфигурации. Не найден параметр с именем "+ nodeName+ ".");
			return valueNode;
		}

		public static XmlNodeList GetNodes(XmlNode node, string nodeName)
		{
			XmlNodeList valueNodes= node.SelectNodes(nodeName);
			if(valueNodes== null)
				throw new TelraLio.SwitcherInitializationException("Ошибка конфигурации. Не найден параметр с именем "+ nodeName+ ".");
			return valueNodes;
		}
		#endregion
		/// <summary>
		/// Получает строковое значение из xml-тэга.
		/// </summary>
		/// <param name="node">Стартовый тэг.</param>
		public static string GetStringValue(XmlNode node)
		{
			if(node== null)
				throw new TelraLio.SwitcherInitializationException("node");

			string result= string.Empty;
			// Only direct XmlText children are joined; child elements, comments, CDATA and
			// whitespace nodes are skipped, e.g. <a>12<!--x-->3</a> gives "123".
			foreach(XmlNode valueNode in node.ChildNodes)
			{
				if(valueNode is XmlText)
					result+= valueNode.Value;
			}
			return result;
		}

		public static string GetStringValue(XmlNode node, string attributeName)
		{
			if(node== null)
				throw new TelraLio.SwitcherInitializationException("node");
			XmlAttribute attribute= (XmlAttribute)node.Attributes.GetNamedItem(attributeName);
			if(attribute!= null)
			{
				return attribute.Value;
			}
			// A missing attribute reads as an empty string, which every converter here rejects,
			// e.g. GetIntValue on a node without the attribute throws the format error.
			return string.Empty;
		}

		#region GetConvertedValue Implementation
		public static int GetIntValue(XmlNode node)
		{
			return (int)GetConvertedValue(node, new ConvertMethodHandler(ConvertToInt));
		}

		public static int GetIntValue(XmlNode node, string attributeName)
		{
			return (int)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToInt));
		}

		public static byte GetByteValue(XmlNode node)
		{
			return (byte)GetConvertedValue(node, new ConvertMethodHandler(ConvertToByte));
		}

		public static byte GetByteValue(XmlNode node, string attributeName)
		{
			return (byte)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToByte));
		}

		public static Guid GetGuidValue(XmlNode node)
		{
			return (Guid)GetConvertedValue(node, new ConvertMethodHandler(ConvertToGuid));
		}

		public static Guid GetGuidValue(XmlNode node, string attributeName)
		{
			return (Guid)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToGuid));
		}

		public static bool GetBoolValue(XmlNode node)
		{
			return (bool)GetConvertedValue(node, new ConvertMethodHandler(ConvertToBool));
		}

		public static bool GetBoolValue(XmlNode node, string attributeName)
		{
			return (bool)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToBool));
		}

		private static object GetConvertedValue(XmlNode node, ConvertMethodHandler convertHadler)
		{
			return convertHadler(GetStringValue(node));
		}

		private static object GetConvertedValue(XmlNode node, string attributeName, ConvertMethodHandler convertHadler)
		{
			return convertHadler(GetStringValue(node, attributeName));
		}

		private static object ConvertToInt(string val)
		{
			try
			{
				// Overflow and format failures of Convert.ToInt32 are rewrapped with the original
				// as inner exception; "3000000000" overflows, "12a" is a format error.
				return Convert.ToInt32(val);
			}
			catch(OverflowException ex)
			{
				throw new TelraLio.SwitcherInitializationException("Переполнение значения параметра.", ex);
			}
			catch(FormatException ex)
			{
				throw new TelraLio.SwitcherInitializationException("Неправильный формат значения параметра.", ex);
			}
		}

		private static object ConvertToByte(string val)
		{
			try
			{
				// A byte holds 0 to 255, so both "256" and "-1" go to the overflow branch.
				return Convert.ToByte(val);
			}
			catch(OverflowException ex)
			{
				throw new TelraLio.SwitcherInitializationException("Переполнение значения параметра.", ex);
			}
			catch(FormatException ex)
			{
				throw new TelraLio.SwitcherInitializationException("Неправильный формат значения параметра.", ex);
			}
		}

		private static object ConvertToGuid(string val)
		{
			try
			{
				return new Guid(val);
			}
			catch(Exception ex)
			{
				throw new TelraLio.SwitcherInitializationException("Неправильный формат значения параметра.", ex);
			}
		}

		private static object ConvertToBool(string val)
		{
			try
			{
				// Convert.ToBoolean accepts only "True" or "False", ignoring case, so "1" or "yes"
				// ends up here as a format error.
				return Convert.ToBoolean(val);
			}
			catch(Exception ex)
			{
				throw new TelraLio.SwitcherInitializationException("Неправильный формат значения параметра.", ex);
			}
		}
		#endregion
	}
}
