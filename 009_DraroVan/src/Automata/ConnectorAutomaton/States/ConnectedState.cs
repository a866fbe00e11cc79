/*
 * Target of the portOpened edge; it overrides nothing, leaving every input to base State.
 */
using DraroVan.Automata.ConnectorAutomaton.DataModel;

namespace DraroVan.Automata.ConnectorAutomaton.States
{
    class ConnectedState: State
    {
        public ConnectedState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
        {
        }
    }
}
