/*
 * Parser state for the empty DisableBillAcceptor tag, which takes no attributes. On the end tag it
 * builds the disable action through the inherited CreateDisableBillAcceptor and then raises its
 * own end-tag event on the event sink.
 */
using Pinicola.Parsing.DataModel;
using System.Windows.Forms;

namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Определяет состояние автомата, при котором производится разбор
    /// и выполняется блокировка приема купюр.
    /// IMPORT
    /// <DisableBillAcceptor />
    /// </summary>
    class DisableBillAcceptorState : State
    {
        #region Constructor
        public DisableBillAcceptorState(IEventSink eventSink,
           Pinicola.Parsing.DataModel.StateMachineData data)
            : base(eventSink, data)
        {
        }
        #endregion

        #region Override

        public static readonly MachineEvent endTagDisableBillAcceptorEvent =
            new MachineEvent("endTagDisableBillAcceptor");

        public override void EndDisableBillAcceptor()
        {
            // The action is created before the event is cast, the same order the FormatString
            // end-tag handler uses.
            CreateDisableBillAcceptor();
            eventSink.CastEvent(endTagDisableBillAcceptorEvent);
        }        
      
        #endregion
    }
}
