/*
 * Reads typed settings from XML for the switcher configuration. A value is taken either from a
 * node's own text or from one of its attributes. It is then passed through a conversion delegate.
 * Failures to find a node, or to parse a number, byte, GUID or boolean, are rethrown as
 * SwitcherInitializationException. Lookups by name go through XPath selection relative to the
 * given node.
 */
using System;
using System.Xml;

using TelraLio;

namespace CrossBoardSwitcher
{
	/// <summary>
	/// Вспомогательный класс для получения значений параметров из
	/// настроек в формате XML.
	/// </summary>
	internal class XmlValueReader
	{
		/// <summary>
		/// Lets one pair of GetConvertedValue methods serve every target type; the result comes
		/// back boxed, and each public getter unboxes it with a cast to its own type.
		/// </summary>
		private delegate object ConvertMethodHandler( string val );

		#region Получение узла настроек
		public static XmlNode GetNode( 
			XmlNode node,
			string nodeName )
		{
			XmlNode resNode;
			// SelectSingleNode treats nodeName as an XPath expression; a null result means no
			// match and becomes a configuration error instead of a null return.
			if( ( resNode = node.SelectSingleNode( nodeName ) ) == null )
				throw new SwitcherInitializationException(
					"Ошибка конфигурации. Не найден параметр с именем " +
					nodeName + "." );
			return resNode;
		}

		public static XmlNodeList GetNodes(
			XmlNode node,
			string nodeName )
		{
			XmlNodeList resNodes;
			// Only a null result throws; a list with zero matches is returned as is, so a caller
			// looping over it simply does nothing.
			if( ( resNodes = node.SelectNodes( nodeName ) ) == null )
				throw new SwitcherInitializationException(
					"Ошибка конфигурации. Не найден параметр с именем "+
					nodeName+"." );
			return resNodes;
		}
		#endregion

		#region Получение значений параметров
		public static string GetStringValue(
			XmlNode node )
		{
			if( node == null )
				throw new SwitcherInitializationException( "node" );
			string res = String.Empty;
			// Only direct text children are joined, so for <a>1<b>2</b>3</a> the result is "13";
			// text inside child elements is ignored.
			foreach( XmlNode childNode in node.ChildNodes )
				if( childNode is XmlText )
					res += childNode.Value;
			return res;
		}
		public static string GetStringValue(
			XmlNode node,
			string attributeName )
		{
			if( node == null )
				throw new SwitcherInitializationException( "node" );
			// A missing attribute yields an empty string rather than an exception, so the numeric,
			// GUID and boolean converters then reject it as a bad format.
			XmlAttribute attr = node.Attributes.GetNamedItem(
				attributeName ) as XmlAttribute;
			if( attr != null )
				return attr.Value;
			return String.Empty;
		}
		public static int GetIntValue(
			XmlNode node )
		{
			return (int)GetConvertedValue(
				node, 
				new ConvertMethodHandler( XmlValueReader.ConvertToInt ) );
		}
		public static int GetIntValue(
			XmlNode node,
			string attributeName )
		{
			return (int)GetConvertedValue(
				node,
				attributeName,
				new ConvertMethodHandler( XmlValueReader.ConvertToInt ) );
		}

		public static byte GetByteValue(
			XmlNode node )
		{
			return (byte)GetConvertedValue(
				node, 
				new ConvertMethodHandler( XmlValueReader.ConvertToByte ) );
		}
		public static byte GetByteValue(
			XmlNode node,
			string attributeName )
		{
			return (byte)GetConvertedValue(
				node,
				attributeName,
				new ConvertMethodHandler( XmlValueReader.ConvertToByte ) );
		}

		public static Guid GetGuidValue(
			XmlNode node )
		{
			return (Guid)GetConvertedValue(
				node, 
				new ConvertMethodHandler( XmlValueReader.ConvertToGuid ) );
		}
		public static Guid GetGuidValue(
			XmlNode node,
			string attributeName )
		{
			return (Guid)GetConvertedValue(
				node,
				attributeName,
				new ConvertMethodHandler( XmlValueReader.ConvertToGuid ) );
		}

		public static bool GetBoolValue(
			XmlNode node )
		{
			return (bool)GetConvertedValue(
				node, 
				new ConvertMethodHandler( XmlValueReader.ConvertToBool ) );
		}
		public static bool GetBoolValue(
			XmlNode node,
			string attributeName )
		{
			return (bool)GetConvertedValue(
				node,
				attributeName,
				new ConvertMethodHandler( XmlValueReader.ConvertToBool ) );
		}
		
		private static object GetConvertedValue(
			XmlNode node,
			ConvertMethodHandler convertHadler )
		{
			// Both overloads differ only in where the raw string comes from; conversion and error
			// wrapping stay in the Convert* methods.
			return convertHadler( 
				GetStringValue( node ) );
		}
		private static object GetConvertedValue(
			XmlNode node,
			string attributeName,
			ConvertMethodHandler convertHadler )
		{
			return convertHadler( 
				GetStringValue( node, attributeName ) );
		}
		#endregion

		#region Конвертирование значений
		private static object ConvertToInt(
			string val )
		{
			try
			{
				// "" or "12a" raise FormatException, while "3000000000" exceeds Int32 and raises
				// OverflowException; each is rewrapped with its own message.
				return Convert.ToInt32( val );
			}
			catch( OverflowException e )
			{
				throw new SwitcherInitializationException(
					"Переполнение значения параметра.", e );
			}
			catch( FormatException e )
			{
				throw new SwitcherInitializationException(
					"Неправильный формат значения параметра.", e );
			}
		}
		private static object ConvertToByte(
			string val )
		{
			try
			{
				// Accepts 0 to 255; "256" overflows and "-1" overflows as well.
				return Convert.ToByte( val );
			}
			catch( OverflowException e )
			{
				throw new SwitcherInitializationException(
					"Переполнение значения параметра.", e );
			}
			catch( FormatException e )
			{
				throw new SwitcherInitializationException(
					"Неправильный формат значения параметра.", e );
			}
		}
		private static object ConvertToGuid(
			string val )
		{
			try
			{
				return new Guid( val );
			}
			catch( Exception e )
			{
				throw new SwitcherInitializationException(
					"Неправильный формат значения параметра.", e );
			}
		}

		private static object ConvertToBool(
			string val )
		{
			try
			{
				// Convert.ToBoolean accepts "true"/"false" in any case; "1" or "yes" fail and are
				// reported as a format error.
				return Convert.ToBoolean( val );
			}
			catch( Exception e )
			{
				throw new SwitcherInitializationException(
					"Неправильный формат значения параметра.", e );
			}
		}
		#endregion
	}
}
