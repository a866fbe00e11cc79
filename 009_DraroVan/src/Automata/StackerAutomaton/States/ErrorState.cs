/*
 * Target of the stacker's jam, full, open and transport-error edges; it overrides no input.
 */
using DraroVan.Automata.DorriTiaAutomaton;
using DraroVan.Automata.StackerAutomaton.DataModel;

namespace DraroVan.Automata.StackerAutomaton.States
{
    class ErrorState: State
    {
        public ErrorState(IEventSink eventSink, DraroVan.Automata.StackerAutomaton.DataModel.StateMachineData data) : base(eventSink, data)
        {
        }
    }

}
