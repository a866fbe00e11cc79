using System.Xml;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Конфигуратор Windows-принтера: узел принтера с именем его сборки и всеми пятью секциями
	/// настроек, которые читает <see cref="SydeVia.WindowsPrinter.Settings"/>.
	/// </summary>
	public class WindowsPrinterConfiguratorClass : SydeVia.Xenus.Configuration.Configurator
	{
		/// <summary>
		/// Simple name of the printer's assembly that the assembly attribute must contain.
		/// </summary>
		public static string assemblyName = "SydeVia.WindowsPrinter";

		public WindowsPrinterConfiguratorClass(XmlNode configurationNode)
			: base(configurationNode)
		{
			AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
			AddOption(Settings.TextLineElementName, Settings.TextLineElementName, ".*");
			AddOption(Settings.FeedLineElementName, Settings.FeedLineElementName, ".*");
			AddOption(Settings.DocumentElementName, Settings.DocumentElementName, ".*");
			AddOption(Settings.ImageLineElementName, Settings.ImageLineElementName, ".*");
			AddOption(Settings.BarcodeLineElementName, Settings.BarcodeLineElementName, ".*");
		}
	}
}
