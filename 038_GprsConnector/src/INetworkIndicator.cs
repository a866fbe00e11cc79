/*
 * Declares a single read-only boolean property, NetworkAvailable, and nothing else.
 */
namespace GprsConnector
{
	public interface INetworkIndicator
    {
        bool NetworkAvailable { get; }
    }
}
