/*
 * Base class for the parser's states. Every IStateMachine callback is an empty virtual method, so
 * a derived state overrides only the elements and attributes it accepts. The shared
 * StateMachineData collects the attribute values, and the protected Create helpers turn them into
 * runtime objects. Resources, scripts, variables, screens and handlers go into the
 * Manager.Instance managers. Controls and chronometers go into data.Screen, actions into
 * data.Handler or data.If, and fonts, scan codes and banner images into the parameter objects that
 * later helpers read. The order of calls therefore matters.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Summary description for State.
	/// </summary>
	internal abstract class State : IStateMachine
	{
		private static readonly ILog log = 
			LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		protected IEventSink	eventSink	= null;

		/// <summary>
		/// Shared parse buffer. The helpers read their parameters from it and write intermediate
		/// results back into it: screen controls, handler actions, branch actions, fonts, scan
		/// codes and banner image names.
		/// </summary>
		protected StateMachineData	data	= null;


		/// <summary>
		/// Both arguments are required. If either is null, an ArgumentNullException with no
		/// parameter name is thrown.
		/// </summary>
		protected State( IEventSink eventSink, StateMachineData data )
		{
			if ( eventSink == null || data == null )
				throw new ArgumentNullException();

			this.eventSink	= eventSink;
			this.data		= data;
		}

		/// <summary>
		/// Builds a NativeHandler from the handler name and event name and copies the actions in
		/// data.Handler.Actions in the order they were added. It then registers the handler with
		/// the pool, so every action for this handler must be appended before this runs.
		/// </summary>
		protected void CreateHandler()
		{
			log.Debug( "Создание обработчика name = " + data.Handler.Name + "." );

			Pinicola.Activity.NativeHandler handler = new Pinicola.Activity.NativeHandler( data.Handler.Name, data.Handler.EventName );

			foreach ( Pinicola.Activity.Actions.Action action in data.Handler.Actions )
			{
				handler.AddAction( action );
			}

			Manager.Instance.HandlersPool.AddHandler( handler );
		}

		/// <summary>
		/// Empties only the image manager. Sounds, variables, scripts and handlers are left as they
		/// are.
		/// </summary>
		protected void ClearResources()
		{
			log.Debug( "Очистка ресурсов." );

			Manager.Instance.ImageManager.Clear();
		}

		/// <summary>
		/// A relative file name is resolved against Manager.Instance.BasePath. For example, base
		/// "D:\app" and "a.cs" give "D:\app\a.cs". The source is still registered under the
		/// unresolved name from data.Script.File.
		/// </summary>
		protected void CreateScript()
		{
			string filename = data.Script.File;
			
			if ( System.IO.Path.IsPathRooted( filename ) == false )
				filename = System.IO.Path.Combine( Manager.Instance.BasePath, filename );
			
			try
			{
				System.IO.StreamReader sr = new System.IO.StreamReader( filename );
				string sourceCode = sr.ReadToEnd();
				sr.Close();

				Manager.Instance.ScriptAdapter.AddSourceCode( data.Script.File, sourceCode );
			}
			catch ( System.IO.IOException ioe )
			{
				log.Error( "Ошибка чтения файла скрипта", ioe );
				throw new ParsingException( "Ошибка чтения файла скрипта '" + data.Script.File + "'", ioe );
			}
		}

		/// <summary>
		/// Loads a bitmap and registers it under data.Image.Name. Paths are resolved the same way
		/// as in CreateScript.
		/// </summary>
		protected void CreateImageResource()
		{
			System.Drawing.Bitmap image = null;

			string filename = data.Image.File;
			
			if ( System.IO.Path.IsPathRooted( filename ) == false )
				filename = System.IO.Path.Combine( Manager.Instance.BasePath, filename );
			
			try
			{
				image = new System.Drawing.Bitmap( filename );
			}
			catch( ArgumentException )
			{
				if ( log.IsDebugEnabled )
					log.Debug( "Файл с именем '" + filename + "' не найден." );
			}

			if ( image != null )
				Manager.Instance.ImageManager.AddImage( data.Image.Name, image );
		}

		/// <summary>
		/// Same pattern as CreateImageResource. An ArgumentException from the Sound constructor is
		/// logged, and the sound is simply not registered.
		/// </summary>
		protected void CreateSoundResource()
		{
			Visualization.Sound sound = null;

			string filename = data.Sound.File;
			
			if ( System.IO.Path.IsPathRooted( filename ) == false )
				filename = System.IO.Path.Combine( Manager.Instance.BasePath, filename );
			
			try
			{
				sound = new Visualization.Sound( filename );
			}
			catch( ArgumentException )
			{
				if ( log.IsDebugEnabled )
					log.Debug( "Файл с именем '" + filename + "' не найден." );
			}

			if ( sound != null )
				Manager.Instance.SoundManager.AddSound( data.Sound.Name, sound );
		}

		protected void CreateVariable()
		{
			// The match is exact and case-sensitive. Only "int", "string" and "decimal" are
			// accepted, so "Int" or "" reaches the default branch. The initial value is passed on
			// as raw text to the variable's constructor.
			switch ( data.Variable.Type.ToString() )
			{
				case "int":
					Manager.Instance.VariableManager.Add
						(   new Pinicola.Activity.Variables.IntegerVariable
						        (   data.Variable.Name,
								    data.Variable.InitialValue
						        )
						);
					break;

				case "string":
					Manager.Instance.VariableManager.Add
						(   new Pinicola.Activity.Variables.StringVariable
						        (   data.Variable.Name,
								    data.Variable.InitialValue
						        )
						);
					break;

				case "decimal":
					Manager.Instance.VariableManager.Add
						(   new Pinicola.Activity.Variables.DecimalVariable
						        (   data.Variable.Name,
								    data.Variable.InitialValue
						        )
						);
					break;

				default:
					throw new ParsingException( "Неизвестный тип переменной." );
			}
		}

		/// <summary>
		/// Resets the screen buffer so that controls, chronometers and names from the previous
		/// screen do not carry over into the next one.
		/// </summary>
		protected void ClearControls()
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Очистка списка элементов управления экрана." );

			data.Screen.Clear();
		}

		/// <summary>
		/// Resets the Numbox parameters so that values, including the font, do not leak into the
		/// next Numbox.
		/// </summary>
		protected void ClearNumbox()
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Очистка параметров Numbox." );

			data.Numbox.Clear();
		}

		/// <summary>
		/// Takes the controls and chronometers collected in data.Screen and the sizes from
		/// data.Interface, so those must be filled before this runs. The finished screen is
		/// registered with InterfaceManager.
		/// </summary>
		protected void CreateScreen()
		{
			log.Debug( "Создание экрана name = " + data.Screen.Name + "." );

			Pinicola.Activity.Event activateEvent	= null;
			Pinicola.Activity.Event deactivateEvent	= null;
			
			// An empty event name means the screen has no such event, and null is passed to the
			// screen.
			if ( data.Screen.ActivateEventName != String.Empty )
			{
				log.Debug( "Создание активационного события '" + data.Screen.ActivateEventName + "' экрана '" + data.Screen.Name + "'. " );
				activateEvent = new Pinicola.Activity.Event( data.Screen.ActivateEventName );
			}

			if ( data.Screen.DeactivateEventName != String.Empty )
			{
				log.Debug( "Создание деактивационного события '" + data.Screen.DeactivateEventName + "' экрана '" + data.Screen.Name + "'. " );
				deactivateEvent	= new Pinicola.Activity.Event( data.Screen.DeactivateEventName );
			}

			Visualization.Controls.Screen screen =
				new Visualization.Controls.Screen
					(   Manager.Instance.InterfaceManager.Form,
						data.Screen.Name,
						data.Screen.BackgroundImage,
						data.Screen.Controls,
						data.Interface.Width,
						data.Interface.Height,
						activateEvent,
						deactivateEvent,
						Manager.Instance.InterfaceManager.Syncronizer,
						data.Screen.Chronometers
					);

			Manager.Instance.InterfaceManager.Add( screen );
		}

		/// <summary>
		/// Images are passed by name, and the click event comes from the shared data.ClickEvent
		/// slot. Scan codes come from data.Button, which CreateScanCode fills.
		/// </summary>
		protected void CreateButton()
		{
			log.Debug( "Создание кнопки '" + data.Button.Name + "'." );


			Pinicola.Activity.Event e = new Pinicola.Activity.Event( data.ClickEvent.Name );

			Visualization.Controls.Button btn = 
				new Visualization.Controls.Button
						(   data.Button.Name,
							data.Button.X,
							data.Button.Y,
							data.Button.Widht,
							data.Button.Height,
							data.NormalImage.Name,
							data.PressedImage.Name,
							data.DisabledImage.Name,
							e,
							data.Button.Enabled,
							data.Button.ScanCodes
						);

			// The button becomes a control of the screen currently being built.
			data.Screen.AddControl( btn );
		}

		/// <summary>
		/// The font is read from data.Numbox.Font, so CreateNumboxFont has to run first for the
		/// font to reach this control.
		/// </summary>
		protected void CreateNumbox()
		{
			log.Debug( "Создание Numbox '" + data.Numbox.Name + "'." );

			Visualization.Controls.Numbox numbox = 
				new Visualization.Controls.Numbox
						(   data.Numbox.Name,
							data.Numbox.X,
							data.Numbox.Y,
							data.Numbox.CellWidth,
							data.Numbox.CellHeight,
							data.Numbox.Alignment,
							data.Numbox.IntervalPattern,
							data.CellImage.Name,
							data.Numbox.Variable,
							data.Numbox.Font
						);

			data.Screen.AddControl( numbox );
		}

		/// <summary>
		/// Each of the three events is a new Event built from the shared click, incomplete and
		/// complete slots. Whatever names were last stored there are used.
		/// </summary>
		protected void CreateNumpad()
		{
			log.Debug( "Создание numpad name = " + data.Numpad.Name + "." );

			Pinicola.Activity.Event buttonPressEvent = new Pinicola.Activity.Event ( data.ClickEvent.Name );

			Pinicola.Activity.Event incompleteEvent = new Pinicola.Activity.Event( data.IncompleteEvent.Name );

			Pinicola.Activity.Event completeEvent = new Pinicola.Activity.Event( data.CompleteEvent.Name );

			Visualization.Controls.Numpad numpad =
					new Visualization.Controls.Numpad
					(   data.Numpad.Name,
						data.Numpad.X,
						data.Numpad.Y,
						data.Numpad.Width,
						data.Numpad.Height,
						data.Numpad.InputLength,
						data.Numpad.ButtonWidth,
						data.Numpad.ButtonHeight,
						data.Numpad.Variable,
						data.BackgroundImage.Name,
						data.NormalImage.Name,
						data.PressedImage.Name,
						data.DisabledImage.Name,
						buttonPressEvent,
						incompleteEvent,
						completeEvent
					);
			           
			data.Screen.AddControl( numpad );
		}

		/// <summary>
		/// Works like CreateNumpad, but without button sizes or image names. It uses the same three
		/// event slots and is added to the current screen.
		/// </summary>
		protected void CreateKeypadListener()
		{
			log.Debug( "Создание numpad name = " + data.KeypadListener.Name + "." );

			Pinicola.Activity.Event buttonPressEvent = new Pinicola.Activity.Event ( data.ClickEvent.Name );

			Pinicola.Activity.Event incompleteEvent = new Pinicola.Activity.Event( data.IncompleteEvent.Name );

			Pinicola.Activity.Event completeEvent = new Pinicola.Activity.Event( data.CompleteEvent.Name );

			Visualization.Controls.KeypadListener keypadListener =
					new Visualization.Controls.KeypadListener
					(   data.KeypadListener.Name,
						data.KeypadListener.X,
						data.KeypadListener.Y,
						data.KeypadListener.Width,
						data.KeypadListener.Height,
						data.KeypadListener.InputLength,
						data.KeypadListener.Variable,
						buttonPressEvent,
						incompleteEvent,
						completeEvent
					);
			           
			data.Screen.AddControl( keypadListener );
		}

		/// <summary>
		/// Copies the interface size and first-screen name to InterfaceManager. CreateScreen reads
		/// the same width and height from data.Interface.
		/// </summary>
		protected void SetInterfaceParameters()
		{
			Manager.Instance.InterfaceManager.ScreenWidth	= data.Interface.Width;
			Manager.Instance.InterfaceManager.ScreenHeight	= data.Interface.Height;
			Manager.Instance.InterfaceManager.FirstScreen	= data.Interface.FirstScreen;
		}

		/// <summary>
		/// Every action helper below appends to data.Handler in call order. CreateHandler later
		/// copies that order into the runtime handler.
		/// </summary>
		protected void CreateSetAction()
		{
			data.Handler.AddAction
					(   new Pinicola.Activity.Actions.SetAction
							(   data.Set.VariableName,
								data.Set.Value
							)
					);
		}

		protected void CreatePlaySoundAction()
		{
			Activity.Actions.PlaySoundAction	action	=
				new Pinicola.Activity.Actions.PlaySoundAction( data.PlaySound.SoundName );

			data.Handler.AddAction( action );
		}

		/// <summary>
		/// Uses data.Call.HandlerName, the same slot read by CreateTrueCallAction and
		/// CreateFalseCallAction. Which helper runs decides where the call action goes.
		/// </summary>
		protected void CreateCallAction()
		{
			Activity.Actions.CallAction	action =
				new Pinicola.Activity.Actions.CallAction( data.Call.HandlerName );

			data.Handler.AddAction( action );
		}

		protected void CreateActivateScreenAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.ActivateScreenAction(
						data.ActivateScreen.ScreenName
					)
				);
		}

		protected void CreateEnableBillAcceptor()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.EnableBillAcceptorAction(
						data.EnableBillAcceptor.ForbiddenNominals
					)
				);
		}

		protected void CreateDisableBillAcceptor()
		{
			data.Handler.AddAction(
				new Pinicola.Activity.Actions.DisableBillAcceptorAction()
				);
		}

		protected void CreateRedrawAction()
		{
			data.Handler.AddAction(
				new Pinicola.Activity.Actions.RedrawAction( data.Redraw.Name )
				);
		}

		protected void CreateRequestAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.RequestAction
							(   data.Request.Type,
								data.Request.Parameters,
								data.Request.SuccessEvent,
								data.Request.FailureEvent
							)
				);
		}

		protected void CreatePrintCheckAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.PrintCheckAction
							(   data.PrintCheck.Type,
								data.PrintCheck.Parameters
							)
				);
		}

		protected void CreateSetButtonStateAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.SetButtonStateAction
							(   data.SetButtonState.Name,
								data.SetButtonState.Enabled
							)
				);
		}

		protected void CreateAddAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.AddAction
							(   data.Add.Variable,
								data.Add.Value
							)
				);
		}

		protected void CreateMultiplyAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.MultiplyAction
							(   data.Multiply.Variable,
								data.Multiply.Value
							)
				);
		}

		protected void CreateBeginSessionAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.BeginSessionAction()
				);
		}

		protected void CreateEndSessionAction()
		{
			data.Handler.AddAction
				(   new Pinicola.Activity.Actions.EndSessionAction()
				);
		}

		/// <summary>
		/// Goes into the If's true list rather than the handler. It takes effect only if this runs
		/// before CreateIfAction reads data.If.TrueActions.
		/// </summary>
		protected void CreateTrueCallAction()
		{
			Activity.Actions.CallAction trueAction =
				new Activity.Actions.CallAction( data.Call.HandlerName );
				
			data.If.AddTrueAction( trueAction );
		}


		/// <summary>
		/// The counterpart of CreateTrueCallAction, feeding data.If.FalseActions.
		/// </summary>
		protected void CreateFalseCallAction()
		{
			Activity.Actions.CallAction falseAction =
				new Activity.Actions.CallAction( data.Call.HandlerName );

			data.If.AddFalseAction( falseAction );
		}

		/// <summary>
		/// Replaces the Numbox font with one built from the current data.Font values.
		/// </summary>
		protected void CreateNumboxFont()
		{
			data.Numbox.Font	= new Pinicola.Visualization.Controls.FontDescription
				( data.Font.Name,
				  data.Font.Size,
				  data.Font.Color,
				  data.Font.IsBold,
				  data.Font.IsItalic
				);
		}

		/// <summary>
		/// The timer is added to the current screen's chronometers, which CreateScreen hands to the
		/// screen.
		/// </summary>
		protected void CreateChronometer()
		{
			Pinicola.Activity.Event chronometerEvent = new Activity.Event( data.Timer.EventName );

			Pinicola.Visualization.Chronometer chronometer =
				new Pinicola.Visualization.Chronometer
						(   data.Timer.Name,
							data.Timer.IsEnabled,
							data.Timer.Timeout,
							chronometerEvent
						);

			data.Screen.AddChronometer( chronometer );
		}

		protected void CreateSetTimerStateAction()
		{
			data.Handler.AddAction
				(   new Activity.Actions.SetTimerStateAction
							(   data.SetTimerState.Name,
								data.SetTimerState.IsEnabled
							)
				);
		}

		/// <summary>
		/// Wraps the condition and the branch lists collected so far into one action, appended to
		/// the handler like any other action.
		/// </summary>
		protected void CreateIfAction()
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Создание действия If с параметром condition = " + data.If.Condition );

			Activity.Actions.Action ifAction = new Activity.Actions.IfAction
					(   data.If.Condition,
						data.If.TrueActions,
						data.If.FalseActions
					);

			data.Handler.AddAction( ifAction );
		}

		/// <summary>
		/// Adds a key combination to data.Button, to be picked up when CreateButton runs.
		/// </summary>
		protected void CreateScanCode()
		{
			int		code		= data.ScanCode.Code;
			bool	shiftState	= data.ScanCode.Shift;
			bool	altState	= data.ScanCode.Alt;
			bool	ctrlState	= data.ScanCode.Ctrl;

			data.Button.AddScanCode( new Pinicola.Visualization.ScanCode( code, shiftState, altState, ctrlState ) );
		}

		/// <summary>
		/// Reads data.Banner.ImageNames, which CreateBannerImage fills one name at a time.
		/// </summary>
		protected void CreateBanner()
		{
			string		name		= data.Banner.Name;
			int			x			= data.Banner.X;
			int			y			= data.Banner.Y;
			int			width		= data.Banner.Width;
			int			height		= data.Banner.Height;
			int			interval	= data.Banner.Interval;
			string[]	imageNames	= data.Banner.ImageNames;

			Visualization.Controls.Banner banner =
				new Visualization.Controls.Banner( name, x, y, width,height, imageNames, interval );

			data.Screen.AddControl( banner );
		}

		protected void CreateBannerImage()
		{
			data.Banner.AddImage( data.BannerImage.Name );
		}

		protected void CreateGenKeyAction()
		{
			data.Handler.AddAction(
				new Pinicola.Activity.Actions.GenKeyAction( data.GenKey.Variable, data.GenKey.KeyLength )
				);
		}

		/// <summary>
		/// Same construction as CreateNumboxFont, stored on data.TextBox for CreateTextBox.
		/// </summary>
		protected void CreateTextBoxFont()
		{
			data.TextBox.Font	= new Pinicola.Visualization.Controls.FontDescription
				( data.Font.Name,
				  data.Font.Size,
				  data.Font.Color,
				  data.Font.IsBold,
				  data.Font.IsItalic
				);
		}

		/// <summary>
		/// The background comes from the shared data.BackgroundImage slot, which CreateNumpad also
		/// reads.
		/// </summary>
		protected void CreateTextBox()
		{
			log.Debug( "Создание TextBox с именем " + data.TextBox.Name + "." );

			Visualization.Controls.TextBox textBox =
					new Pinicola.Visualization.Controls.TextBox
						(   data.TextBox.Name,
							data.TextBox.X,
							data.TextBox.Y,
							data.TextBox.Width,
							data.TextBox.Height,
							data.TextBox.HorizontalIndent,
							data.TextBox.VerticalIndent,
							data.TextBox.Alignment,
							data.TextBox.Filename,	
							data.TextBox.Font,
							data.BackgroundImage.Name
						);

			data.Screen.AddControl( textBox );
		}

		protected void CreatePercentAction()
		{
			data.Handler.AddAction(
				new Activity.Actions.PercentAction( data.Percent.Variable, data.Percent.Value ) );
		}

		/// <summary>
		/// Stores the template, value and variable unresolved. Tokens in them are replaced only
		/// when the action runs.
		/// </summary>
		protected void CreateCompareAction()
		{
			data.Handler.AddAction(
				new Pinicola.Activity.Actions.CompareAction
					(   data.Compare.Template,
						data.Compare.Value,
						data.Compare.Variable
					)
				);
		}

		protected void CreateParseAction()
		{
			data.Handler.AddAction(
				new Pinicola.Activity.Actions.ParseAction( data.Parse.Template, data.Parse.Value ) );
		}

		protected void CreateAcceptCardAction()
		{
			data.Handler.AddAction(
				new Activity.Actions.AcceptCardAction( data.AcceptCard.Value ) );
		}

		protected void CreateCallSimpleDeviceAction()
		{
			data.Handler.AddAction
				(   new Activity.Actions.CallSimpleDeviceAction
							(   data.CallSimpleDevice.Name,
								data.CallSimpleDevice.Parameters,
								data.CallSimpleDevice.SuccessEvent,
								data.CallSimpleDevice.FailureEvent
							)
				);
		}

		protected void CreateChargeCardAction()
		{
			data.Handler.AddAction(
				new Activity.Actions.ChargeCardAction( data.ChargeCard.Value ) );
		}

		protected void CreateLoadPropertiesAction()
		{
			data.Handler.AddAction(
				new Activity.Actions.LoadPropertiesAction( data.LoadProperties.File ) );
		}

		protected void CreateFormatStringAction()
		{
			data.Handler.AddAction
				(   new Activity.Actions.FormatStringAction
							(	data.FormatString.VariableName,
								data.FormatString.Template,
								data.FormatString.Value
							)
				);
		}

		#region IStateMachine Members

		/// <summary>
		/// The IStateMachine callbacks below do nothing by default. A state ignores any element it
		/// does not override.
		/// </summary>
		public virtual void BeginInterface()
		{
		}

		public virtual void EndInterface()
		{
		}
      
		public virtual void BeginScripts()
		{
		}

		public virtual void EndScripts()
		{
		}

		public virtual void BeginResources()
		{
		}

		public virtual void EndResources()
		{
		}

		public virtual void BeginScript()
		{
		}

		public virtual void EndScript()
		{
		}

		public virtual void BeginImage()
		{
		}

		public virtual void EndImage()
		{
		}

		public virtual void BeginSound()
		{
		}

		public virtual void EndSound()
		{
		}

		public virtual void BeginVariable()
		{
		}

		public virtual void EndVariable()
		{
		}

		public virtual void BeginEventHandlers()
		{
		}

		public virtual void EndEventHandlers()
		{
		}

		public virtual void BeginHandler()
		{
		}

		public virtual void EndHandler()
		{
		}

		public virtual void BeginSet()
		{
		}

		public virtual void EndSet()
		{
		}

		public virtual void BeginAdd()
		{
		}

		public virtual void EndAdd()
		{
		}

		public virtual void BeginMultiply()
		{
		}

		public virtual void EndMultiply()
		{
		}

		public virtual void BeginPlaySound()
		{
		}

		public virtual void EndPlaySound()
		{
		}

		public virtual void BeginCall()
		{
		}

		public virtual void EndCall()
		{
		}

		public virtual void BeginActivateScreen()
		{
		}

		public virtual void EndActivateScreen()
		{
		}

		public virtual void BeginEnableBillAcceptor()
		{
		}

		public virtual void EndEnableBillAcceptor()
		{
		}

		public virtual void BeginDisableBillAcceptor()
		{
		}

		public virtual void EndDisableBillAcceptor()
		{
		}

		public virtual void BeginRedraw()
		{
		}

		public virtual void EndRedraw()
		{
		}

		public virtual void BeginSetButtonState()
		{
		}

		public virtual void EndSetButtonState()
		{
		}

		public virtual void BeginRequest()
		{
		}

		public virtual void EndRequest()
		{
		}

		public virtual void BeginPrintCheck()
		{
		}

		public virtual void EndPrintCheck()
		{
		}

		public virtual void BeginBeginSession()
		{
		}

		public virtual void EndBeginSession()
		{
		}

		public virtual void BeginEndSession()
		{
		}

		public virtual void EndEndSession()
		{
		}

		public virtual void BeginScreen()
		{
		}

		public virtual void EndScreen()
		{
		}

		public virtual void BeginButton()
		{
		}

		public virtual void EndButton()
		{
		}

		public virtual void BeginNumbox()
		{
		}

		public virtual void EndNumbox()
		{
		}

		public virtual void BeginNumpad()
		{
		}

		public virtual void EndNumpad()
		{
		}

		public virtual void BeginKeypadListener()
		{
		}

		public virtual void EndKeypadListener()
		{
		}

		public virtual void BeginClickEvent()
		{
		}

		public virtual void EndClickEvent()
		{
		}

		public virtual void BeginActivateEvent()
		{
		}

		public virtual void EndActivateEvent()
		{
		}

		public virtual void BeginDeactivateEvent()
		{
		}

		public virtual void EndDeactivateEvent()
		{
		}

		public virtual void BeginIncompleteEvent()
		{
		}

		public virtual void EndIncompleteEvent()
		{
		}

		public virtual void BeginCompleteEvent()
		{
		}

		public virtual void EndCompleteEvent()
		{
		}

		public virtual void BeginBackgroundImage()
		{
		}

		public virtual void EndBackgroundImage()
		{
		}

		public virtual void BeginNormalImage()
		{
		}

		public virtual void EndNormalImage()
		{
		}

		public virtual void BeginPressedImage()
		{
		}

		public virtual void EndPressedImage()
		{
		}

		public virtual void BeginDisabledImage()
		{
		}

		public virtual void EndDisabledImage()
		{
		}

		public virtual void BeginCellImage()
		{
		}

		public virtual void EndCellImage()
		{
		}

		public virtual void BeginFont()
		{
		}

		public virtual void EndFont()
		{
		}

		public virtual void BeginTimer()
		{
		}

		public virtual void EndTimer()
		{
		}

		public virtual void BeginSetTimerState()
		{
		}

		public virtual void EndSetTimerState()
		{
		}

		public virtual void BeginScanCode()
		{
		}

		public virtual void EndScanCode()
		{
		}

		public virtual void BeginBanner()
		{
		}

		public virtual void EndBanner()
		{
		}

		public virtual void BeginIf()
		{
		}

		public virtual void EndIf()
		{
		}

		public virtual void BeginTrue()
		{
		}

		public virtual void EndTrue()
		{
		}

		public virtual void BeginFalse()
		{
		}

		public virtual void EndFalse()
		{
		}

		public virtual void BeginGenKey()
		{
		}

		public virtual void EndGenKey()
		{
		}

		public virtual void BeginTextBox()
		{
		}

		public virtual void EndTextBox()
		{
		}

		public virtual void BeginPercent()
		{
		}

		public virtual void EndPercent()
		{
		}

		public virtual void BeginCompare()
		{
		}

		public virtual void EndCompare()
		{
		}

		public virtual void BeginParse()
		{
		}

		public virtual void EndParse()
		{
		}

		public virtual void BeginAcceptCard()
		{
		}

		public virtual void EndAcceptCard()
		{
		}

		public virtual void BeginCallSimpleDevice()
		{
		}

		public virtual void EndCallSimpleDevice()
		{
		}

		public virtual void BeginChargeCard()
		{
		}

		public virtual void EndChargeCard()
		{
		}

		public virtual void BeginLoadProperties()
		{
		}

		public virtual void EndLoadProperties()
		{
		}

		public virtual void BeginFormatString()
		{
		}

		public virtual void EndFormatString()
		{
		}

		/// <summary>
		/// Attribute callbacks receive the raw attribute text and ignore it unless a derived state
		/// overrides them.
		/// </summary>
		public virtual void AttributeName( string val )
		{
		}

		public virtual void AttributeX( string val )
		{
		}

		public virtual void AttributeY( string val )
		{
		}

		public virtual void AttributeHeight( string val )
		{
		}

		public virtual void AttributeWidth( string val )
		{
		}

		public virtual void AttributeFirstScreen( string val )
		{
		}

		public virtual void AttributeFile( string val )
		{
		}

		public virtual void AttributeInitialValue( string val )
		{
		}

		public virtual void AttributeBackgroundImage( string val )
		{
		}

		public virtual void AttributeParameters( string val )
		{
		}

		public virtual void AttributeResult( string val )
		{
		}

		public virtual void AttributeVariable( string val )
		{
		}

		public virtual void AttributeEvent( string val )
		{
		}

		public virtual void AttributeValue( string val )
		{
		}

		public virtual void AttributeHandler( string val )
		{
		}

		public virtual void AttributeType( string val )
		{
		}

		public virtual void AttributeCellWidth( string val )
		{
		}

		public virtual void AttributeCellHeight( string val )
		{
		}

		public virtual void AttributeLength( string val )
		{
		}

		public virtual void AttributeAlignment( string val )
		{
		}

		public virtual void AttributeButtonWidth( string val )
		{
		}

		public virtual void AttributeButtonHeight( string val )
		{
		}

		public virtual void AttributeInputLength( string val )
		{
		}

		public virtual void AttributeIntervalPattern( string val )
		{
		}

		public virtual void AttributeEnabled( string val )
		{
		}

		public virtual void AttributeSize( string val )
		{
		}

		public virtual void AttributeColor( string val )
		{
		}

		public virtual void AttributeBold( string val )
		{
		}

		public virtual void AttributeItalic( string val )
		{
		}

		public virtual void AttributeTimeout( string val )
		{
		}

		public virtual void AttributeShift( string val )
		{
		}

		public virtual void AttributeAlt( string val )
		{
		}

		public virtual void AttributeCtrl( string val )
		{
		}

		public virtual void AttributeCode( string val )
		{
		}

		public virtual void AttributeInterval( string val )
		{
		}

		public virtual void AttributeCondition( string val )
		{
		}

		public virtual void AttributeHorizontalIndent( string val )
		{
		}

		public virtual void AttributeVerticalIndent( string val )
		{
		}

		public virtual void AttributeTemplate( string val )
		{
		}

		public virtual void AttributeForbiddenNominals( string val )
		{
		}

		public virtual void AttributeSuccessEvent( string val )
		{
		}

		public virtual void AttributeFailureEvent( string val )
		{
		}

		#endregion
	}
}
