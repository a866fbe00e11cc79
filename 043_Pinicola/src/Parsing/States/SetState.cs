/*
 * Three parser states handle the Set, PressedImage and Button markup elements. Each state copies
 * attribute strings into its part of the shared StateMachineData, converting Button's numeric and
 * boolean attributes and turning bad input into ParsingException. Begin and end callbacks are
 * answered by casting a static MachineEvent through the IEventSink given to the constructor. At
 * the end of Set and Button, base-class helpers first turn the collected data into an action or a
 * button, and only then is the end event cast.
 */
using Pinicola.Parsing.DataModel;
using log4net;
using System;
using System.Reflection;

namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Состояние парсера для разметки Set.
    /// </summary>
    class SetState : State
    {
        /// <summary>
        /// Inside a static field initializer the current method is the type's static constructor,
        /// so DeclaringType is SetState and the logger is named after this class.
        /// </summary>
        private static readonly ILog log = 
           LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A single shared instance per class, passed to the event sink whenever the closing Set
        /// tag is reached.
        /// </summary>
        public static readonly MachineEvent endTagSetEvent =
            new MachineEvent("endTagSet");

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="eventSink">Обработчик передачи событий.</param>
        /// <param name="data">Данные после разбора разметки.</param>
        public SetState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        { }

        /// <summary>
        /// CreateSetAction is called before the end event is cast, so it works on data.Set as
        /// filled by this element's attribute callbacks.
        /// </summary>
        public override void EndSet()
        {
            CreateSetAction();
            eventSink.CastEvent(endTagSetEvent);
        }

        /// <summary>
        /// The raw string is stored unchanged; a repeated attribute simply overwrites the earlier
        /// value.
        /// </summary>
        public override void AttributeVariable(string val)
        {
            log.Debug("Присвоение параметра Set.Variable");
            data.Set.VariableName = val;
        }
        public override void AttributeValue(string val)
        {
            log.Debug("Присвоение параметра Set.Value");
            data.Set.Value = val;
        }
    }

    /// <summary>
    /// Состояние парсера для разметки PressedImage.
    /// </summary>
    class NumpadPressedImageState : State
    {
        /// <summary>
        /// The same static-initializer rule names this logger after NumpadPressedImageState.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public static readonly MachineEvent endTagPressedImageEvent =
            new MachineEvent("endTagPressedImage");

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="eventSink">Обработчик передачи событий.</param>
        /// <param name="data">Данные после разбора разметки</param>
        public NumpadPressedImageState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        { }

        /// <summary>
        /// Unlike Set and Button, nothing is built here; the name stays in data.PressedImage and
        /// only the end event is cast.
        /// </summary>
        public override void EndPressedImage()
        {
            eventSink.CastEvent(endTagPressedImageEvent);
        }
        public override void AttributeName(string val)
        {
            log.Debug("Присвоение параметра PressedImage.Name");
            data.PressedImage.Name = val;
        }
    }

    /// <summary>
    /// Состояние парсера для разметки Button.
    /// </summary>
    class ButtonState : State
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Along with the end event, there is one event for each child element a Button can
        /// contain, and each Begin callback below casts the matching one.
        /// </summary>
        public static readonly MachineEvent endTagButtonEvent =
            new MachineEvent("endTagButton");
        public static readonly MachineEvent tagNormalImageEvent =
            new MachineEvent("tagNormalImage");
        public static readonly MachineEvent tagPressedImageEvent =
            new MachineEvent("tagPressedImage");
        public static readonly MachineEvent tagDisabledImageEvent =
            new MachineEvent("tagDisabledImage");
        public static readonly MachineEvent tagClickEventEvent =
            new MachineEvent("tagClickEvent");
        public static readonly MachineEvent tagScanCodeEvent =
            new MachineEvent("tagScanCode");

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="eventSink">Обработчик передачи событий.</param>
        /// <param name="data">Данные после разбора разметки.</param>
        public ButtonState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        { }

        /// <summary>
        /// CreateButton runs before endTagButtonEvent is cast, so it sees the attributes already
        /// stored in data.Button.
        /// </summary>
        public override void EndButton()
        {
            CreateButton();
            eventSink.CastEvent(endTagButtonEvent);
        }

        /// <summary>
        /// The child tag is not parsed here; this only announces it through the event sink.
        /// </summary>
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
        public override void BeginScanCode()
        {
            eventSink.CastEvent(tagScanCodeEvent);
        }

        public override void AttributeName(string val)
        {
            log.Debug("Присвоение параметра Button.Name");
            data.Button.Name = val;
        }
        /// <summary>
        /// The IsDebugEnabled check skips the Debug call when debug logging is off.
        /// </summary>
        public override void AttributeX(string val)
        {
            if (log.IsDebugEnabled)
                log.Debug("Присвоение параметра Button.X");
            try
            {
                // Convert.ToInt32 parses with the current culture: "42" gives 42, null gives 0,
                // "4.2" throws FormatException and "3000000000" throws OverflowException. Both
                // failures are rewrapped below as ParsingException, with the original as the inner
                // exception.
                data.Button.X = Convert.ToInt32(val);
            }
            catch (FormatException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки x.", e);
            }
            catch (OverflowException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки x.", e);
            }
        }
        public override void AttributeY(string val)
        {
            if (log.IsDebugEnabled)
                log.Debug("Присвоение параметра Button.Y");
            try
            {
                data.Button.Y = Convert.ToInt32(val);
            }
            catch (FormatException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки y.", e);
            }
            catch (OverflowException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки y.", e);
            }
        }
        /// <summary>
        /// The parsing and error rules are the same as for X; a negative value such as "-5" parses
        /// and is stored as is.
        /// </summary>
        public override void AttributeHeight(string val)
        {
            if (log.IsDebugEnabled)
                log.Debug("Присвоение параметра Button.Height");
            try
            {
                data.Button.Height = Convert.ToInt32(val);
            }
            catch (FormatException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки Height.", e);
            }
            catch (OverflowException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки Height.", e);
            }
        }
        public override void AttributeWidth(string val)
        {
            if (log.IsDebugEnabled)
                log.Debug("Присвоение параметра Button.Width");
            try
            {
                // The value goes into the Widht property of data.Button.
                data.Button.Widht = Convert.ToInt32(val);
            }
            catch (FormatException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки width.", e);
            }
            catch (OverflowException e)
            {
                throw new ParsingException("Неправильно задан параметр кнопки width.", e);
            }
        }
        public override void AttributeEnabled(string val)
        {
            if (log.IsDebugEnabled)
                log.Debug("Присвоение параметра Enabled");
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case with surrounding
                // spaces, and null gives false. Other text such as "1" or "yes" throws
                // FormatException, which becomes a ParsingException.
                data.Button.Enabled = Convert.ToBoolean(val);
            }
            catch (FormatException e)
            {
                throw new ParsingException("Неправильно задано значение параметра Enabled.", e);
            }
        }
    }
}
