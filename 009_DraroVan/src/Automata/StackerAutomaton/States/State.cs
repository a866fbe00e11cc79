/*
 * Base for stacker automaton states: it keeps the event sink and stacker data, whose
 * DorriTiaStateMachine link starts null, and gives each IStackerStateMachine handler an empty
 * virtual body. Unlike the other State bases it is not abstract, so an instance of it is itself a
 * state that ignores every input.
 */
using System.Collections.Generic;
using QuavovelDeviceInterface;

namespace DraroVan.Automata.StackerAutomaton.States
{
    class State : IStackerStateMachine
    {
        /// <summary>
        /// Shared by every stacker state, but nothing in this class casts it.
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

        public virtual void Stack()
        {

        }

        public virtual void JamInStackerReceived()
        {

        }

        public virtual void StackerFullReceived()
        {

        }

        public virtual void StackerOpenReceived()
        {

        }

        public virtual void Ack()
        {

        }

        #endregion

        #region Stacker Automaton event handlers

        public virtual void VendValidReceived()
        {

        }

        public virtual void StackedReceived()
        {

        }

        #endregion
    }
}
