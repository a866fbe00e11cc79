/*
 * Handles the connector's OpenPort input. It asks the driver singleton to open its port, then
 * casts the matching connector event and reports the result to the DorriTia machine.
 */
using System.Reflection;
using DraroVan.Automata.ConnectorAutomaton.DataModel;

using log4net;
using DraroVan.Automata.DorriTiaAutomaton;

namespace DraroVan.Automata.ConnectorAutomaton.States
{
    class DisconnectedState : State
    {
        readonly static new ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Both events are keyed in the connector's AddEdges: portOpened leads to connected,
        /// openPortError to error.
        /// </summary>
        public static readonly MachineEvent portOpenedEvent = new MachineEvent("portOpened");
        public static readonly MachineEvent openPortErrorEvent = new MachineEvent("openPortError");

        public DisconnectedState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        {
        }

        public override void OpenPort(int port)
        {
            // A false return reports TransportError but does not return early; the ResultCode
            // check below still runs, so one failure can also cast openPortError and call
            // OpenPortError.
            if (!Driver.Instance.OpenPort())
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(Driver.Instance.ResultDescription);
                }
                data.DorriTiaStateMachine.TransportError(Driver.Instance.ResultDescription);
            }
            // Success is judged by ResultCode being 0, not by the return value above.
            if (Driver.Instance.ResultCode != 0)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Ошибка открытия порта.");
                }
                // The event is cast before the DorriTia machine is told, so the connector has
                // already moved when that call runs.
                eventSink.CastEvent(openPortErrorEvent);
                data.DorriTiaStateMachine.OpenPortError(Driver.Instance.ResultDescription);
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Порт открыт.");
                }
                eventSink.CastEvent(portOpenedEvent);
                data.DorriTiaStateMachine.PortOpened();
            }
        }
    }
}
