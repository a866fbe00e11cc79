/*
 * Parser state for a keypad listener element: Name and Variable are stored as given in the shared
 * data.KeypadListener, while X, Y, Width, Height and InputLength are parsed as integers. Format or
 * overflow failures are rethrown as ParsingException. Opening a nested click, incomplete or
 * complete event element only raises the matching tag event on the sink. Closing the listener
 * creates it from the collected data before raising endTagKeypadListener.
 */
using System;
using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class KeypadListenerState : State
	{
		public KeypadListenerState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{	
		}
		
		/// <summary>
		/// Creation comes before the end event, so the listener is built while data.KeypadListener
		/// still holds this element's attributes.
		/// </summary>
		public override void EndKeypadListener()
		{
			CreateKeypadListener();
			eventSink.CastEvent(endTagKeypadListenerEvent);
		}
		
		/// <summary>
		/// None of the three Begin handlers touch data; they only report which nested event element
		/// was opened.
		/// </summary>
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
			// Logging is guarded by IsDebugEnabled, so Debug is called only when debug output is
			// on.
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра KeypadListener.Name");
				
			data.KeypadListener.Name = val;
		}
		
		public override void AttributeVariable(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра KeypadListener.Variable");
				
			data.KeypadListener.Variable = val;
		}
		
		public override void AttributeX(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра KeypadListener.X");
				
			try {
				// A null value converts to 0 without an exception, while "12.5" fails with
				// FormatException and is reported as a bad x parameter.
				data.KeypadListener.X = Convert.ToInt32(val);
			} catch (System.FormatException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры x.", e);
			} catch (System.OverflowException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры x.", e);
			}
		}
		
		public override void AttributeY(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug
					("Присвоение параметра KeypadListener.Y");
				
			try {
				data.KeypadListener.Y = Convert.ToInt32(val);
			} catch (System.FormatException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры y.", e);
			} catch (System.OverflowException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры y.", e);
			}
		}
		
		public override void AttributeWidth(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра KeypadListener.Width");
				
			try {
				data.KeypadListener.Width = Convert.ToInt32(val);
			} catch (System.FormatException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры width.", e);
			} catch (System.OverflowException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры width.", e);
			}
		}
		
		public override void AttributeHeight(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug
					("Присвоение параметра KeypadListener.Height");
				
			try {
				data.KeypadListener.Height = Convert.ToInt32(val);
			} catch (System.FormatException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры height.", e);
			} catch (System.OverflowException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры height.", e);
			}
		}
		
		public override void AttributeInputLength(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра KeypadListener.InputLength");
				
			try {
				// The error message calls the attribute length, while the value is stored in
				// InputLength.
				data.KeypadListener.InputLength = Convert.ToInt32(val);
			} catch (System.FormatException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры length.", e);
			} catch (System.OverflowException  e) {
				throw new ParsingException("Неправильно задан параметр цифровой клавиатуры length.", e);
			}
		}
		
		/// <summary>
		/// The logger is keyed to this class type, and the events below are static and shared by
		/// all instances.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		public static readonly MachineEvent tagClickEventEvent = new MachineEvent("tagClickEvent");
		public static readonly MachineEvent tagIncompleteEventEvent = new MachineEvent("tagIncompleteEvent");
		public static readonly MachineEvent tagCompleteEventEvent = new MachineEvent("tagCompleteEvent");
		public static readonly MachineEvent endTagKeypadListenerEvent = new MachineEvent("endTagKeypadListener");
	}
}
