/*
 * Base for dorritia automaton states, implementing IDorriTiaStateMachine with virtual handlers
 * grouped as port, service and callback events, all using the event sink and data given to the
 * constructor. Most handlers are empty. TransportError, StackerOpenReceived and FailureReceived
 * each first cast a fixed MachineEvent to the sink and then report a fixed message through
 * data.Caster. A state that does not override these three still reports them.
 */
using System.Collections.Generic;
using QuavovelDeviceInterface;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
    /// <summary>
    /// Base for all dorritia automaton states: every handler defaults to doing nothing, so a
    /// concrete state overrides only the events that matter to it and others are silently ignored.
    /// </summary>
    abstract class State : IDorriTiaStateMachine
    {
        /// <summary>
        /// These events are static readonly, so one instance of each is shared by every state that
        /// casts it.
        /// </summary>
        public static readonly MachineEvent stackerOpentEvent
            = new MachineEvent("stackerOpen");

        public static readonly MachineEvent failureReceivedEvent
            = new MachineEvent("failureReceived");

        public static readonly MachineEvent disabledReceivedEvent
            = new MachineEvent("disabledReceived");

        public static readonly MachineEvent transportCommandErrorEvent
            = new MachineEvent("transportCommandError");
        
        protected IEventSink eventSink;
        protected DataModel.StateMachineData data;

        public State(IEventSink eventSink,
            DataModel.StateMachineData stateMachineData)
	    {
            this.eventSink = eventSink;
            data = stateMachineData;
	    }

        #region OpenPort event handlers

        public virtual void OpenPort(int port)
        {
            
        }
        
        public virtual void ReadStatusError(string description)
        {

        }

        public virtual void PortOpened()
        {

        }

        public virtual void OpenPortError(string description)
        {

        }

        #endregion

        #region DorriTiaService event handlers

        public virtual void PowerUpReceived()
        {

        }

        public virtual void PowerUpWithBillInAcceptorReceived()
        {

        }

        public virtual void PowerUpWithBillInStackerReceived()
        {

        }

        public virtual void Reset()
        {

        }

        public virtual void DisabledReceived()
        {

        }

        public virtual void AcceptBill()
        {

        }

        public virtual void Disable()
        {

        }

        public virtual void Return()
        {

        }

        public virtual void Stack()
        {

        }

        public virtual void StackReady()
        {

        }

        /// <summary>
        /// The sink gets the event before Caster is told. The driver's description goes after a
        /// fixed prefix and a newline, so a null description adds nothing to the text.
        /// </summary>
        public virtual void TransportError(string description)
        {
            this.eventSink.CastEvent(State.transportCommandErrorEvent);

            data.Caster.OnDeviceUnavailableError("Ошибка передачи команды купюроприемнику.\nСообщение от драйвера: "+description);
        }
        #endregion

        #region Callback event handlers

        public virtual void EnabledReceived()
        {

        }

        public virtual void StackedReceived()
        {

        }

        public virtual void StackerFullReceived()
        {

        }

        /// <summary>
        /// An override replaces this cast and report, so it must call base to keep them.
        /// </summary>
        public virtual void StackerOpenReceived()
        {

        this.eventSink.CastEvent(State.stackerOpentEvent);

        data.Caster.OnStackerOpenError("Открыт стекер купюроприемника.");
        }

        public virtual void VendValidReceived()
        {

        }

        /// <summary>
        /// Same order as the other reporting handlers: cast failureReceivedEvent, then report
        /// through OnFailureError with a fixed message.
        /// </summary>
        public virtual void FailureReceived()
        {
            this.eventSink.CastEvent(State.failureReceivedEvent);

            data.Caster.OnFailureError("Ошибка failure.");
        }

        public virtual void EscrowReceived()
        {

        }

        public virtual void JamInAcceptorReceived()
        {

        }

        public virtual void JamInStackerReceived()
        {

        }
        #endregion
    }
}
