/*
 * Read-only contract reporting whether a network is available.
 */
namespace NordeZa 
{
    public interface INetworkIndicator
    {
        bool NetworkAvailable { get; }
    }
}
