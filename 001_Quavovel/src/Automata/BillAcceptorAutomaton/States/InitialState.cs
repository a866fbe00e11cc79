/*
 * Handles the bill acceptor's start-up. Initialize asks the device to reset, and the outcome is
 * then handled by the other transition actions of this state. Disabled counts as success: it casts
 * disabledEvent and tells the main machine the acceptor is initialized. Each error action casts
 * errorEvent, reports to the technical server and tells the main machine BillAcceptorError. In
 * every action the local event is cast through eventSink before the outside parties are called.
 */
using log4net;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
    /// <summary>
    /// First state of the bill acceptor machine; every outcome of the reset is forwarded to the
    /// main Quavovel machine.
    /// </summary>
    class InitialState : State
    {
        public InitialState(IEventSink eventSink, Automata.BillAcceptorAutomaton.DataModel.StateMachineData data)
            : base(eventSink, data)
        {
        }

        #region Общедоступные события

        /// <summary>
        /// Cast when the reset ends with the acceptor disabled, which this state treats as a
        /// successful start.
        /// </summary>
        public static readonly MachineEvent disabledEvent = new MachineEvent("disabled");

        public static readonly MachineEvent errorEvent = new MachineEvent("error");

        #endregion Общедоступные события

        #region Действия перехода

        public override void Initialize()
        {
           // Reset is only requested here, and no event is cast. The state changes only when one
           // of the actions below is invoked.
           data.Adapter.BillAcceptor.Reset();
        }

        public override void Disabled()
        {
            eventSink.CastEvent(disabledEvent);
            data.QuavovelStateMachine.BillAcceptorInitialized();
        }

        public override void InitializationError(string description)
        {
            // The description text is not passed on. Every error variant reaches the technical
            // server and the main machine through the same calls.
            eventSink.CastEvent(errorEvent);
            data.Adapter.TechnicalServer.CashBoxError();
            data.QuavovelStateMachine.BillAcceptorError();
        }

        public override void DeviceUnavailableError(string description)
        {
            eventSink.CastEvent(errorEvent);
            data.Adapter.TechnicalServer.CashBoxError();
            data.QuavovelStateMachine.BillAcceptorError();
        }

        public override void BillJamError()
        {
            eventSink.CastEvent(errorEvent);
            data.Adapter.TechnicalServer.CashBoxError();
            data.QuavovelStateMachine.BillAcceptorError();
        }

        public override void StackerOpenError()
        {
            eventSink.CastEvent(errorEvent);
            // An open stacker is the one error reported to the technical server as an opened cash
            // box rather than a cash box error. The main machine still gets the same
            // BillAcceptorError.
            data.Adapter.TechnicalServer.CashBoxOpened();
            data.QuavovelStateMachine.BillAcceptorError();
        }

        public override void HardwareError(string description)
        {
            eventSink.CastEvent(errorEvent);
            data.Adapter.TechnicalServer.CashBoxError();
            data.QuavovelStateMachine.BillAcceptorError();
        }

        public override void FailureError(string description)
        {
            eventSink.CastEvent(errorEvent);
            data.Adapter.TechnicalServer.CashBoxError();
            data.QuavovelStateMachine.BillAcceptorError();
        }

        #endregion Действия перехода
    }
}
