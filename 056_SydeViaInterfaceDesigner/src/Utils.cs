/*
 * Static helpers for string checks, deriving a follow-on name, a Yes/No delete confirmation,
 * building XPath strings for XML nodes and attributes, and making paths relative.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace SydeVia.InterfaceDesigner
{
	public class Utils
	{
		public static readonly string XPathNameSeparator = "/";
		public static readonly string XPathAttributeSeparator = "@";
		public static readonly string NameAttributeName = "name";

	    public static Boolean IsStringEmptyOrNull(string str) 
		{
			return (str == null) || (str == string.Empty);
		}

		public static string MakeUniqueName(string nameBase) 
		{
			string prefix = "name";
			if(IsStringEmptyOrNull(nameBase)) return prefix;

			prefix = nameBase;
			string numberPostfix = string.Empty;

			// Peels trailing digits off the name: 'item12' gives 'item13', 'item' gives 'item0',
			// and '7' gives '8'. A digit run outside the Int32 range makes Int32.Parse throw.
			while(prefix.Length > 0 && Char.IsDigit(prefix[prefix.Length-1])) 
			{
				numberPostfix = prefix[prefix.Length-1] + numberPostfix;
				prefix = prefix.Remove(prefix.Length-1, 1);
			}

			return prefix + (IsStringEmptyOrNull(numberPostfix)? 
				      0.ToString() : 
				      (Int32.Parse(numberPostfix) + 1).ToString());
		}

        public static Boolean IsItemNeedToDelete(object item) {
			// A null item returns false without showing a dialog. Otherwise only a Yes answer
			// returns true.
			if(item == null) return false;

			DialogResult messageResult = MessageBox.Show(null, "Вы уверены, что хотите удалить данный элемент?", "Вы уверены?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			return messageResult == DialogResult.Yes;

		}

		public static string GetXPath(XmlNode node)
		{
			if(node == null) return string.Empty;
			string path = string.Empty;

			string nodeName = node.Name;

			// Recurses up to the document node. An element item with name='a' under config yields
			// "#document/config/item[@name='a']".
			if(node.ParentNode != null) 
				path = GetXPath(node.ParentNode) + XPathNameSeparator;

			if ((node.Attributes != null) && (node.Attributes[NameAttributeName] != null))
				nodeName += string.Format(@"[{0}{1}='{2}']", XPathAttributeSeparator,
					                                         NameAttributeName, 
															 node.Attributes[NameAttributeName].Value.ToString());

			return path + nodeName;
		}	
		public static string GetXPath(XmlAttribute atr)
		{
			if(atr == null) throw new ArgumentNullException("atr");
			return GetXPath(atr.OwnerElement) + XPathNameSeparator + XPathAttributeSeparator  + atr.Name;
		}

		public static string GetRelativePath(string path, string basePath)
		{
			// A path that is not rooted is returned as it is. A rooted path is made relative
			// through Uri.MakeRelative and then unescaped, so %20 becomes a space again.
			if(Path.IsPathRooted(path))
			{
				Uri absoluteUri = new Uri(Path.GetFullPath(basePath));
				Uri tempUri = new Uri(Path.GetFullPath(path));
				string res = absoluteUri.MakeRelative(tempUri);
				string res2 = Uri.UnescapeDataString(res);
				return res2;
			}
			return path;
		}
	}
}
