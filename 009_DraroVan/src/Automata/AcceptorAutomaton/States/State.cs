/*
 * Base for acceptor automaton states: it keeps the event sink and data passed to its constructor
 * and gives each IAcceptorStateMachine handler an empty virtual body, so a concrete state
 * overrides only the inputs it reacts to and ignores the rest.
 */
using System.Collections.Generic;
using QuavovelDeviceInterface;

namespace DraroVan.Automata.AcceptorAutomaton.States
{
    abstract class State : IAcceptorStateMachine
    {
        /// <summary>
        /// Static readonly, so every acceptor state shares one instance of this event, though this
        /// base never casts it.
        /// </summary>
        public static readonly MachineEvent transportCommandErrorEvent
             = new MachineEvent("transportCommandError");

        protected IEventSink eventSink;
        protected DataModel.StateMachineData data;

        public State(IEventSink eventSink,
            DataModel.StateMachineData data)
        {
            this.eventSink = eventSink;
            this.data = data;
        }

        #region DorriTiaService event handlers

        public virtual void JamInAcceptorReceived()
        {

        }

        public virtual void DisabledReceived()
        {

        }

        public virtual void EscrowReceived()
        {

        }

        public virtual void EnabledReceived()
        {

        }


        public virtual void Return()
        {

        }

        public virtual void Disable()
        {

        }

        public virtual void Stack()
        {

        }

        #endregion
    }
}
