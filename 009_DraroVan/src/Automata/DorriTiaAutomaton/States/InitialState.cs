using DraroVan.Automata.DorriTiaAutomaton.DataModel;

using log4net;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
    /// <summary>
    /// Start state of the DorriTia machine. It opens the port and starts polling.
    /// </summary>
    class InitialState : State
    {
        public static readonly MachineEvent powerUpReceivedEvent = new MachineEvent("powerUpReceived");
        public static readonly MachineEvent powerUpWithBillInAcceptorReceivedEvent = new MachineEvent("powerUpWithBillInAcceptorReceived");
        public static readonly MachineEvent powerUpWithBillInStackerReceivedEvent = new MachineEvent("powerWithBillInStackerUpReceived");
        public static readonly MachineEvent openPortErrorEvent = new MachineEvent("openPortError");
        public static readonly MachineEvent stackerFullReceivedEvent = new MachineEvent("stackerFullReceived");

        public InitialState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        {
        }

        public override void PowerUpReceived()
        {
            // Power-up statuses only cast their event here; no command is sent to the device.
            eventSink.CastEvent(powerUpReceivedEvent);
        }

        public override void PowerUpWithBillInAcceptorReceived()
        {
            eventSink.CastEvent(powerUpWithBillInAcceptorReceivedEvent);
        }

        public override void PowerUpWithBillInStackerReceived()
        {
            eventSink.CastEvent(powerUpWithBillInStackerReceivedEvent);
        }

        public override void DisabledReceived()
        {
            eventSink.CastEvent(disabledReceivedEvent);
            data.Caster.OnDisabled();
        }

        public override void OpenPort (int port)
        {
            // The connector machine opens the port. It reports back through PortOpened or
            // OpenPortError.
            data.ConnectorStateMachine.OpenPort(port);
        }

        public override void OpenPortError(string description)
        {
            eventSink.CastEvent(openPortErrorEvent);
            data.Caster.OnDeviceUnavailableError("Ошибка открытия порта.\nСообщение от драйвера: " + description);
        }

        /// <summary>
        /// Polling starts with the host's first Reset, which it sends once it has subscribed to the
        /// events, so no status reaches the host before it listens. The device is reset as from the
        /// power-up states.
        /// </summary>
        public override void Reset()
        {
            data.PollingAdapter.StartPolling();
            if (!Driver.Instance.Reset())
            {
                eventSink.CastEvent(transportCommandErrorEvent);
                data.Caster.OnDeviceUnavailableError("Ошибка передачи команды купюроприемнику.\nСообщение от драйвера: " + Driver.Instance.ResultDescription);
            }
        }

        public override void StackerFullReceived()
        {
            // The event is cast before the host is notified, here and in the other handlers.
            eventSink.CastEvent(stackerFullReceivedEvent);
            data.Caster.OnStackerFullError("Stacker full.");
        }
    }
}
