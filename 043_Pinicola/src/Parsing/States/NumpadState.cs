/*
 * Parser state inside a Numpad element. Attributes are written into data.Numpad, numeric ones
 * through ToInt so that bad text becomes a ParsingException naming the attribute. Each child tag
 * for an image or an event casts its own MachineEvent, which the machine maps to the state for
 * that tag. The closing tag builds the numpad from the collected values and then casts the event
 * that leaves.
 */
using System;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние парсера для разметки Numpad: положение, размеры, размеры кнопок, переменная,
	/// длина ввода, изображения и события.
	/// </summary>
	internal class NumpadState : State
	{
		public NumpadState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{ }

		public override void EndNumpad()
		{
			// CreateNumpad runs before the end event, while the machine is still in this state and
			// data.Numpad still holds this element's values.
			CreateNumpad();
			eventSink.CastEvent(endTagNumpadEvent);
		}

		public override void BeginBackgroundImage()
		{
			eventSink.CastEvent(tagBackgroundImageEvent);
		}

		public override void BeginNormalImage()
		{
			eventSink.CastEvent(tagNormalImageEvent);
		}

		public override void BeginPressedImage()
		{
			eventSink.CastEvent(tagPressedImageEvent);
		}

		public override void BeginDisabledImage()
		{
			eventSink.CastEvent(tagDisabledImageEvent);
		}

		public override void BeginClickEvent()
		{
			eventSink.CastEvent(tagClickEventEvent);
		}

		public override void BeginIncompleteEvent()
		{
			eventSink.CastEvent(tagIncompleteEventEvent);
		}

		public override void BeginCompleteEvent()
		{
			eventSink.CastEvent(tagCompleteEventEvent);
		}

		public override void AttributeName(string val)
		{
			data.Numpad.Name = val;
		}

		public override void AttributeVariable(string val)
		{
			data.Numpad.Variable = val;
		}

		public override void AttributeX(string val)
		{
			data.Numpad.X = ToInt(val, "x");
		}

		public override void AttributeY(string val)
		{
			data.Numpad.Y = ToInt(val, "y");
		}

		public override void AttributeWidth(string val)
		{
			data.Numpad.Width = ToInt(val, "width");
		}

		public override void AttributeHeight(string val)
		{
			data.Numpad.Height = ToInt(val, "height");
		}

		public override void AttributeInputLength(string val)
		{
			data.Numpad.InputLength = ToInt(val, "inputLength");
		}

		public override void AttributeButtonWidth(string val)
		{
			data.Numpad.ButtonWidth = ToInt(val, "buttonWidth");
		}

		public override void AttributeButtonHeight(string val)
		{
			data.Numpad.ButtonHeight = ToInt(val, "buttonHeight");
		}

		/// <summary>
		/// Convert.ToInt32 on a string uses the current culture and gives 0 for null; "12.5" or
		/// "abc" raise FormatException and "99999999999" raises OverflowException, and both are
		/// rewrapped here with the attribute name.
		/// </summary>
		private static int ToInt(string val, string attribute)
		{
			try
			{
				return Convert.ToInt32(val);
			}
			catch(FormatException e)
			{
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры " + attribute + ".", e);
			}
			catch(OverflowException e)
			{
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры " + attribute + ".", e);
			}
		}

		/// <summary>
		/// Each event is a single static instance, and MachineEvent does not override Equals or
		/// GetHashCode, so CastEvent finds an edge only when the same instance was passed to
		/// AddEdge.
		/// </summary>
		public static readonly MachineEvent endTagNumpadEvent = new MachineEvent("endTagNumpad");
		public static readonly MachineEvent tagBackgroundImageEvent = new MachineEvent("tagBackgroundImage");
		public static readonly MachineEvent tagNormalImageEvent = new MachineEvent("tagNormalImage");
		public static readonly MachineEvent tagPressedImageEvent = new MachineEvent("tagPressedImage");
		public static readonly MachineEvent tagDisabledImageEvent = new MachineEvent("tagDisabledImage");
		public static readonly MachineEvent tagClickEventEvent = new MachineEvent("tagClickEvent");
		public static readonly MachineEvent tagIncompleteEventEvent = new MachineEvent("tagIncompleteEvent");
		public static readonly MachineEvent tagCompleteEventEvent = new MachineEvent("tagCompleteEvent");
	}
}
