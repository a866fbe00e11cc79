/*
 * Parser state for a screen node: its attributes fill the shared screen data, and each child tag
 * it recognises is turned into a machine event for the event sink. For some children it first
 * resets the matching part of the shared data. At the screen's closing tag it builds the screen
 * from the gathered data and only then casts the end event. All states write into the one data
 * object passed to their constructors.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла interface.screen.
	/// </summary>
	internal class ScreenState : State, IStateMachine
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public ScreenState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagScreenEvent = new MachineEvent("endTagScreen");
		public static readonly MachineEvent tagButtonEvent = new MachineEvent("tagButton");
		public static readonly MachineEvent tagNumboxEvent = new MachineEvent("tagNumbox");
		public static readonly MachineEvent tagNumpadEvent = new MachineEvent("tagNumpad");
		public static readonly MachineEvent tagKeypadListenerEvent = new MachineEvent("tagKeypadListener");
		public static readonly MachineEvent tagActivateEventEvent = new MachineEvent("tagActivateEvent");
		public static readonly MachineEvent tagDeactivateEventEvent = new MachineEvent("tagDeactivateEvent");
		public static readonly MachineEvent tagBannerEvent = new MachineEvent("tagBanner");
		public static readonly MachineEvent tagTextBoxEvent = new MachineEvent("tagTextBox");
		public static readonly MachineEvent tagTimerEvent = new MachineEvent("tagTimer");

		#region Overriding parent members
		public override void EndScreen()
		{
			log.Debug("Создание экрана");
			// The screen is created from the Name and BackgroundImage gathered by the attribute
			// handlers, so this must run before the end event is cast.
			CreateScreen();

			eventSink.CastEvent(endTagScreenEvent);
		}

		public override void BeginTimer()
		{
			eventSink.CastEvent(tagTimerEvent);
		}

		public override void BeginActivateEvent()
		{
			eventSink.CastEvent(tagActivateEventEvent);
		}

		public override void BeginDeactivateEvent()
		{
			eventSink.CastEvent(tagDeactivateEventEvent);
		}

		public override void BeginButton()
		{
			// Button, numbox, banner and text box data are reset before their child event is cast,
			// so values from an earlier sibling element do not carry into the next one.
			data.Button.Clear();
			eventSink.CastEvent(tagButtonEvent);
		}

		public override void BeginNumbox()
		{
			ClearNumbox();
			eventSink.CastEvent(tagNumboxEvent);
		}

		public override void BeginNumpad()
		{
			// Numpad, keypad listener, timer and activate or deactivate children are passed on
			// without any reset here.
			eventSink.CastEvent(tagNumpadEvent);
		}

		public override void BeginKeypadListener()
		{
			eventSink.CastEvent(tagKeypadListenerEvent);
		}

		public override void BeginBanner()
		{
			data.Banner.Clear();
			eventSink.CastEvent(tagBannerEvent);
		}

		public override void BeginTextBox()
		{
			data.TextBox.Clear();
			eventSink.CastEvent(tagTextBoxEvent);
		}

		/// <summary>
		/// The same name attribute goes to a different target in each state; here it names the
		/// screen.
		/// </summary>
		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра Screen.Name");
			data.Screen.Name = val;
		}

		public override void AttributeBackgroundImage(string val)
		{
			log.Debug("Присвоение параметра Screen.BackgroundImage");
			data.Screen.BackgroundImage = val;
		}
		#endregion
	}
}
