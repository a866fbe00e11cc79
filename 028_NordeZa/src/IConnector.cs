/*
 * Contract joining the network availability flag and IDevice members with a Connect call.
 */
using QuavovelDeviceInterface;

namespace NordeZa 
{
    public interface IConnector : INetworkIndicator, IDevice
    {
        void Connect();
    }
}
