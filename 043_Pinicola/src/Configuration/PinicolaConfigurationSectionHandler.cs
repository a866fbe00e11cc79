using System.Configuration;
using System.Xml;

namespace Pinicola.Configuration
{
	/// <summary>
	/// Класс обработчика раздела конфигурации, расположенного в файле pinicola.conf.
	/// </summary>
	internal class PinicolaConfigurationSectionHandler : IConfigurationSectionHandler
	{
		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public PinicolaConfigurationSectionHandler()
		{
		}

		#region Методы.

		/// <summary>
		/// Создание класса конфигурации.
		/// </summary>
		/// <param name="parent">Родительский объект.</param>
		/// <param name="configContext">Контекст конфигурации.</param>
		/// <param name="section">XML-раздел конфигурации.</param>
		/// <returns>Объект класса конфигурации.</returns>
		public object Create(object parent, object configContext, XmlNode section)
		{
			// A new Configurator is built from the XML section on every call, and parent and
			// configContext are not used.
			return new Configurator(section);
		}

		#endregion
	}
}
