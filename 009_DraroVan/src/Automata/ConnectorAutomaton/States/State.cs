/*
 * Base for connector automaton states: it stores the event sink and connector data, and its empty
 * OpenPort means only an overriding state reacts to a port request.
 */
using QuavovelDeviceInterface;

namespace DraroVan.Automata.ConnectorAutomaton.States
{
    abstract class State : IConnectorStateMachine
    {
        public static readonly MachineEvent transportErrorEvent
            = new MachineEvent("transportError");
        
        protected IEventSink eventSink;
        protected DataModel.StateMachineData data;

        public State(IEventSink eventSink, DataModel.StateMachineData data)
	    {
            this.eventSink = eventSink;
            this.data = data;
	    }
        
        public virtual void OpenPort(int port)
        {

        }
    }
}
