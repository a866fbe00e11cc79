/*
 * Handles bill acceptor input while acceptance is enabled, holding shared state in the
 * StateMachineData passed to the base class. Each device callback casts one of the static
 * MachineEvents through the event sink, tells data.QuavovelStateMachine what happened, and for
 * faults also calls a base-class report helper. An inserted bill is either stacked after its
 * nominal is recorded in data, or returned to the customer.
 */
using System;
using Quavovel.Automata.BillAcceptorAutomaton.DataModel;
using QuavovelDeviceInterface;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
    /// <summary>
    /// Состояние "Начать прием банкнот".
    /// </summary>
    class EnabledState : State
    {
        #region Constructors

        public EnabledState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        {
        }

        #endregion

        #region События

        public static readonly MachineEvent disabledEvent = new MachineEvent("disabled");
        public static readonly MachineEvent stackerOpenEvent = new MachineEvent("stackerOpen");
        public static readonly MachineEvent billAcceptedEvent = new MachineEvent("billAccepted");
        public static readonly MachineEvent stackerFullEvent = new MachineEvent("stackerFull");
        public static readonly MachineEvent errorEvent = new MachineEvent("error");

        #endregion

        #region Input Events

        public override void Disabled()
        {
            eventSink.CastEvent(disabledEvent);
        }

        public override void StackerOpenError()
        {
            eventSink.CastEvent(stackerOpenEvent);

            // Opening the stacker calls Collect on the machine before the cash box opening is
            // reported.
            data.QuavovelStateMachine.Collect();

            ReportCashBoxOpened();
        }

        public override void BillAccepted(int nominal)
        {
            // The nominal is matched against ForbiddenNominals by its decimal text, e.g. 500 as
            // "500"; because of short-circuiting, BillRecognized is consulted only when the
            // nominal is not forbidden.
            if (!data.ForbiddenNominals.Contains(nominal.ToString()) && data.QuavovelStateMachine.BillRecognized(nominal))
            {
                eventSink.CastEvent(billAcceptedEvent);

                data.QuavovelStateMachine.BillAcceptanceStarted();

                data.Nominal = nominal;

                data.Adapter.BillAcceptor.Stack();
            }
            else
            {
                // Forbidden or unrecognised bills are handed back, and ReturnDone later tells the
                // machine the return finished.
                data.Adapter.BillAcceptor.Return();
            }
        }

        public override void ReturnDone()
        {
            data.QuavovelStateMachine.BillReturned();
        }

        public override void DeviceUnavailableError(string description)
        {
            // Device unavailable, jam, hardware and failure errors all take this same path, and
            // the description argument is not used.
            eventSink.CastEvent(errorEvent);

            data.QuavovelStateMachine.BillAcceptorError();

            ReportBillAcceptorError();
        }

        public override void BillJamError()
        {
            eventSink.CastEvent(errorEvent);

            data.QuavovelStateMachine.BillAcceptorError();

            ReportBillAcceptorError();
        }

        public override void HardwareError(string description)
        {
            eventSink.CastEvent(errorEvent);

            data.QuavovelStateMachine.BillAcceptorError();

            ReportBillAcceptorError();
        }

        public override void FailureError(string description)
        {
            eventSink.CastEvent(errorEvent);

            data.QuavovelStateMachine.BillAcceptorError();

            ReportBillAcceptorError();
        }

        public override void StackerFullError()
        {
            // A full stacker casts its own event and makes its own report, but the machine gets
            // the same BillAcceptorError notification as the other faults.
            eventSink.CastEvent(stackerFullEvent);

            data.QuavovelStateMachine.BillAcceptorError();

            ReportCashBoxFull();
        }

        #endregion


        #region Другие методы

        public override void Enable(string forbiddenNominals)
        {
            // Enabling while already enabled only refreshes the forbidden list; no enable command
            // is sent to the device.
            SetForbiddenNominals(forbiddenNominals);
        }

        public override void Disable()
        {
            // This only commands the device; disabledEvent is cast in Disabled when the device
            // reports it.
            data.Adapter.BillAcceptor.Disable();
        }

        #endregion
    }
}
