/*
 * Declares a two-method contract for starting and stopping a polling loop.
 */
namespace DraroVan.Adapters
{
    interface IPollingAdapter
    {
        void StartPolling();
        void StopPolling();
    }
}
