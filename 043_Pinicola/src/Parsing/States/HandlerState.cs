/*
 * Parser state used inside a handler element. Each Begin callback for a nested action tag casts
 * the matching tag event through the event sink so the machine can move on to that action's state.
 * For PlaySound, Call, If and GenKey only, it first clears the shared parameter object so values
 * from an earlier element are not carried into the new one. The name and event attributes go to
 * data.Handler, and the closing tag builds the handler before casting endTagHandler.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;


namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Represents a state of state machine.
    /// </summary>
    class HandlerState : State
    {
        #region Fields

        /// <summary>
        /// A single logger for this type, shared by all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each event is a static instance shared by all HandlerState objects, so one object stands
        /// for each tag kind.
        /// </summary>
        public static readonly MachineEvent endTagHandlerEvent = new MachineEvent("endTagHandler");
        /// <summary>
        /// BeginSet casts this event, whose text is tagSend.
        /// </summary>
        public static readonly MachineEvent tagSetEvent = new MachineEvent("tagSend");
        public static readonly MachineEvent tagAddEvent = new MachineEvent("tagAdd");
        public static readonly MachineEvent tagMultiplyEvent = new MachineEvent("tagMultiply");
        public static readonly MachineEvent tagActivateScreenEvent = new MachineEvent("tagActivateScreen");
        public static readonly MachineEvent tagPlaySoundEvent = new MachineEvent("tagPlaySound");
        public static readonly MachineEvent tagCallEvent = new MachineEvent("tagCall");
        public static readonly MachineEvent tagSetButtonStateEvent = new MachineEvent("tagSetButtonState");
        public static readonly MachineEvent tagSetTimerStateEvent = new MachineEvent("tagSetTimerState");
        public static readonly MachineEvent tagPrintCheckEvent = new MachineEvent("tagPrintCheck");
		public static readonly MachineEvent tagEnableBillAcceptorEvent = new MachineEvent("tagEnableBillAcceptor");
		public static readonly MachineEvent tagDisableBillAcceptorEvent = new MachineEvent("tagDisableBillAcceptor");
		public static readonly MachineEvent tagRedrawEvent = new MachineEvent("tagRedraw");
		public static readonly MachineEvent tagRequestEvent = new MachineEvent("tagRequest");
		public static readonly MachineEvent tagBeginSessionEvent = new MachineEvent("tagBeginSession");
		public static readonly MachineEvent tagEndSessionEvent = new MachineEvent("tagEndSession");
		public static readonly MachineEvent tagIfEvent = new MachineEvent("tagIf");
		public static readonly MachineEvent tagGenKeyEvent = new MachineEvent("tagGenKey");
		public static readonly MachineEvent tagPercentEvent = new MachineEvent("tagPercent");
		public static readonly MachineEvent tagCompareEvent = new MachineEvent("tagCompare");
    	public static readonly MachineEvent tagParseEvent = new MachineEvent("tagParse");
		public static readonly MachineEvent tagAcceptCardEvent = new MachineEvent("tagAcceptCard");
    	public static readonly MachineEvent tagCallSimpleDeviceEvent = new MachineEvent("tagCallSimpleDevice");
    	public static readonly MachineEvent tagChargeCardEvent = new MachineEvent("tagChargeCard");
    	public static readonly MachineEvent tagLoadPropertiesEvent = new MachineEvent("tagLoadProperties");
    	public static readonly MachineEvent tagFormatStringEvent = new MachineEvent("tagFormatString");

        #endregion

        #region Constructor

        public HandlerState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
        {
        }

        #endregion
        
        #region States

        /// <summary>
        /// CreateHandler reads the name, event name and actions collected in data.Handler. It runs
        /// before the end event is cast.
        /// </summary>
        public override void EndHandler()
        {
            CreateHandler();
            eventSink.CastEvent(endTagHandlerEvent);
        }

        /// <summary>
        /// No shared parameter object is reset here, unlike BeginPlaySound, BeginCall, BeginIf and
        /// BeginGenKey.
        /// </summary>
        public override void BeginSet()
        {
            eventSink.CastEvent(tagSetEvent);
        }

        public override void BeginAdd()
        {
            eventSink.CastEvent(tagAddEvent);
        }

		public override void BeginMultiply()
		{
			eventSink.CastEvent(tagMultiplyEvent);
		}

		public override void BeginPercent()
		{
			eventSink.CastEvent(tagPercentEvent);
		}

        public override void BeginActivateScreen()
        {
            eventSink.CastEvent(tagActivateScreenEvent);
        }

        public override void BeginPlaySound()
        {
            // Clearing before casting the event means a sound element without some attributes does
            // not keep the values of the previous sound.
            data.PlaySound.Clear();
            eventSink.CastEvent(tagPlaySoundEvent);
        }

        public override void BeginCall()
        {
            // Clearing resets the shared call parameters before the call state begins collecting
            // them.
            data.Call.Clear();
            eventSink.CastEvent(tagCallEvent);
        }

        public override void BeginSetButtonState()
        {
            eventSink.CastEvent(tagSetButtonStateEvent);
        }

        public override void BeginSetTimerState()
        {
            eventSink.CastEvent(tagSetTimerStateEvent);
        }

        public override void BeginPrintCheck()
        {
            eventSink.CastEvent(tagPrintCheckEvent);
        }

		public override void BeginEnableBillAcceptor()
		{
			eventSink.CastEvent(tagEnableBillAcceptorEvent);
		}

		public override void BeginDisableBillAcceptor()
		{
			eventSink.CastEvent(tagDisableBillAcceptorEvent);
		}

		public override void BeginRedraw()
		{
			eventSink.CastEvent(tagRedrawEvent);
		}

		public override void BeginRequest()
		{
			eventSink.CastEvent(tagRequestEvent);
		}

		public override void BeginBeginSession()
		{
			eventSink.CastEvent(tagBeginSessionEvent);
		}

		public override void BeginEndSession()
		{
			eventSink.CastEvent(tagEndSessionEvent);
		}

		public override void BeginCompare()
		{
			eventSink.CastEvent(tagCompareEvent);
		}
    	
    	public override void BeginParse()
    	{
			eventSink.CastEvent(tagParseEvent);
    	}

    	public override void BeginIf()
    	{
    		// If.Clear empties the condition and both branch arrays, so every if element starts
    		// with no actions in either branch.
    		data.If.Clear();
			eventSink.CastEvent(tagIfEvent);
    	}

		public override void BeginGenKey()
		{
			// Cleared for the same reason as PlaySound and Call: the new element starts without
			// leftover values.
			data.GenKey.Clear();
			eventSink.CastEvent(tagGenKeyEvent);
		}

		public override void BeginAcceptCard()
		{
			eventSink.CastEvent(tagAcceptCardEvent);
		}

		public override void BeginCallSimpleDevice()
		{
			eventSink.CastEvent(tagCallSimpleDeviceEvent);
		}

		public override void BeginChargeCard()
		{
			eventSink.CastEvent(tagChargeCardEvent);
		}

		public override void BeginLoadProperties()
		{
			eventSink.CastEvent(tagLoadPropertiesEvent);
		}

		public override void BeginFormatString()
		{
			eventSink.CastEvent(tagFormatStringEvent);
		}

        /// <summary>
        /// The message is logged without an IsDebugEnabled check, so log4net drops it when debug
        /// output is off.
        /// </summary>
        public override void AttributeName(string val)
        {
            log.Debug("Присвоение параметра Handler.Name");
            data.Handler.Name = val;
        }

        /// <summary>
        /// Stores the name of the event that triggers this handler.
        /// </summary>
        public override void AttributeEvent(string val)
        {
            log.Debug("Присвоение параметра Handler.EventName");
            data.Handler.EventName = val;
        }

        #endregion
    }
}
