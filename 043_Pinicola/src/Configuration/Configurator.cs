/*
 * Reads every setting once, in the constructor, from child elements of the given section, using
 * each element's trimmed text or a default when the element is absent, and exposes the results
 * through read-only properties.
 */
using System;
using System.IO;
using System.Xml;

namespace Pinicola.Configuration
{
	/// <summary>
	/// Настройки приложения из раздела Pinicola конфигурационного файла:
	/// &lt;InterfaceFilename&gt;, &lt;BasePath&gt;, &lt;CursorVisible&gt;, &lt;TopMostWindow&gt; и узел
	/// &lt;Transport assembly="..."&gt;, который целиком передаётся модулю транспорта.
	/// Relative paths are taken from the program's folder.
	/// </summary>
	internal class Configurator
	{
		private XmlNode transportNode;
		private string basePath;
		private string interfaceFilename;
		private bool cursorVisible;
		private bool topMostWindow;

		public Configurator(XmlNode section)
		{
			string programFolder = AppDomain.CurrentDomain.BaseDirectory;
			transportNode = section.SelectSingleNode("Transport");
			// With no BasePath element the default "." resolves to the program folder itself, and
			// GetFullPath normalizes the combined path, so a value such as "..\data" becomes an
			// absolute path one level above it.
			basePath = Path.GetFullPath(Path.Combine(programFolder, GetText(section, "BasePath", ".")));
			// Unlike BasePath this path is not normalized, and with no element Path.Combine
			// returns just the program folder.
			interfaceFilename = Path.Combine(programFolder, GetText(section, "InterfaceFilename", String.Empty));
			// Convert.ToBoolean accepts only "true" or "false", in any letter case; other text
			// throws FormatException out of the constructor.
			cursorVisible = Convert.ToBoolean(GetText(section, "CursorVisible", "true"));
			topMostWindow = Convert.ToBoolean(GetText(section, "TopMostWindow", "false"));
		}

		public XmlNode TransportNode
		{
			get { return transportNode; }
		}

		public string BasePath
		{
			get { return basePath; }
		}

		public string InterfaceFilename
		{
			get { return interfaceFilename; }
		}

		public bool CursorVisible
		{
			get { return cursorVisible; }
		}

		public bool TopMostWindow
		{
			get { return topMostWindow; }
		}

		private static string GetText(XmlNode section, string name, string defaultValue)
		{
			XmlNode node = section.SelectSingleNode(name);
			return node != null ? node.InnerText.Trim() : defaultValue;
		}
	}
}
