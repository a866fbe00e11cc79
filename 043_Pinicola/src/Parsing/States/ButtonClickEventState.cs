/*
 * Parser state used inside a button click event element. Its name attribute is stored on the
 * shared data's ClickEvent, and the closing tag casts endTagClick through the event sink. No
 * action object is created when the element closes.
 */
using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Represents a state of state machine.
    /// </summary>
    class ButtonClickEventState : State
    {
        #region Fields

        public static readonly MachineEvent endTagClickEventEvent = new MachineEvent("endTagClick");

        #endregion

        #region Constructor

        public ButtonClickEventState(IEventSink eventSink, StateMachineData data) : 
            base(eventSink, data)
        {
        }

        #endregion
        
        #region States

        public override void EndClickEvent()
        {
            eventSink.CastEvent(endTagClickEventEvent);
        }

        public override void AttributeName(string val)
        {
            data.ClickEvent.Name = val;
        }
        #endregion
    }
}
