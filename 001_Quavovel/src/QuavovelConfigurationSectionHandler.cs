/*
 * Hands back the raw XML of the configuration section unchanged, leaving all parsing to its
 * reader.
 */
namespace Quavovel
{
    using System.Xml;
    using System.Configuration;

    internal class QuavovelConfigurationSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section;
        }
    }
}
