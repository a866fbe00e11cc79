/*
 * Turns a stream of begin, end and attribute calls into work done by a graph of state objects, one
 * object for each kind of nested element. The constructor builds every state, passing each one
 * this machine and the inherited data member. It then wires them with AddEdge calls, each pairing
 * a source state, an event constant declared on that state's class and a target state. Most edges
 * come in pairs, one event leading from a parent into a child and an end event leading back, so
 * the graph mirrors the nesting of the input. Every public method only forwards to whichever state
 * currentState refers to, so the effect of a call, and any move to another state, is decided by
 * that state and the base class, not here.
 */
namespace Pinicola.Parsing
{
using Pinicola.Parsing.States;

	/// <summary>
	/// State machine implements a layer of code for controlling
	/// transitions between states.
	/// </summary>
	internal class StateMachine : StateMachineBase, IStateMachine
	{
		/// <summary>
		/// Builds the states first, then the edges, then sets the start state. Each state object is
		/// created once, and edges that look alike under different parents point to separate
		/// objects. For example, the call state under a handler differs from the call states under
		/// the true and false branches, so leaving a nested element leads back to the parent it was
		/// entered from.
		/// </summary>
		public StateMachine()
		{
			// All states get the same two arguments, this machine and the inherited data member,
			// so adding a state means one line here plus its edges below.
			InitialState initial = new InitialState(this, data);
			InterfaceState interface_ = new InterfaceState(this, data);
			ScriptsState scripts = new ScriptsState(this, data);
			ResourcesState resources = new ResourcesState(this, data);
			// ScriptState is the child of ScriptsState in the edges below; the two names differ
			// only by the plural s, as do BeginScripts and BeginScript.
			ScriptState script = new ScriptState(this, data);
			// ImageState serves images under resources; images under a banner go to the separate
			// BannerImageState created further down, and each returns to its own parent.
			ImageState image = new ImageState(this, data);
			SoundState sound = new SoundState(this, data);
			VariableState variable = new VariableState(this, data);
			ScreenState screen = new ScreenState(this, data);
			ButtonState button = new ButtonState(this, data);
			// eventHandlers is entered from interface_ and leads to handler, the hub for all
			// action states.
			EventHandlersState eventHandlers = new EventHandlersState(this, data);
			HandlerState handler = new HandlerState(this, data);
			NumboxState numbox = new NumboxState(this, data);
			NumpadState numpad = new NumpadState(this, data);
			KeypadListenerState keypadListener = new KeypadListenerState(this, data);
			SetState set = new SetState(this, data);
			AddState add = new AddState(this, data);
			MultiplyState multiply = new MultiplyState(this, data);
			SetButtonStateState setButtonState = new SetButtonStateState(this, data);
			ActivateScreenState activateScreen = new ActivateScreenState(this, data);
			PlaySoundState playSound = new PlaySoundState(this, data);
			// CallState is the call reached from a handler; TrueCallState and FalseCallState below
			// are distinct objects reached from the true and false branches of an if.
			CallState call = new CallState(this, data);
			RequestState request = new RequestState(this, data);
			PrintCheckState printCheck = new PrintCheckState(this, data);
			EnableBillAcceptorState enableBillAcceptor = new EnableBillAcceptorState(this, data);
			DisableBillAcceptorState disableBillAcceptor = new DisableBillAcceptorState(this, data);
			RedrawState redraw = new RedrawState(this, data);
			BeginSessionState beginSession = new BeginSessionState(this, data);
			EndSessionState endSession = new EndSessionState(this, data);
			NumpadBackgroundImageState numpadBackgroundImage = new NumpadBackgroundImageState(this, data);
			NumpadNormalImageState numpadNormalImage = new NumpadNormalImageState(this, data);
			NumpadPressedImageState numpadPressedImage = new NumpadPressedImageState(this, data);
			NumpadDisabledImageState numpadDisabledImage = new NumpadDisabledImageState(this, data);
			NumboxCellImageState numboxCellImage = new NumboxCellImageState(this, data);
			NumpadClickEventState numpadClickEvent = new NumpadClickEventState(this, data);
			NumpadIncompleteEventState numpadIncompleteEvent = new NumpadIncompleteEventState(this, data);
			NumpadCompleteEventState numpadCompleteEvent = new NumpadCompleteEventState(this, data);
			KeypadListenerClickEventState keypadListenerClickEvent = new KeypadListenerClickEventState(this, data);
			KeypadListenerIncompleteEventState keypadListenerIncompleteEvent = new KeypadListenerIncompleteEventState(this, data);
			KeypadListenerCompleteEventState keypadListenerCompleteEvent = new KeypadListenerCompleteEventState(this, data);
			ButtonNormalImageState buttonNormalImage = new ButtonNormalImageState(this, data);
			ButtonPressedImageState buttonPressedImage = new ButtonPressedImageState(this, data);
			ButtonDisabledImageState buttonDisabledImage = new ButtonDisabledImageState(this, data);
			ButtonClickEventState buttonClickEvent = new ButtonClickEventState(this, data);
			NumboxFontState numboxFont = new NumboxFontState(this, data);
			ActivateEventState activateEvent = new ActivateEventState(this, data);
			DeactivateEventState deactivateEvent = new DeactivateEventState(this, data);
			// The timer is a screen child; its entry edge from screen and its return edge are
			// registered in different places below.
			TimerState timer = new TimerState(this, data);
			SetTimerStateState setTimerState = new SetTimerStateState(this, data);
			ScanCodeState scanCode = new ScanCodeState(this, data);
			BannerState banner = new BannerState(this, data);
			BannerImageState bannerImage = new BannerImageState(this, data);
			// The trailing underscore in if_, true_, false_ and interface_ avoids clashing with C#
			// keywords.
			IfState if_ = new IfState(this, data);
			TrueState true_ = new TrueState(this, data);
			FalseState false_ = new FalseState(this, data);
			TrueCallState trueCall = new TrueCallState(this, data);
			FalseCallState falseCall = new FalseCallState(this, data);
			GenKeyState genKey = new GenKeyState(this, data);
			TextBoxState textBox = new TextBoxState(this, data);
			TextBoxFontState textBoxFont = new TextBoxFontState(this, data);
			TextBoxBackgroundImageState textBoxBackgroundImage = new TextBoxBackgroundImageState(this, data);
			PercentState percent = new PercentState(this, data);
			CompareState compare = new CompareState(this, data);
			ParseState parse = new ParseState(this, data);
			AcceptCardState acceptCard = new AcceptCardState(this, data);
			CallSimpleDeviceState callSimpleDevice = new CallSimpleDeviceState(this, data);
			ChargeCardState chargeCard = new ChargeCardState(this, data);
			LoadPropertiesState loadProperties = new LoadPropertiesState(this, data);
			// The edges below refer only to these local variables, so a state created here but
			// named in no edge can never become current.
			FormatStringState formatString = new FormatStringState(this, data);

			// From the initial state only the interface event has an edge; the next line sends the
			// machine back to the same initial object when the interface ends.
			AddEdge(initial, InitialState.tagInterfaceEvent, interface_);
			AddEdge(interface_, InterfaceState.endTagInterfaceEvent, initial);
			// The interface state fans out into its top-level sections, and each section listed
			// here has a matching end edge leading back to interface_.
			AddEdge(interface_, InterfaceState.tagScriptsEvent, scripts);
			AddEdge(interface_, InterfaceState.tagResourcesEvent, resources);
			AddEdge(interface_, InterfaceState.tagVariableEvent, variable);
			AddEdge(interface_, InterfaceState.tagScreenEvent, screen);
			AddEdge(interface_, InterfaceState.tagEventHandlersEvent, eventHandlers);
			// scripts has one child, script, and script returns to scripts, so several scripts in
			// a row cycle between these two states.
			AddEdge(scripts, ScriptsState.endTagScriptsEvent, interface_);
			AddEdge(scripts, ScriptsState.tagScriptEvent, script);
			AddEdge(resources, ResourcesState.endTagResourcesEvent, interface_);
			AddEdge(resources, ResourcesState.tagImageEvent, image);
			AddEdge(resources, ResourcesState.tagSoundEvent, sound);
			AddEdge(script, ScriptState.endTagScriptEvent, scripts);
			AddEdge(image, ImageState.endTagImageEvent, resources);
			AddEdge(sound, SoundState.endTagSoundEvent, resources);
			// The timer's return edge sits among the resource edges; its entry edge from screen is
			// registered further down with the other screen children.
			AddEdge(timer, TimerState.endTagTimerEvent, screen);
			AddEdge(eventHandlers, EventHandlersState.endTagEventHandlersEvent, interface_);
			// handler is the hub every action state below returns to, so a handler may contain any
			// sequence of actions.
			AddEdge(eventHandlers, EventHandlersState.tagHandlerEvent, handler);
			AddEdge(handler, HandlerState.endTagHandlerEvent, eventHandlers);
			// Every action entered from handler here has a matching end edge back to handler
			// further down; without that edge there would be no registered way back from the
			// action's state.
			AddEdge(handler, HandlerState.tagActivateScreenEvent, activateScreen);
			AddEdge(handler, HandlerState.tagAddEvent, add);
			AddEdge(handler, HandlerState.tagMultiplyEvent, multiply);
			AddEdge(handler, HandlerState.tagPlaySoundEvent, playSound);
			AddEdge(handler, HandlerState.tagCallEvent, call);
			AddEdge(handler, HandlerState.tagPrintCheckEvent, printCheck);
			AddEdge(handler, HandlerState.tagRedrawEvent, redraw);
			AddEdge(handler, HandlerState.tagRequestEvent, request);
			AddEdge(handler, HandlerState.tagSetEvent, set);
			AddEdge(handler, HandlerState.tagSetButtonStateEvent, setButtonState);
			AddEdge(handler, HandlerState.tagEnableBillAcceptorEvent, enableBillAcceptor);
			AddEdge(handler, HandlerState.tagDisableBillAcceptorEvent, disableBillAcceptor);
			AddEdge(handler, HandlerState.tagBeginSessionEvent, beginSession);
			AddEdge(handler, HandlerState.tagEndSessionEvent, endSession);
			AddEdge(handler, HandlerState.tagSetTimerStateEvent, setTimerState);
			AddEdge(handler, HandlerState.tagIfEvent, if_);
			AddEdge(handler, HandlerState.tagGenKeyEvent, genKey);
			AddEdge(handler, HandlerState.tagPercentEvent, percent);
			AddEdge(handler, HandlerState.tagCompareEvent, compare);
			AddEdge(handler, HandlerState.tagParseEvent, parse);
			AddEdge(handler, HandlerState.tagAcceptCardEvent, acceptCard);
			AddEdge(handler, HandlerState.tagCallSimpleDeviceEvent, callSimpleDevice);
			AddEdge(handler, HandlerState.tagChargeCardEvent, chargeCard);
			AddEdge(handler, HandlerState.tagLoadPropertiesEvent, loadProperties);
			AddEdge(handler, HandlerState.tagFormatStringEvent, formatString);
			// Return edges for the actions start here, in a different order from the entry edges
			// above, so check both lists when adding an action.
			AddEdge(set, SetState.endTagSetEvent, handler);
			AddEdge(add, AddState.endTagAddEvent, handler);
			AddEdge(multiply, MultiplyState.endTagMultiplyEvent, handler);
			AddEdge(percent, PercentState.endTagPercentEvent, handler);
			AddEdge(setButtonState, SetButtonStateState.endTagSetButtonStateEvent, handler);
			AddEdge(setTimerState, SetTimerStateState.endTagSetTimerStateEvent, handler);
			AddEdge(request, RequestState.endTagRequestEvent, handler);
			AddEdge(activateScreen, ActivateScreenState.endTagActivateScreenEvent, handler);
			AddEdge(enableBillAcceptor, EnableBillAcceptorState.endTagEnableBillAcceptorEvent, handler);
			AddEdge(disableBillAcceptor, DisableBillAcceptorState.endTagDisableBillAcceptorEvent, handler);
			AddEdge(playSound, PlaySoundState.endTagPlaySoundEvent, handler);
			AddEdge(call, CallState.endTagCallEvent, handler);
			AddEdge(redraw, RedrawState.endTagRedrawEvent, handler);
			AddEdge(printCheck, PrintCheckState.endTagPrintCheckEvent, handler);
			AddEdge(beginSession, BeginSessionState.endTagBeginSessionEvent, handler);
			AddEdge(endSession, EndSessionState.endTagEndSessionEvent, handler);
			// variable has no children, so its only edge is the end event back to interface_.
			AddEdge(variable, VariableState.endTagVariableEvent, interface_);
			AddEdge(screen, ScreenState.endTagScreenEvent, interface_);
			// screen is the second hub: widgets, activate and deactivate events, banner, text box
			// and timer are entered from it and each returns to it.
			AddEdge(screen, ScreenState.tagButtonEvent, button);
			AddEdge(screen, ScreenState.tagNumboxEvent, numbox);
			AddEdge(screen, ScreenState.tagNumpadEvent, numpad);
			AddEdge(screen, ScreenState.tagKeypadListenerEvent, keypadListener);
			AddEdge(screen, ScreenState.tagActivateEventEvent, activateEvent);
			AddEdge(screen, ScreenState.tagDeactivateEventEvent, deactivateEvent);
			AddEdge(screen, ScreenState.tagBannerEvent, banner);
			AddEdge(screen, ScreenState.tagTextBoxEvent, textBox);
			AddEdge(screen, ScreenState.tagTimerEvent, timer);
			AddEdge(banner, BannerState.endTagBannerEvent, screen);
			// The banner's image goes to bannerImage, which returns to banner through
			// BannerImageState.endTagImageEvent, apart from ImageState, which returns to
			// resources.
			AddEdge(banner, BannerState.tagImageEvent, bannerImage);
			AddEdge(bannerImage, BannerImageState.endTagImageEvent, banner);
			AddEdge(activateEvent, ActivateEventState.endTagActivateEventEvent, screen);
			AddEdge(deactivateEvent, DeactivateEventState.endTagDeactivateEventEvent, screen);
			AddEdge(button, ButtonState.endTagButtonEvent, screen);
			// A button has normal, pressed and disabled image children, a click event and a scan
			// code child, each with its own state object returning to button.
			AddEdge(button, ButtonState.tagNormalImageEvent, buttonNormalImage);
			AddEdge(button, ButtonState.tagPressedImageEvent, buttonPressedImage);
			AddEdge(button, ButtonState.tagDisabledImageEvent, buttonDisabledImage);
			AddEdge(button, ButtonState.tagClickEventEvent, buttonClickEvent);
			AddEdge(button, ButtonState.tagScanCodeEvent, scanCode);
			AddEdge(scanCode, ScanCodeState.endTagScanCodeEvent, button);
			AddEdge(numbox, NumboxState.endTagNumboxEvent, screen);
			AddEdge(numbox, NumboxState.tagCellImageEvent, numboxCellImage);
			AddEdge(numbox, NumboxState.tagFontEvent, numboxFont);
			AddEdge(numboxFont, NumboxFontState.endTagNumboxFontEvent, numbox);
			AddEdge(numpad, NumpadState.endTagNumpadEvent, screen);
			// numpad's image states are separate from the button's, so the same normal, pressed
			// and disabled image calls lead back to whichever widget they started from.
			AddEdge(numpad, NumpadState.tagBackgroundImageEvent, numpadBackgroundImage);
			AddEdge(numpad, NumpadState.tagClickEventEvent, numpadClickEvent);
			AddEdge(numpad, NumpadState.tagCompleteEventEvent, numpadCompleteEvent);
			AddEdge(numpad, NumpadState.tagDisabledImageEvent, numpadDisabledImage);
			AddEdge(numpad, NumpadState.tagIncompleteEventEvent, numpadIncompleteEvent);
			AddEdge(numpad, NumpadState.tagNormalImageEvent, numpadNormalImage);
			AddEdge(numpad, NumpadState.tagPressedImageEvent, numpadPressedImage);
			AddEdge(keypadListener, KeypadListenerState.endTagKeypadListenerEvent, screen);
			// keypadListener has click, complete and incomplete children like numpad but no image
			// children, and its event states are separate objects from numpad's.
			AddEdge(keypadListener, KeypadListenerState.tagClickEventEvent, keypadListenerClickEvent);
			AddEdge(keypadListener, KeypadListenerState.tagCompleteEventEvent, keypadListenerCompleteEvent);
			AddEdge(keypadListener, KeypadListenerState.tagIncompleteEventEvent, keypadListenerIncompleteEvent);
			AddEdge(buttonNormalImage, ButtonNormalImageState.endTagNormalImageEvent, button);
			AddEdge(buttonPressedImage, ButtonPressedImageState.endTagPressedImageEvent, button);
			AddEdge(buttonDisabledImage, ButtonDisabledImageState.endTagDisabledImageEvent, button);
			AddEdge(buttonClickEvent, ButtonClickEventState.endTagClickEventEvent, button);
			// The return edges for numpad and keypad listener children are interleaved here, and
			// each names its own parent explicitly.
			AddEdge(numpadNormalImage, NumpadNormalImageState.endTagNormalImageEvent, numpad);
			AddEdge(numpadPressedImage, NumpadPressedImageState.endTagPressedImageEvent, numpad);
			AddEdge(numpadDisabledImage, NumpadDisabledImageState.endTagDisabledImageEvent, numpad);
			AddEdge(numpadBackgroundImage, NumpadBackgroundImageState.endTagBackgroundImageEvent, numpad);
			AddEdge(numpadClickEvent, NumpadClickEventState.endTagClickEventEvent, numpad);
			AddEdge(keypadListenerClickEvent, KeypadListenerClickEventState.endTagClickEventEvent, keypadListener);
			AddEdge(numpadIncompleteEvent, NumpadIncompleteEventState.endTagIncompleteEventEvent, numpad);
			AddEdge(keypadListenerIncompleteEvent, KeypadListenerIncompleteEventState.endTagIncompleteEventEvent, keypadListener);
			AddEdge(numpadCompleteEvent, NumpadCompleteEventState.endTagCompleteEventEvent, numpad);
			AddEdge(keypadListenerCompleteEvent, KeypadListenerCompleteEventState.endTagCompleteEventEvent, keypadListener);
			AddEdge(numboxCellImage, NumboxCellImageState.endTagCellImageEvent, numbox);
			// if_ is entered from handler and returns to handler; its true_ and false_ branches
			// each return to if_.
			AddEdge(if_, IfState.endTagIfEvent, handler);
			AddEdge(if_, IfState.tagTrueEvent, true_);
			AddEdge(if_, IfState.tagFalseEvent, false_);
			AddEdge(true_, TrueState.endTagTrueEvent, if_);
			// A call inside a branch goes to trueCall or falseCall, not to the handler's call
			// state, so ending it returns to the branch rather than to handler.
			AddEdge(true_, TrueState.tagCallEvent, trueCall);
			AddEdge(false_, FalseState.endTagFalseEvent, if_);
			AddEdge(false_, FalseState.tagCallEvent, falseCall);
			AddEdge(trueCall, TrueCallState.endTagTrueCallEvent, true_);
			AddEdge(falseCall, FalseCallState.endTagFalseCallEvent, false_);
			// genKey and textBox use end events named tagEnd rather than endTag, and the fields
			// are used as declared on those state classes.
			AddEdge(genKey, GenKeyState.tagEndGenKeyEvent, handler);
			AddEdge(textBox, TextBoxState.tagEndTextBoxEvent, screen);
			// textBox's background image and font states are distinct from numpad's background
			// image and numbox's font, so the shared calls return to the right parent.
			AddEdge(textBox, TextBoxState.tagBackgroundImageEvent, textBoxBackgroundImage);
			AddEdge(textBox, TextBoxState.tagFontEvent, textBoxFont);
			AddEdge(textBoxBackgroundImage, TextBoxBackgroundImageState.endTagBackgroundImageEvent, textBox);
			AddEdge(textBoxFont, TextBoxFontState.endTagTextBoxFontEvent, textBox);
			AddEdge(compare, CompareState.endTagCompareEvent, handler);
			AddEdge(parse, ParseState.endTagParseEvent, handler);
			AddEdge(acceptCard, AcceptCardState.endTagAcceptCardEvent, handler);
			AddEdge(callSimpleDevice, CallSimpleDeviceState.endTagCallSimpleDeviceEvent, handler);
			AddEdge(chargeCard, ChargeCardState.endTagChargeCardEvent, handler);
			AddEdge(loadProperties, LoadPropertiesState.endTagLoadPropertiesEvent, handler);
			AddEdge(formatString, FormatStringState.endTagFormatStringEvent, handler);
			// Set after all edges exist; every forwarding method below dereferences currentState,
			// and this makes the initial state receive the first call.
			currentState = initial;
		}

		// ========================================
		// States calls
		// ========================================	

		public void BeginInterface()
		{
			// Each Begin and End method is a one-line delegation with no checks of its own, so a
			// call made in the wrong state does whatever the current state's method does.
			currentState.BeginInterface();
		}

		public void EndInterface()
		{
			currentState.EndInterface();
		}
		
		public void BeginScripts()
		{
			currentState.BeginScripts();
		}

		public void EndScripts()
		{
			currentState.EndScripts();
		}
		
		public void BeginResources()
		{
			currentState.BeginResources();
		}

		public void EndResources()
		{
			currentState.EndResources();
		}
		
		public void BeginScript()
		{
			// Unlike BeginScripts above, this concerns the single script element, which the edges
			// place inside scripts.
			currentState.BeginScript();
		}

		public void EndScript()
		{
			currentState.EndScript();
		}
		
		public void BeginImage()
		{
			// Which image state is involved depends on the current state, since the edges allow an
			// image under resources and a separate banner image under banner.
			currentState.BeginImage();
		}

		public void EndImage()
		{
			currentState.EndImage();
		}
		
		public void BeginSound()
		{
			currentState.BeginSound();
		}

		public void EndSound()
		{
			currentState.EndSound();
		}
		
		public void BeginVariable()
		{
			currentState.BeginVariable();
		}

		public void EndVariable()
		{
			currentState.EndVariable();
		}
		
		public void BeginEventHandlers()
		{
			currentState.BeginEventHandlers();
		}

		public void EndEventHandlers()
		{
			currentState.EndEventHandlers();
		}
		
		public void BeginHandler()
		{
			// The only edge into handler starts from eventHandlers, and handler is the source of
			// every action edge.
			currentState.BeginHandler();
		}

		public void EndHandler()
		{
			currentState.EndHandler();
		}

		public void BeginSet()
		{
			currentState.BeginSet();
		}

		public void EndSet()
		{
			currentState.EndSet();
		}

		public void BeginAdd()
		{
			currentState.BeginAdd();
		}

		public void EndAdd()
		{
			currentState.EndAdd();
		}

		public void BeginMultiply()
		{
			currentState.BeginMultiply();
		}

		public void EndMultiply()
		{
			currentState.EndMultiply();
		}

		public void BeginPlaySound()
		{
			currentState.BeginPlaySound();
		}

		public void EndPlaySound()
		{
			currentState.EndPlaySound();
		}

		public void BeginCall()
		{
			// One method serves three contexts, because the edge table has separate call targets
			// under handler, the true branch and the false branch.
			currentState.BeginCall();
		}

		public void EndCall()
		{
			currentState.EndCall();
		}

		public void BeginActivateScreen()
		{
			currentState.BeginActivateScreen();
		}

		public void EndActivateScreen()
		{
			currentState.EndActivateScreen();
		}

		public void BeginEnableBillAcceptor()
		{
			currentState.BeginEnableBillAcceptor();
		}

		public void EndEnableBillAcceptor()
		{
			currentState.EndEnableBillAcceptor();
		}

		public void BeginDisableBillAcceptor()
		{
			currentState.BeginDisableBillAcceptor();
		}

		public void EndDisableBillAcceptor()
		{
			currentState.EndDisableBillAcceptor();
		}

		public void BeginRedraw()
		{
			currentState.BeginRedraw();
		}

		public void EndRedraw()
		{
			currentState.EndRedraw();
		}

		public void BeginSetButtonState()
		{
			currentState.BeginSetButtonState();
		}

		public void EndSetButtonState()
		{
			currentState.EndSetButtonState();
		}

		public void BeginRequest()
		{
			currentState.BeginRequest();
		}

		public void EndRequest()
		{
			currentState.EndRequest();
		}

		public void BeginPrintCheck()
		{
			currentState.BeginPrintCheck();
		}

		public void EndPrintCheck()
		{
			currentState.EndPrintCheck();
		}

		public void BeginBeginSession()
		{
			currentState.BeginBeginSession();
		}

		public void EndBeginSession()
		{
			currentState.EndBeginSession();
		}

		public void BeginEndSession()
		{
			currentState.BeginEndSession();
		}

		public void EndEndSession()
		{
			currentState.EndEndSession();
		}

		public void BeginScreen()
		{
			currentState.BeginScreen();
		}

		public void EndScreen()
		{
			currentState.EndScreen();
		}
		
		public void BeginButton()
		{
			currentState.BeginButton();
		}

		public void EndButton()
		{
			currentState.EndButton();
		}

		public void BeginNumbox()
		{
			currentState.BeginNumbox();
		}

		public void EndNumbox()
		{
			currentState.EndNumbox();
		}

		public void BeginNumpad()
		{
			currentState.BeginNumpad();
		}

		public void EndNumpad()
		{
			currentState.EndNumpad();
		}

		public void BeginKeypadListener()
		{
			currentState.BeginKeypadListener();
		}

		public void EndKeypadListener()
		{
			currentState.EndKeypadListener();
		}

		/// <summary>
		/// Click events appear under button, numpad and keypad listener, each parent having its own
		/// click event child state.
		/// </summary>
		public void BeginClickEvent()
		{
			currentState.BeginClickEvent();
		}

		public void EndClickEvent()
		{
			currentState.EndClickEvent();
		}

		/// <summary>
		/// Incomplete and complete events exist only under numpad and keypad listener, each with
		/// its own child state.
		/// </summary>
		public void BeginIncompleteEvent()
		{
			currentState.BeginIncompleteEvent();
		}

		public void EndIncompleteEvent()
		{
			currentState.EndIncompleteEvent();
		}

		public void BeginCompleteEvent()
		{
			currentState.BeginCompleteEvent();
		}

		public void EndCompleteEvent()
		{
			currentState.EndCompleteEvent();
		}

		public void BeginActivateEvent()
		{
			currentState.BeginActivateEvent();
		}

		public void EndActivateEvent()
		{
			currentState.EndActivateEvent();
		}

		public void BeginDeactivateEvent()
		{
			currentState.BeginDeactivateEvent();
		}

		public void EndDeactivateEvent()
		{
			currentState.EndDeactivateEvent();
		}

		/// <summary>
		/// A background image is a child of both numpad and textBox in the edges, with a separate
		/// state for each.
		/// </summary>
		public void BeginBackgroundImage()
		{
			currentState.BeginBackgroundImage();
		}

		public void EndBackgroundImage()
		{
			currentState.EndBackgroundImage();
		}

		/// <summary>
		/// Normal, pressed and disabled images are children of both button and numpad.
		/// </summary>
		public void BeginNormalImage()
		{
			currentState.BeginNormalImage();
		}

		public void EndNormalImage()
		{
			currentState.EndNormalImage();
		}

		public void BeginPressedImage()
		{
			currentState.BeginPressedImage();
		}

		public void EndPressedImage()
		{
			currentState.EndPressedImage();
		}

		public void BeginDisabledImage()
		{
			currentState.BeginDisabledImage();
		}

		public void EndDisabledImage()
		{
			currentState.EndDisabledImage();
		}

		/// <summary>
		/// A cell image has an edge only from numbox.
		/// </summary>
		public void BeginCellImage()
		{
			currentState.BeginCellImage();
		}

		public void EndCellImage()
		{
			currentState.EndCellImage();
		}

		/// <summary>
		/// A font is a child of numbox and of textBox, with a distinct state for each.
		/// </summary>
		public void BeginFont()
		{
			currentState.BeginFont();
		}

		public void EndFont()
		{
			currentState.EndFont();
		}

		/// <summary>
		/// A timer is entered from screen and returns to screen.
		/// </summary>
		public void BeginTimer()
		{
			currentState.BeginTimer();
		}

		public void EndTimer()
		{
			currentState.EndTimer();
		}

		public void BeginSetTimerState()
		{
			currentState.BeginSetTimerState();
		}

		public void EndSetTimerState()
		{
			currentState.EndSetTimerState();
		}

		public void BeginScanCode()
		{
			currentState.BeginScanCode();
		}

		public void EndScanCode()
		{
			currentState.EndScanCode();
		}

		public void BeginBanner()
		{
			currentState.BeginBanner();
		}

		public void EndBanner()
		{
			currentState.EndBanner();
		}

		/// <summary>
		/// An if is one of the handler actions, and its branches are separate states reached from
		/// the if state.
		/// </summary>
		public void BeginIf()
		{
			currentState.BeginIf();
		}

		public void EndIf()
		{
			currentState.EndIf();
		}

		public void BeginTrue()
		{
			currentState.BeginTrue();
		}

		public void EndTrue()
		{
			currentState.EndTrue();
		}

		public void BeginFalse()
		{
			currentState.BeginFalse();
		}

		public void EndFalse()
		{
			currentState.EndFalse();
		}

		/// <summary>
		/// genKey returns to handler through an event named tagEndGenKeyEvent.
		/// </summary>
		public void BeginGenKey()
		{
			currentState.BeginGenKey();
		}

		public void EndGenKey()
		{
			currentState.EndGenKey();
		}

		public void BeginTextBox()
		{
			currentState.BeginTextBox();
		}

		public void EndTextBox()
		{
			currentState.EndTextBox();
		}

		public void BeginPercent()
		{
			currentState.BeginPercent();
		}

		public void EndPercent()
		{
			currentState.EndPercent();
		}

		public void BeginCompare()
		{
			currentState.BeginCompare();
		}

		public void EndCompare()
		{
			currentState.EndCompare();
		}

		public void BeginParse()
		{
			currentState.BeginParse();
		}

		public void EndParse()
		{
			currentState.EndParse();
		}

		public void BeginAcceptCard()
		{
			currentState.BeginAcceptCard();
		}

		public void EndAcceptCard()
		{
			currentState.EndAcceptCard();
		}

		public void BeginCallSimpleDevice()
		{
			currentState.BeginCallSimpleDevice();
		}

		public void EndCallSimpleDevice()
		{
			currentState.EndCallSimpleDevice();
		}

		public void BeginChargeCard()
		{
			currentState.BeginChargeCard();
		}

		public void EndChargeCard()
		{
			currentState.EndChargeCard();
		}

		public void BeginLoadProperties()
		{
			currentState.BeginLoadProperties();
		}

		public void EndLoadProperties()
		{
			currentState.EndLoadProperties();
		}

		public void BeginFormatString()
		{
			currentState.BeginFormatString();
		}

		/// <summary>
		/// A new element needs a state object, its edges in the constructor, and a Begin and End
		/// pair here calling a matching method on the current state's type.
		/// </summary>
		public void EndFormatString()
		{
			currentState.EndFormatString();
		}

		/// <summary>
		/// Attribute methods pass the raw string through unchanged, and any conversion, validation
		/// or handling of null is left to the current state.
		/// </summary>
		public void AttributeName(string val)
		{
			currentState.AttributeName(val);
		}

		/// <summary>
		/// Attributes are not tied to an element here: the same call reaches whichever state is
		/// current, so an element's attributes must arrive while its state is current.
		/// </summary>
		public void AttributeX(string val)
		{
			currentState.AttributeX(val);
		}

		public void AttributeY(string val)
		{
			currentState.AttributeY(val);
		}

		public void AttributeHeight(string val)
		{
			currentState.AttributeHeight(val);
		}

		public void AttributeWidth(string val)
		{
			currentState.AttributeWidth(val);
		}

		public void AttributeFirstScreen(string val)
		{
			currentState.AttributeFirstScreen(val);
		}

		public void AttributeFile(string val)
		{
			currentState.AttributeFile(val);
		}

		public void AttributeInitialValue(string val)
		{
			currentState.AttributeInitialValue(val);
		}

		public void AttributeParameters(string val)
		{
			currentState.AttributeParameters(val);
		}

		public void AttributeResult(string val)
		{
			currentState.AttributeResult(val);
		}

		public void AttributeVariable(string val)
		{
			currentState.AttributeVariable(val);
		}

		public void AttributeEvent(string val)
		{
			currentState.AttributeEvent(val);
		}

		public void AttributeValue(string val)
		{
			currentState.AttributeValue(val);
		}

		public void AttributeHandler(string val)
		{
			currentState.AttributeHandler(val);
		}

		public void AttributeType(string val)
		{
			currentState.AttributeType(val);
		}

		/// <summary>
		/// Like every attribute call, this reaches only the current state; the machine keeps no
		/// copy of the value.
		/// </summary>
		public void AttributeCellWidth(string val)
		{
			currentState.AttributeCellWidth(val);
		}

		public void AttributeCellHeight(string val)
		{
			currentState.AttributeCellHeight(val);
		}

		public void AttributeLength(string val)
		{
			currentState.AttributeLength(val);
		}

		public void AttributeAlignment(string val)
		{
			currentState.AttributeAlignment(val);
		}

		public void AttributeButtonWidth(string val)
		{
			currentState.AttributeButtonWidth(val);
		}

		public void AttributeButtonHeight(string val)
		{
			currentState.AttributeButtonHeight(val);
		}

		public void AttributeInputLength(string val)
		{
			currentState.AttributeInputLength(val);
		}

		public void AttributeIntervalPattern(string val)
		{
			currentState.AttributeIntervalPattern(val);
		}

		public void AttributeBackgroundImage(string val)
		{
			currentState.AttributeBackgroundImage(val);
		}

		public void AttributeEnabled(string val)
		{
			currentState.AttributeEnabled(val);
		}

		public void AttributeSize(string val)
		{
			currentState.AttributeSize(val);
		}

		public void AttributeColor(string val)
		{
			currentState.AttributeColor(val);
		}

		public void AttributeBold(string val)
		{
			currentState.AttributeBold(val);
		}

		public void AttributeItalic(string val)
		{
			currentState.AttributeItalic(val);
		}

		public void AttributeTimeout(string val)
		{
			currentState.AttributeTimeout(val);
		}

		public void AttributeShift(string val)
		{
			currentState.AttributeShift(val);
		}

		public void AttributeAlt(string val)
		{
			currentState.AttributeAlt(val);
		}

		public void AttributeCtrl(string val)
		{
			currentState.AttributeCtrl(val);
		}

		public void AttributeCode(string val)
		{
			currentState.AttributeCode(val);
		}

		public void AttributeInterval(string val)
		{
			currentState.AttributeInterval(val);
		}

		public void AttributeCondition(string val)
		{
			currentState.AttributeCondition(val);
		}

		public void AttributeHorizontalIndent(string val)
		{
			currentState.AttributeHorizontalIndent(val);
		}

		public void AttributeVerticalIndent(string val)
		{
			currentState.AttributeVerticalIndent(val);
		}

		public void AttributeTemplate(string val)
		{
			currentState.AttributeTemplate(val);
		}

		public void AttributeForbiddenNominals(string val)
		{
			currentState.AttributeForbiddenNominals(val);
		}

		/// <summary>
		/// Success and failure event names pass through as text, and this class does not check that
		/// they name anything.
		/// </summary>
		public void AttributeSuccessEvent(string val)
		{
			currentState.AttributeSuccessEvent(val);
		}

		public void AttributeFailureEvent(string val)
		{
			currentState.AttributeFailureEvent(val);
		}
	}
}
