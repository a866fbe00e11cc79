/*
 * An empty subclass of CircularList; ConnectorConfig fills two instances.
 */
namespace GprsConnector
{
 internal class ConfigList : CircularList
	{
   public ConfigList()	:	base()
	  {
		}
 }
}
