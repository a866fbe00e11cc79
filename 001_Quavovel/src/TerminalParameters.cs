/*
 * Flattens the element children of an XML node into a "name=value;" string, with values read by
 * TagValueReader; for example, <a>1</a><b>2</b> gives a=1;b=2; and non-element children are
 * skipped.
 */
using System.Xml;

namespace Quavovel
{
	internal class TerminalParameters
	{
		private string parametersString;
		
		private TagValueReader tagReader = new TagValueReader();
		
		public TerminalParameters(XmlNode node)
		{
			parametersString = string.Empty;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					parametersString += child.Name + "=" + tagReader.GetStringValue(child) + ";";
				}
			}
		}

		public string ParametersString
		{
			get
			{
				return parametersString;
			}
		}
	}
}
