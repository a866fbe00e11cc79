/*
 * Parser state active inside an interface element. Attribute callbacks write the first screen,
 * width and height into the shared interface data. Sizes are converted to integers, and a
 * conversion failure becomes a parsing exception. Each child-element callback casts an event
 * through the sink so the machine can move to the matching child state. The resources and screen
 * callbacks first clear what was collected earlier. Ending the element applies the interface
 * parameters before casting its end event.
 */
using System;
using Pinicola.Parsing.DataModel;
using log4net;

namespace Pinicola.Parsing.States {
	using EventSink = IEventSink;
	
	internal class InterfaceState : State, IStateMachine {
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		public static readonly MachineEvent endTagInterfaceEvent = new MachineEvent("endTagInterface");
		public static readonly MachineEvent tagScriptsEvent = new MachineEvent("tagScripts");
		public static readonly MachineEvent tagResourcesEvent = new MachineEvent("tagResources");
		public static readonly MachineEvent tagVariableEvent = new MachineEvent("tagVariable");
		public static readonly MachineEvent tagScreenEvent = new MachineEvent("tagScreen");
		public static readonly MachineEvent tagEventHandlersEvent = new MachineEvent("tagEventHandlers");
		
		public InterfaceState(EventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public override void EndInterface() {
			// Runs before the end event is cast, so the parameters are applied before any
			// transition that event triggers.
			SetInterfaceParameters();
			eventSink.CastEvent(endTagInterfaceEvent);
		}

		public override void BeginScripts() {
			eventSink.CastEvent(tagScriptsEvent);
		}

		public override void BeginResources() {
			ClearResources();
			eventSink.CastEvent(tagResourcesEvent);
		}

		public override void BeginVariable() {
			eventSink.CastEvent(tagVariableEvent);
		}

		public override void BeginScreen() {
			ClearControls();
			eventSink.CastEvent(tagScreenEvent);
		}

		public override void BeginEventHandlers() {
			eventSink.CastEvent(tagEventHandlersEvent);
		}

		public override void AttributeFirstScreen(String val) {
			log.Debug("Присвоение параметра Interface.FirstScreen");
			data.Interface.FirstScreen = val;
		}
		
		public override void AttributeWidth(String val) {
			if ( log.IsDebugEnabled ) 
				log.Debug("Присвоение параметра Interface.Width.");
			try {
				// For example, "800" gives 800, "8x0" throws FormatException and "99999999999"
				// throws OverflowException. Both failures are rewrapped below with the same
				// message and keep the original as the inner exception.
				data.Interface.Width = Convert.ToInt32(val);
			}
			catch(FormatException e) {
				throw new ParsingException("Ширина экрана должна быть положительным целочисленным числом.", e);
			}
			catch(OverflowException e) {
				throw new ParsingException("Ширина экрана должна быть положительным целочисленным числом.", e);
			}
		}
		
		public override void AttributeHeight(String val) {
			if ( log.IsDebugEnabled ) 
				log.Debug("Присвоение параметра Interface.Height.");
			try {
				data.Interface.Height = Convert.ToInt32(val);
			}
			catch(FormatException e) {
				throw new ParsingException("Высота экрана должна быть положительным целочисленным числом.", e);
			}
			catch(OverflowException e) {
				throw new ParsingException("Высота экрана должна быть положительным целочисленным числом.", e);
			}
		}
	}
}
