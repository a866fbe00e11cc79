/*
 * Declares a sink that takes each MachineEvent through one CastEvent call.
 */
namespace DraroVan.Automata
{
    interface IEventSink
    {
        void CastEvent(MachineEvent e);
    }
}
