/*
 * Reads XML values: the first text child of a node, or a named attribute. A missing attribute is
 * reported as AttributeNotFoundException rather than a null reference.
 */
using System;
using System.Xml;
using log4net;

namespace Quavovel
{
	internal class TagValueReader
	{

		public TagValueReader()
		{
		}

		public string GetStringValue(XmlNode node)
		{
			// Only the first XmlText child counts. CDATA or whitespace nodes are not XmlText and
			// are skipped. No text child yields an empty string.
			foreach(XmlNode childNode in node.ChildNodes)
			{
				if(childNode is XmlText)
				{
					return childNode.Value;
				}
			}
			return string.Empty;
		}

		public string GetStringValue(XmlNode node, string attributeName)
		{
			try
			{
				XmlAttribute attribute = node.Attributes[attributeName];
				return attribute.Value;
			}
			catch(NullReferenceException)
			{
				throw new AttributeNotFoundException(attributeName);
			}
		}
	}
}
