/*
 * Collects the string constants for the interface macro markup. The element names come first,
 * grouped as top-level sections, macro commands, language elements, graphical controls with their
 * event and image sub-elements, and service commands. The lowercase attribute names follow. The
 * class is abstract and holds only const fields, so it is never instantiated and each value is
 * read as Constants.strName. Because each value is const, it is copied into the code that uses it
 * at compile time, so after a change any other assembly that reads it must be rebuilt.
 */
namespace Pinicola.Parsing
{
	/// <summary>
	/// Содержит константные значения обрабатываемые парсером
	/// </summary>
	abstract class Constants
	{
		#region Elements
		// названия элементов для макро-разметки интерфейса

		//Основные
		public const string strInterface = "Interface";
		
		/// <summary>
		/// The plural container names Scripts, Resources and EventHandlers differ from their item
		/// names Script, Image, Sound and Handler, so each level of nesting has its own constant.
		/// </summary>
		public const string strScripts = "Scripts";
		public const string strResources = "Resources";
		
		public const string strScript = "Script";
		public const string strImage = "Image";
		public const string strSound = "Sound";
		
		public const string strEventHandlers = "EventHandlers";
		public const string strHandler = "Handler";
		
		// макро-команды
		public const string strSet = "Set";
		public const string strAdd = "Add";
		public const string strMultiply = "Multiply";
		public const string strPlaySound = "PlaySound";
		
		public const string strCall = "Call";
		public const string strActivateScreen = "ActivateScreen";
		
		public const string strEnableBillAcceptor = "EnableBillAcceptor";
		public const string strDisableBillAcceptor = "DisableBillAcceptor";
		/// <summary>
		/// The constant is named strRedraw, but the text it holds is RedrawControl; the value, not
		/// the field name, is what appears in the markup.
		/// </summary>
		public const string strRedraw = "RedrawControl";
		public const string strRequest = "Request";
		public const string strPrintCheck = "PrintCheck";
		public const string strSetButtonState = "SetButtonState";
		public const string strBeginSession = "BeginSession";
		public const string strEndSession = "EndSession";
		
		// специальные константы
		public const string strVariable = "Variable";
		
		// графические компоненты
		public const string strScreen = "Screen";
		
		// активные (кликабельные) графические компоненты
		public const string strButton = "Button";
		/// <summary>
		/// Element names in this region start with a capital letter, while the attribute names
		/// below are lowercase camel case. BackgroundImage and backgroundImage differ only in that
		/// first letter and are separate constants.
		/// </summary>
		public const string strClickEvent = "ClickEvent";
		public const string strNumbox = "Numbox";
		public const string strNumpad = "Numpad";
		public const string strIncompleteEvent = "IncompleteEvent";
		public const string strCompleteEvent = "CompleteEvent";
		public const string strActivateEvent = "ActivateEvent";
		public const string strDeactivateEvent = "DeactivateEvent";
		public const string strBackgroundImage = "BackgroundImage";
		public const string strDisabledImage = "DisabledImage";
		public const string strNormalImage = "NormalImage";
		public const string strPressedImage ="PressedImage";
		public const string strCellImage = "CellImage";
		public const string strFont = "Font";
		public const string strTimer = "Timer";
		public const string strSetTimerState = "SetTimerState";
		public const string strScanCode = "ScanCode";

		public const string strBanner = "Banner";
		
		// элементы макро-языка
		public const string strIf = "If";
		public const string strTrue = "True";
		public const string strFalse = "False";
		public const string strGenKey = "GenKey";
		public const string strTextBox = "TextBox";
		
		public const string strPercent = "Percent";
		
		public const string strCompare = "Compare";
		public const string strParse = "Parse";
		
		// service constanats
		public const string strAcceptCard = "AcceptCard";
		/// <summary>
		/// The attributes name, parameters, successEvent and failureEvent defined below use the
		/// same words as the four constructor parameters of CallSimpleDeviceAction, which resolves
		/// all four at run time.
		/// </summary>
		public const string strCallSimpleDevice = "CallSimpleDevice";
		public const string strChargeCard = "ChargeCard";
		public const string strLoadProperties = "LoadProperties";
		public const string strFormatString = "FormatString";
		public const string strKeypadListener = "KeypadListener";
		#endregion
		
		#region Attributes
		
		// имена атрибутов используемых
		
        public const string strAttributeEvent = "event";

		public const string strAttributeFile = "file";
		public const string strAttributeFirstScreen = "firstScreen";
		public const string strAttributeHeight = "height";
		public const string strAttributeInitialValue = "initialValue";
		public const string strAttributeName = "name";
		public const string strAttributeParameters = "parameters";
		public const string strAttributeResult = "result";
		public const string strAttributeVariable = "variable";
		public const string strAttributeWidth = "width";
		public const string strAttributeX = "x";
		public const string strAttributeY = "y";
		public const string strAttributeEnabled = "enabled";
		public const string strAttributeValue = "value";
		/// <summary>
		/// This is the lowercase attribute handler; the capitalised element text Handler is
		/// strHandler, a different constant.
		/// </summary>
		public const string strAttributeHandler = "handler";
		public const string strAttributeType = "type";
		public const string strAttributeProvider = "provider";
		/// <summary>
		/// phone_number is the only attribute written with an underscore instead of camel case, so
		/// it must be spelled exactly this way.
		/// </summary>
		public const string strAttributePhoneNumber = "phone_number";
		public const string strAttributeSum = "sum";
		public const string strAttributeCellWidth = "cellWidth";
		public const string strAttributeCellHeight = "cellHeight";
		public const string strAttributeLength = "length";
		public const string strAttributeAlignment = "alignment";
		public const string strAttributeButtonWidth = "buttonWidth";
		public const string strAttributeButtonHeight = "buttonHeight";
		public const string strAttributeInputLength = "inputLength";
		public const string strAttributeIntervalPattern = "intervalPattern";
		public const string strAttributeBackgroundImage = "backgroundImage";
		public const string strAttributeColor = "color";
		public const string strAttributeSize = "size";
		public const string strAttributeItalic = "italic";
		public const string strAttributeBold = "bold";
		public const string strAttributeTimeout = "timeout";
		public const string strAttributeShift = "shift";
		public const string strAttributeAlt = "alt";
		public const string strAttributeCtrl = "ctrl";
		public const string strAttributeCode = "code";
		public const string strAttributeInterval = "interval";
		public const string strAttributeCondition = "condition";
		public const string strAttributeHorizontalIndent = "horizontalIndent";
		public const string strAttributeVerticalIndent = "verticalIndent";
		public const string strAttributeTemplate = "template";
		public const string strAttributeForbiddenNominals = "forbiddenNominals";
		/// <summary>
		/// These two names parallel the SuccessEventName and FailureEventName properties carried by
		/// RequestAttributes and SimpleDeviceAttributes.
		/// </summary>
		public const string strAttributeSuccessEvent = "successEvent";
		public const string strAttributeFailureEvent = "failureEvent";
		
		#endregion
    }
}
