/*
 * Reached from vend-valid on stackedReceived; it overrides no input of the base State.
 */
using DraroVan.Automata.DorriTiaAutomaton;
using DraroVan.Automata.StackerAutomaton.DataModel;

namespace DraroVan.Automata.StackerAutomaton.States
{
    class StackedState: State
    {
        public StackedState (IEventSink eventSink, StateMachineData data) : base(eventSink, data)
        {
        }
    }
}
