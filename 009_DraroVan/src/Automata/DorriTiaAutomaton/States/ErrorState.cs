/*
 * Error state of the DorriTia machine. Reset and the three power-up inputs send the driver a
 * reset; if that command fails, the driver's description goes to the caster as a
 * device-unavailable error. A disabled status moves the machine on through disabledReceivedEvent
 * and tells the caster.
 */
using DraroVan.Automata.AcceptorAutomaton;
using DraroVan.Automata.DorriTiaAutomaton.DataModel;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
    /// <summary>
    /// Error state of the DorriTia machine. It answers power-up statuses by resetting the device.
    /// </summary>
    class ErrorState : State
    {
        public ErrorState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        {
        }

        public override void Reset() {
            if (!Driver.Instance.Reset()) {
                eventSink.CastEvent(transportCommandErrorEvent);
                data.Caster.OnDeviceUnavailableError("Ошибка передачи команды купюроприемнику.\nСообщение от драйвера: " + Driver.Instance.ResultDescription);
            }
        }

        /// <summary>
        /// disabledReceivedEvent and transportCommandErrorEvent come from the base State; the
        /// DorriTia machine's edges decide where they lead.
        /// </summary>
        public override void DisabledReceived() {
            eventSink.CastEvent(disabledReceivedEvent);
            data.Caster.OnDisabled();
        }

        /// <summary>
        /// Unlike Reset, the power-up handlers cast no event when the command fails; they only
        /// notify the caster.
        /// </summary>
        public override void PowerUpReceived() {
            if (!Driver.Instance.Reset()) {
                data.Caster.OnDeviceUnavailableError("Ошибка передачи команды купюроприемнику.\nСообщение от драйвера: " + Driver.Instance.ResultDescription);
            }
        }

        public override void PowerUpWithBillInAcceptorReceived() {
            if (!Driver.Instance.Reset()) {
                data.Caster.OnDeviceUnavailableError("Ошибка передачи команды купюроприемнику.\nСообщение от драйвера: " + Driver.Instance.ResultDescription);
            }
        }

        public override void PowerUpWithBillInStackerReceived() {
            if (!Driver.Instance.Reset()) {
                data.Caster.OnDeviceUnavailableError("Ошибка передачи команды купюроприемнику.\nСообщение от драйвера: " + Driver.Instance.ResultDescription);
            }
        }
    }
 }
