using System.Xml;

namespace GprsConnector
{
	/// <summary>
	/// Предоставляет методы чтения конфигурации объекта.
	/// </summary>
	public interface IConfig
	{
		/// <summary>
		/// Загружает конфигурацию из XML узла.
		/// </summary>
		/// <param name="node">Узел, содержащий конфигурацию объекта.</param>
		void Load(XmlNode node);
	}
}
