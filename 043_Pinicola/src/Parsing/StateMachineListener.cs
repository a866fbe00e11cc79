/*
 * Turns a stream of XML reader events into calls on one StateMachine. The constructor builds three
 * name-keyed tables of delegates bound to that machine's methods, and Subscribe attaches
 * OnAdapterEvent to an XmlReaderAdapter's event. Each event is routed by node type: an element
 * start calls the matching Begin method, an end element the matching End method, and an attribute
 * the matching Attribute method with the attribute's text. Names not in a table, and other node
 * types, are dropped without error. Attribute handlers receive only a value, so tying an attribute
 * to its element relies on state the state machine keeps between calls.
 */
using System;
using System.Collections;
using System.Xml;

namespace Pinicola.Parsing
{
	/// <summary>
	/// Keeps no parsing state of its own beyond the three tables; everything the handlers build
	/// goes into the private stateMachine.
	/// </summary>
	public class StateMachineListener
	{
		/// <summary>
		/// Created once in the constructor and shared by every delegate in the three tables, so
		/// events from every subscribed adapter feed the same machine; no member shown here hands
		/// it out.
		/// </summary>
		private StateMachine stateMachine;
		
		/// <summary>
		/// Maps an element name to a parameterless TagHandler that is invoked when the element
		/// opens; keys must match exactly, case included, because the Hashtable uses default string
		/// equality.
		/// </summary>
		private Hashtable beginTagsHandlers;
		/// <summary>
		/// Holds the same tag names as beginTagsHandlers, each bound to its End counterpart, so
		/// every tag that gets a Begin call can also get its closing call.
		/// </summary>
		private Hashtable endTagsHandlers;
		/// <summary>
		/// Maps an attribute name to an AttributeHandler that takes the raw value string. Being a
		/// separate table, an attribute such as "backgroundImage" does not clash with the
		/// "BackgroundImage" tag.
		/// </summary>
		private Hashtable attributesHandlers;
		
		/// <summary>
		/// Fills all tables up front. Hashtable.Add throws ArgumentException on a repeated key, so
		/// adding a duplicate name below makes construction fail rather than silently replacing a
		/// handler.
		/// </summary>
		public StateMachineListener()
		{
			beginTagsHandlers = new Hashtable();
			endTagsHandlers = new Hashtable();
			attributesHandlers = new Hashtable();

			// Must be created before the Add calls below, because each new
			// TagHandler(stateMachine.X) binds to this instance when it is created; assigning a
			// new machine to the field later would leave the tables calling the old one.
			stateMachine = new StateMachine();
			
			// Each entry pairs a tag name with the Begin method of the same stem; the two
			// exceptions are the RedrawControl and BeginSession entries further down.
			beginTagsHandlers.Add("Interface", new TagHandler(stateMachine.BeginInterface));			
			beginTagsHandlers.Add("Scripts", new TagHandler(stateMachine.BeginScripts));			
			beginTagsHandlers.Add("Resources", new TagHandler(stateMachine.BeginResources));			
			beginTagsHandlers.Add("Script", new TagHandler(stateMachine.BeginScript));			
			beginTagsHandlers.Add("Image", new TagHandler(stateMachine.BeginImage));			
			beginTagsHandlers.Add("Sound", new TagHandler(stateMachine.BeginSound));			
			beginTagsHandlers.Add("EventHandlers", new TagHandler(stateMachine.BeginEventHandlers));			
			beginTagsHandlers.Add("Handler", new TagHandler(stateMachine.BeginHandler));			
			beginTagsHandlers.Add("Set", new TagHandler(stateMachine.BeginSet));			
			beginTagsHandlers.Add("Add", new TagHandler(stateMachine.BeginAdd));			
			beginTagsHandlers.Add("Multiply", new TagHandler(stateMachine.BeginMultiply));			
			beginTagsHandlers.Add("PlaySound", new TagHandler(stateMachine.BeginPlaySound));			
			beginTagsHandlers.Add("Call", new TagHandler(stateMachine.BeginCall));			
			beginTagsHandlers.Add("ActivateScreen", new TagHandler(stateMachine.BeginActivateScreen));			
			beginTagsHandlers.Add("EnableBillAcceptor", new TagHandler(stateMachine.BeginEnableBillAcceptor));			
			beginTagsHandlers.Add("DisableBillAcceptor", new TagHandler(stateMachine.BeginDisableBillAcceptor));			
			// The tag is RedrawControl, but the method is BeginRedraw; the end table pairs it with
			// EndRedraw.
			beginTagsHandlers.Add("RedrawControl", new TagHandler(stateMachine.BeginRedraw));			
			beginTagsHandlers.Add("Request", new TagHandler(stateMachine.BeginRequest));			
			beginTagsHandlers.Add("PrintCheck", new TagHandler(stateMachine.BeginPrintCheck));			
			beginTagsHandlers.Add("SetButtonState", new TagHandler(stateMachine.BeginSetButtonState));			
			// The tag literally named BeginSession gets the usual Begin prefix added, hence
			// BeginBeginSession here and EndBeginSession in the end table.
			beginTagsHandlers.Add("BeginSession", new TagHandler(stateMachine.BeginBeginSession));			
			beginTagsHandlers.Add("EndSession", new TagHandler(stateMachine.BeginEndSession));			
			beginTagsHandlers.Add("Variable", new TagHandler(stateMachine.BeginVariable));
			beginTagsHandlers.Add("Screen", new TagHandler(stateMachine.BeginScreen));
			beginTagsHandlers.Add("Button", new TagHandler(stateMachine.BeginButton));
			beginTagsHandlers.Add("ClickEvent", new TagHandler(stateMachine.BeginClickEvent));
			beginTagsHandlers.Add("Numbox", new TagHandler(stateMachine.BeginNumbox));
			beginTagsHandlers.Add("Numpad", new TagHandler(stateMachine.BeginNumpad));
			beginTagsHandlers.Add("KeypadListener", new TagHandler(stateMachine.BeginKeypadListener));
			beginTagsHandlers.Add("BackgroundImage", new TagHandler(stateMachine.BeginBackgroundImage));
			beginTagsHandlers.Add("PressedImage", new TagHandler(stateMachine.BeginPressedImage));
			beginTagsHandlers.Add("NormalImage", new TagHandler(stateMachine.BeginNormalImage));
			beginTagsHandlers.Add("DisabledImage", new TagHandler(stateMachine.BeginDisabledImage));
			beginTagsHandlers.Add("CellImage", new TagHandler(stateMachine.BeginCellImage));
			beginTagsHandlers.Add("IncompleteEvent", new TagHandler(stateMachine.BeginIncompleteEvent));
			beginTagsHandlers.Add("CompleteEvent", new TagHandler(stateMachine.BeginCompleteEvent));
			beginTagsHandlers.Add("Font", new TagHandler(stateMachine.BeginFont));
			beginTagsHandlers.Add("ActivateEvent", new TagHandler(stateMachine.BeginActivateEvent));
			beginTagsHandlers.Add("DeactivateEvent", new TagHandler(stateMachine.BeginDeactivateEvent));
			beginTagsHandlers.Add("Timer", new TagHandler(stateMachine.BeginTimer));
			beginTagsHandlers.Add("SetTimerState", new TagHandler(stateMachine.BeginSetTimerState));
			beginTagsHandlers.Add("ScanCode", new TagHandler(stateMachine.BeginScanCode));
			beginTagsHandlers.Add("Banner", new TagHandler(stateMachine.BeginBanner));
			beginTagsHandlers.Add("If", new TagHandler(stateMachine.BeginIf));
			beginTagsHandlers.Add("True", new TagHandler(stateMachine.BeginTrue));
			beginTagsHandlers.Add("False", new TagHandler(stateMachine.BeginFalse));
			beginTagsHandlers.Add("GenKey", new TagHandler(stateMachine.BeginGenKey));
			beginTagsHandlers.Add("TextBox", new TagHandler(stateMachine.BeginTextBox));
			beginTagsHandlers.Add("Percent", new TagHandler(stateMachine.BeginPercent));
			beginTagsHandlers.Add("Compare", new TagHandler(stateMachine.BeginCompare));
			beginTagsHandlers.Add("Parse", new TagHandler(stateMachine.BeginParse));
			beginTagsHandlers.Add("AcceptCard", new TagHandler(stateMachine.BeginAcceptCard));
			beginTagsHandlers.Add("CallSimpleDevice", new TagHandler(stateMachine.BeginCallSimpleDevice));
			beginTagsHandlers.Add("ChargeCard", new TagHandler(stateMachine.BeginChargeCard));
			beginTagsHandlers.Add("LoadProperties", new TagHandler(stateMachine.BeginLoadProperties));
			beginTagsHandlers.Add("FormatString", new TagHandler(stateMachine.BeginFormatString));

			// End handlers are listed in a slightly different order from the begin handlers, which
			// does not affect lookup. When adding a tag, register it in both tables, or its end
			// element will be ignored.
			endTagsHandlers.Add("Interface", new TagHandler(stateMachine.EndInterface));			
			endTagsHandlers.Add("Scripts", new TagHandler(stateMachine.EndScripts));			
			endTagsHandlers.Add("Resources", new TagHandler(stateMachine.EndResources));			
			endTagsHandlers.Add("Script", new TagHandler(stateMachine.EndScript));			
			endTagsHandlers.Add("Image", new TagHandler(stateMachine.EndImage));			
			endTagsHandlers.Add("Sound", new TagHandler(stateMachine.EndSound));			
			endTagsHandlers.Add("EventHandlers", new TagHandler(stateMachine.EndEventHandlers));			
			endTagsHandlers.Add("Handler", new TagHandler(stateMachine.EndHandler));			
			endTagsHandlers.Add("Set", new TagHandler(stateMachine.EndSet));			
			endTagsHandlers.Add("Add", new TagHandler(stateMachine.EndAdd));			
			endTagsHandlers.Add("Multiply", new TagHandler(stateMachine.EndMultiply));			
			endTagsHandlers.Add("PlaySound", new TagHandler(stateMachine.EndPlaySound));			
			endTagsHandlers.Add("Call", new TagHandler(stateMachine.EndCall));			
			endTagsHandlers.Add("ActivateScreen", new TagHandler(stateMachine.EndActivateScreen));			
			endTagsHandlers.Add("EnableBillAcceptor", new TagHandler(stateMachine.EndEnableBillAcceptor));			
			endTagsHandlers.Add("DisableBillAcceptor", new TagHandler(stateMachine.EndDisableBillAcceptor));			
			endTagsHandlers.Add("RedrawControl", new TagHandler(stateMachine.EndRedraw));			
			endTagsHandlers.Add("Request", new TagHandler(stateMachine.EndRequest));			
			endTagsHandlers.Add("PrintCheck", new TagHandler(stateMachine.EndPrintCheck));			
			endTagsHandlers.Add("SetButtonState", new TagHandler(stateMachine.EndSetButtonState));			
			endTagsHandlers.Add("BeginSession", new TagHandler(stateMachine.EndBeginSession));			
			endTagsHandlers.Add("EndSession", new TagHandler(stateMachine.EndEndSession));			
			endTagsHandlers.Add("Variable", new TagHandler(stateMachine.EndVariable));
			endTagsHandlers.Add("Screen", new TagHandler(stateMachine.EndScreen));
			endTagsHandlers.Add("Button", new TagHandler(stateMachine.EndButton));
			endTagsHandlers.Add("ClickEvent", new TagHandler(stateMachine.EndClickEvent));
			endTagsHandlers.Add("Numbox", new TagHandler(stateMachine.EndNumbox));
			endTagsHandlers.Add("Numpad", new TagHandler(stateMachine.EndNumpad));
			endTagsHandlers.Add("KeypadListener", new TagHandler(stateMachine.EndKeypadListener));
			endTagsHandlers.Add("IncompleteEvent", new TagHandler(stateMachine.EndIncompleteEvent));
			endTagsHandlers.Add("CompleteEvent", new TagHandler(stateMachine.EndCompleteEvent));
			endTagsHandlers.Add("BackgroundImage", new TagHandler(stateMachine.EndBackgroundImage));
			endTagsHandlers.Add("PressedImage", new TagHandler(stateMachine.EndPressedImage));
			endTagsHandlers.Add("NormalImage", new TagHandler(stateMachine.EndNormalImage));
			endTagsHandlers.Add("DisabledImage", new TagHandler(stateMachine.EndDisabledImage));
			endTagsHandlers.Add("CellImage", new TagHandler(stateMachine.EndCellImage));
			endTagsHandlers.Add("Font", new TagHandler(stateMachine.EndFont));
			endTagsHandlers.Add("Timer", new TagHandler(stateMachine.EndTimer));
			endTagsHandlers.Add("ActivateEvent", new TagHandler(stateMachine.EndActivateEvent));
			endTagsHandlers.Add("DeactivateEvent", new TagHandler(stateMachine.EndDeactivateEvent));
			endTagsHandlers.Add("SetTimerState", new TagHandler(stateMachine.EndSetTimerState));
			endTagsHandlers.Add("ScanCode", new TagHandler(stateMachine.EndScanCode));
			endTagsHandlers.Add("Banner", new TagHandler(stateMachine.EndBanner));
			endTagsHandlers.Add("If", new TagHandler(stateMachine.EndIf));
			endTagsHandlers.Add("True", new TagHandler(stateMachine.EndTrue));
			endTagsHandlers.Add("False", new TagHandler(stateMachine.EndFalse));
			endTagsHandlers.Add("GenKey", new TagHandler(stateMachine.EndGenKey));
			endTagsHandlers.Add("TextBox", new TagHandler(stateMachine.EndTextBox));
			endTagsHandlers.Add("Percent", new TagHandler(stateMachine.EndPercent));
			endTagsHandlers.Add("Compare", new TagHandler(stateMachine.EndCompare));
			endTagsHandlers.Add("Parse", new TagHandler(stateMachine.EndParse));
			endTagsHandlers.Add("AcceptCard", new TagHandler(stateMachine.EndAcceptCard));
			endTagsHandlers.Add("CallSimpleDevice", new TagHandler(stateMachine.EndCallSimpleDevice));
			endTagsHandlers.Add("ChargeCard", new TagHandler(stateMachine.EndChargeCard));
			endTagsHandlers.Add("LoadProperties", new TagHandler(stateMachine.EndLoadProperties));
			endTagsHandlers.Add("FormatString", new TagHandler(stateMachine.EndFormatString));

			// Attribute names start with a lowercase letter, unlike tag names. Each handler
			// receives the attribute's value text exactly as the adapter supplies it; no
			// conversion is done here.
			attributesHandlers.Add("event", new AttributeHandler(stateMachine.AttributeEvent));			
			attributesHandlers.Add("file", new AttributeHandler(stateMachine.AttributeFile));			
			attributesHandlers.Add("firstScreen", new AttributeHandler(stateMachine.AttributeFirstScreen));			
			attributesHandlers.Add("height", new AttributeHandler(stateMachine.AttributeHeight));			
			attributesHandlers.Add("initialValue", new AttributeHandler(stateMachine.AttributeInitialValue));			
			attributesHandlers.Add("name", new AttributeHandler(stateMachine.AttributeName));			
			attributesHandlers.Add("parameters", new AttributeHandler(stateMachine.AttributeParameters));			
			attributesHandlers.Add("result", new AttributeHandler(stateMachine.AttributeResult));			
			attributesHandlers.Add("variable", new AttributeHandler(stateMachine.AttributeVariable));			
			attributesHandlers.Add("width", new AttributeHandler(stateMachine.AttributeWidth));			
			attributesHandlers.Add("x", new AttributeHandler(stateMachine.AttributeX));			
			attributesHandlers.Add("y", new AttributeHandler(stateMachine.AttributeY));			
			attributesHandlers.Add("value", new AttributeHandler(stateMachine.AttributeValue));			
			attributesHandlers.Add("handler", new AttributeHandler(stateMachine.AttributeHandler));			
			attributesHandlers.Add("type", new AttributeHandler(stateMachine.AttributeType));
			attributesHandlers.Add("cellWidth", new AttributeHandler(stateMachine.AttributeCellWidth));
			attributesHandlers.Add("cellHeight", new AttributeHandler(stateMachine.AttributeCellHeight));
			attributesHandlers.Add("length", new AttributeHandler(stateMachine.AttributeLength));
			attributesHandlers.Add("alignment", new AttributeHandler(stateMachine.AttributeAlignment));
			attributesHandlers.Add("buttonWidth", new AttributeHandler(stateMachine.AttributeButtonWidth));
			attributesHandlers.Add("buttonHeight", new AttributeHandler(stateMachine.AttributeButtonHeight));
			attributesHandlers.Add("inputLength", new AttributeHandler(stateMachine.AttributeInputLength));
			attributesHandlers.Add("intervalPattern", new AttributeHandler(stateMachine.AttributeIntervalPattern));
			attributesHandlers.Add("backgroundImage", new AttributeHandler(stateMachine.AttributeBackgroundImage));
			attributesHandlers.Add("enabled", new AttributeHandler(stateMachine.AttributeEnabled));
			attributesHandlers.Add("size", new AttributeHandler(stateMachine.AttributeSize));
			attributesHandlers.Add("color", new AttributeHandler(stateMachine.AttributeColor));
			attributesHandlers.Add("bold", new AttributeHandler(stateMachine.AttributeBold));
			attributesHandlers.Add("italic", new AttributeHandler(stateMachine.AttributeItalic));
			attributesHandlers.Add("timeout", new AttributeHandler(stateMachine.AttributeTimeout));
			attributesHandlers.Add("shift", new AttributeHandler(stateMachine.AttributeShift));
			attributesHandlers.Add("alt", new AttributeHandler(stateMachine.AttributeAlt));
			attributesHandlers.Add("ctrl", new AttributeHandler(stateMachine.AttributeCtrl));
			attributesHandlers.Add("code", new AttributeHandler(stateMachine.AttributeCode));
			attributesHandlers.Add("interval", new AttributeHandler(stateMachine.AttributeInterval));
			attributesHandlers.Add("condition", new AttributeHandler(stateMachine.AttributeCondition));
			attributesHandlers.Add("horizontalIndent", new AttributeHandler(stateMachine.AttributeHorizontalIndent));
			attributesHandlers.Add("verticalIndent", new AttributeHandler(stateMachine.AttributeVerticalIndent));
			attributesHandlers.Add("template", new AttributeHandler(stateMachine.AttributeTemplate));
			attributesHandlers.Add("forbiddenNominals", new AttributeHandler(stateMachine.AttributeForbiddenNominals));
			attributesHandlers.Add("successEvent", new AttributeHandler(stateMachine.AttributeSuccessEvent));
			attributesHandlers.Add("failureEvent", new AttributeHandler(stateMachine.AttributeFailureEvent));

		}
		/// <summary>
		/// Attaches OnAdapterEvent to the adapter's event. Calling this twice on the same adapter
		/// adds the handler twice, so every node would then be dispatched twice to the state
		/// machine.
		/// </summary>
		public void Subscribe(XmlAdapter.XmlReaderAdapter adapter)
		{
			adapter.XmlReaderAdapterEvent += new XmlAdapter.XmlReaderAdapter.XmlReaderAdapterEventHandler(OnAdapterEvent);
		}

		/// <summary>
		/// Removal works with a freshly created delegate because delegates compare equal when their
		/// target and method match; one call removes one earlier subscription.
		/// </summary>
		public void Unsubscribe(XmlAdapter.XmlReaderAdapter adapter)
		{
			adapter.XmlReaderAdapterEvent -= new XmlAdapter.XmlReaderAdapter.XmlReaderAdapterEventHandler(OnAdapterEvent);
		}

		/// <summary>
		/// Public and shaped to the adapter's handler signature. It can also be called directly
		/// with hand-built event args to drive the state machine without a reader.
		/// </summary>
		public void OnAdapterEvent(XmlAdapter.XmlReaderAdapterEventArgs e)
		{
			// Only Element, EndElement and Attribute nodes reach a handler; any other node type,
			// such as text or comments, falls through the switch and is ignored. For example,
			// <Timer interval="5"/> produces a BeginTimer call and an AttributeInterval("5") call,
			// and an EndTimer call only if the adapter also raises an EndElement for it.
			switch (e.nodeType)
			{
				case XmlNodeType.Element:
					CallBeginMethod(e.nodeName);
					break;
				case XmlNodeType.EndElement:
					CallEndMethod(e.nodeName);
					break;
				// For attributes, nodeValue carries the text. For elements it is not passed on, so
				// only an element's name matters here.
				case XmlNodeType.Attribute:
					CallAttributeMethod(e.nodeName, e.nodeValue);
					break;
			}
		}

		/// <summary>
		/// Looks up the element name and invokes its Begin delegate. An unknown tag is skipped
		/// silently, so a misspelt tag in the XML produces no error and no state change.
		/// </summary>
		private void CallBeginMethod(string name)
		{
			// handle any begin-tag
			if(beginTagsHandlers.ContainsKey(name))
			{
				((TagHandler)beginTagsHandlers[name])();
			}
		}

		/// <summary>
		/// Performs the same lookup against the end table. An unknown end tag is likewise ignored,
		/// so the state machine is never called for it.
		/// </summary>
		private void CallEndMethod(string name)
		{
			// handle xml end-tag
			if(endTagsHandlers.ContainsKey(name))
			{
				((TagHandler)endTagsHandlers[name])();
			}
		}

		/// <summary>
		/// Passes the value unchanged to the matching Attribute method. The owning element is not
		/// passed, so the same attribute name, such as "name" on a Screen or on a Button, always
		/// goes to the single AttributeName method.
		/// </summary>
		private void CallAttributeMethod(string name, string val)
		{
			// handle xml attribute
			if(attributesHandlers.ContainsKey(name))
			{
				((AttributeHandler)attributesHandlers[name])(val);
			}
		}

		/// <summary>
		/// Every Attribute method bound in the constructor must match this signature: one string
		/// in, nothing returned.
		/// </summary>
		private delegate void AttributeHandler(string val);

		/// <summary>
		/// Every Begin and End method must match this signature. It takes no arguments, so those
		/// methods must rely entirely on the state machine's own state to know their context.
		/// </summary>
		private delegate void TagHandler();
	}
}
