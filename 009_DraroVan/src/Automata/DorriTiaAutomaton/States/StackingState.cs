/*
 * Stacking state of the DorriTia machine. It relays vend-valid and stacked statuses to the stacker
 * machine. A finished stack, a return, a jam or a full stacker is reported to the caster after the
 * matching event is cast.
 */
using DraroVan.Automata.DorriTiaAutomaton.DataModel;

using log4net;
using Sys = System;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
    class StackingState : State
    {
        public static readonly MachineEvent stackerFullEvent = new MachineEvent("stackerFullReceived");
        public static readonly MachineEvent jamInStackerEvent = new MachineEvent("jamInStacker");
        public static readonly MachineEvent stackedEvent = new MachineEvent("stackedReceived");
        public static readonly MachineEvent enabledReceivedEvent = new MachineEvent("enabledReceived");

        public StackingState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        {
        }

        public override void VendValidReceived()
        {
            data.StackerStateMachine.VendValidReceived();
            // Ack follows VendValidReceived so that it reaches the stacker in whatever state that
            // first input left it.
            data.StackerStateMachine.Ack();
        }

        public override void EnabledReceived()
        {
            // An enabled status while stacking is reported to the caster as a finished return
            // rather than a stack.
            eventSink.CastEvent(enabledReceivedEvent);
            data.Caster.OnReturnDone();
        }

        public override void StackedReceived()
        {
            // The stacker is updated first and the caster is told last, so its handler runs with
            // both sub-machines and this machine already moved.
            data.StackerStateMachine.StackedReceived();
            // The note has left escrow, so the acceptor machine is enabled again for the next one.
            data.AcceptorStateMachine.Reset();
            eventSink.CastEvent(stackedEvent);
            data.Caster.OnStackDone();
        }

        public override void JamInStackerReceived()
        {
            eventSink.CastEvent(jamInStackerEvent);
            data.Caster.OnBillJamError("Купюра застряла в стекере.");
        }

        public override void StackerFullReceived()
        {
            eventSink.CastEvent(stackerFullEvent);
            data.Caster.OnStackerFullError("Купюроприемник заполнен.");
        }
    }
}
