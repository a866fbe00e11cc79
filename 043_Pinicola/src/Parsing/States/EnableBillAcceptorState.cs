/*
 * Parser state for an enable-bill-acceptor element. Its forbidden-nominals attribute is stored as
 * raw text in data.EnableBillAcceptor. When the tag closes, the action is built from that data and
 * then endTagEnableBillAcceptor is cast to the event sink.
 */
using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Summary description for EnableBillAcceptorState.
    /// </summary>
    class EnableBillAcceptorState : State
    {
        #region Fields

        public static readonly MachineEvent endTagEnableBillAcceptorEvent = 
				new MachineEvent("endTagEnableBillAcceptor");

        #endregion

        #region Constructor

        public EnableBillAcceptorState(IEventSink eventSink, StateMachineData data) : 
            base(eventSink, data)
        {
        }

        #endregion

        #region State Callbacks

        public override void EndEnableBillAcceptor()
        {
			// The action is built first, before the end event is cast, so it uses the attribute
			// values collected for this element.
			CreateEnableBillAcceptor();
			eventSink.CastEvent(endTagEnableBillAcceptorEvent);
        }

		public override void AttributeForbiddenNominals(string val)
		{
			data.EnableBillAcceptor.ForbiddenNominals = val;
		}

        #endregion
    }
}
