/*
 * Declares the callbacks that a parser drives for each element it reads: a Begin/End pair per
 * element kind and one Attribute method per attribute name. Element kinds range from the
 * interface, scripts and resources sections down to single actions, controls, events and images.
 * Every attribute value is passed as a raw string, so turning text such as a width, a flag or a
 * colour into a typed value is up to the implementer. The interface holds no state of its own;
 * whatever the calls build up lives in the implementing class.
 */
namespace Pinicola.Parsing
{
	/// <summary>
	/// Интерфейс для стэйт-машины.
	/// </summary>
	internal interface IStateMachine
	{
		#region Состояния

		/// <summary>
		/// Each method name is Begin or End followed by the element name. AttributeFirstScreen,
		/// AttributeWidth and AttributeHeight share their names with the properties of
		/// InterfaceParams.
		/// </summary>
		void BeginInterface();
		void EndInterface();

		void BeginScripts();
		void EndScripts();

		void BeginResources();
		void EndResources();

		void BeginScript();
		void EndScript();

		void BeginImage();
		void EndImage();

		void BeginSound();
		void EndSound();

		void BeginVariable();
		void EndVariable();

		void BeginEventHandlers();
		void EndEventHandlers();

		void BeginHandler();
		void EndHandler();

		void BeginSet();
		void EndSet();

		void BeginAdd();
		void EndAdd();

		void BeginMultiply();
		void EndMultiply();

		void BeginPlaySound();
		void EndPlaySound();

		void BeginCall();
		void EndCall();

		void BeginActivateScreen();
		void EndActivateScreen();

		void BeginRedraw();
		void EndRedraw();

		void BeginSetButtonState();
		void EndSetButtonState();

		void BeginRequest();
		void EndRequest();

		void BeginPrintCheck();
		void EndPrintCheck();

		void BeginEnableBillAcceptor();
		void EndEnableBillAcceptor();

		void BeginDisableBillAcceptor();
		void EndDisableBillAcceptor();

		/// <summary>
		/// The element here is itself named BeginSession, so the prefix doubles; EndEndSession
		/// below follows the same rule.
		/// </summary>
		void BeginBeginSession();
		void EndBeginSession();

		void BeginEndSession();
		void EndEndSession();

		void BeginScreen();
		void EndScreen();

		void BeginButton();
		void EndButton();

		void BeginClickEvent();
		void EndClickEvent();

		void BeginIncompleteEvent();
		void EndIncompleteEvent();

		void BeginCompleteEvent();
		void EndCompleteEvent();

		void BeginActivateEvent();
		void EndActivateEvent();

		void BeginDeactivateEvent();
		void EndDeactivateEvent();

		void BeginNumbox();
		void EndNumbox();

		void BeginNumpad();
		void EndNumpad();

		void BeginKeypadListener();
		void EndKeypadListener();

		void BeginBackgroundImage();
		void EndBackgroundImage();

		void BeginNormalImage();
		void EndNormalImage();

		void BeginPressedImage();
		void EndPressedImage();

		void BeginDisabledImage();
		void EndDisabledImage();

		void BeginCellImage();
		void EndCellImage();

		void BeginFont();
		void EndFont();

		void BeginTimer();
		void EndTimer();

		/// <summary>
		/// SetTimerStateParams holds the Name and IsEnabled values for this element, while
		/// AttributeEnabled delivers the flag only as text.
		/// </summary>
		void BeginSetTimerState();
		void EndSetTimerState();

		void BeginScanCode();
		void EndScanCode();

		void BeginBanner();
		void EndBanner();

		/// <summary>
		/// True and False are separate element pairs, so each branch of a condition gets its own
		/// Begin/End calls.
		/// </summary>
		void BeginIf();
		void EndIf();

		void BeginTrue();
		void EndTrue();

		void BeginFalse();
		void EndFalse();

		void BeginGenKey();
		void EndGenKey();

		void BeginTextBox();
		void EndTextBox();

		/// <summary>
		/// PercentAction takes a variable name and a value string, the same pair that
		/// AttributeVariable and AttributeValue can carry.
		/// </summary>
		void BeginPercent();
		void EndPercent();

		void BeginCompare();
		void EndCompare();

		void BeginParse();
		void EndParse();

		void BeginAcceptCard();
		void EndAcceptCard();

		void BeginChargeCard();
		void EndChargeCard();

		/// <summary>
		/// AttributeSuccessEvent and AttributeFailureEvent share their names with the event-name
		/// parameters of SimpleDeviceManager.Call.
		/// </summary>
		void BeginCallSimpleDevice();
		void EndCallSimpleDevice();

		void BeginLoadProperties();
		void EndLoadProperties();

		void BeginFormatString();
		void EndFormatString();

		#endregion

		#region Атрибуты

		/// <summary>
		/// Attribute methods take no element argument.
		/// </summary>
		void AttributeName(string val);
		void AttributeX(string val);
		void AttributeY(string val);
		void AttributeHeight(string val);
		void AttributeWidth(string val);
		void AttributeFirstScreen(string val);
		void AttributeFile(string val);
		void AttributeInitialValue(string val);
		void AttributeParameters(string val);
		void AttributeResult(string val);
		void AttributeVariable(string val);
		void AttributeEvent(string val);
		void AttributeValue(string val);
		void AttributeHandler(string val);
		void AttributeType(string val);
		void AttributeCellWidth(string val);
		void AttributeCellHeight(string val);
		void AttributeLength(string val);
		void AttributeAlignment(string val);
		void AttributeButtonWidth(string val);
		void AttributeButtonHeight(string val);
		void AttributeInputLength(string val);
		void AttributeIntervalPattern(string val);
		void AttributeBackgroundImage(string val);
		/// <summary>
		/// A boolean attribute arrives as a string like all the others; parsing it is left to the
		/// implementer.
		/// </summary>
		void AttributeEnabled(string val);
		void AttributeSize(string val);
		void AttributeColor(string val);
		void AttributeBold(string val);
		void AttributeItalic(string val);
		void AttributeTimeout(string val);

		/// <summary>
		/// Shift, Alt, Ctrl and Code match the arguments that InterfaceManager.KeyDown receives for
		/// a key press.
		/// </summary>
		void AttributeShift(string val);
		void AttributeAlt(string val);
		void AttributeCtrl(string val);
		void AttributeCode(string val);
		void AttributeInterval(string val);
		void AttributeCondition(string val);

		void AttributeHorizontalIndent(string val);
		void AttributeVerticalIndent(string val);
		void AttributeTemplate(string val);
		void AttributeForbiddenNominals(string val);
		void AttributeSuccessEvent(string val);
		void AttributeFailureEvent(string val);
	
		#endregion

	}
}
