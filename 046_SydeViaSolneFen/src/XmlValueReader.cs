using System;
using System.Xml;

namespace SydeVia.SolneFen
{
	/// <summary>
	/// Чтение значений параметров из настроек в формате XML.
	/// </summary>
	internal class XmlValueReader
	{
		// Whether a parameter that is not found is an error (true) or gives null (false).
		private bool required;

		public XmlValueReader( bool required )
		{
			this.required = required;
		}

		public XmlNode GetNode( XmlNode node, string nodeName )
		{
			XmlNode resNode = node.SelectSingleNode( nodeName );
			if( resNode == null && required )
				throw new ArgumentException( "Ошибка конфигурации. Не найден параметр с именем " + nodeName + "." );
			return resNode;
		}

		public byte GetByteValue( XmlNode node )
		{
			return Convert.ToByte( node.InnerText.Trim() );
		}

		public int GetIntValue( XmlNode node )
		{
			return Convert.ToInt32( node.InnerText.Trim() );
		}
	}
}
