/*
 * Acceptor state with no overrides; all behaviour comes from State.
 */
using DraroVan.Automata.AcceptorAutomaton.DataModel;

namespace DraroVan.Automata.AcceptorAutomaton.States
{
    class DisabledState : State
    {
        public DisabledState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
        {
        }
    }
}
