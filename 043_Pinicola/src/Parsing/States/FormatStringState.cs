/*
 * Parser state for the FormatString tag. Each attribute handler writes its string into
 * data.FormatString of the StateMachineData passed to the constructor. The end tag turns those
 * values into an action and then signals endTagFormatString. The attributes must arrive before
 * EndFormatString, because the action is built from whatever FormatString holds at that moment.
 */
namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Определяет состояние автомата, при котором производится разбор
    /// тэга форматирования строки.
    /// IMPORT
    /// <FormatString variable="inputName" template="templateName" value=""/>
    /// </summary>
    class FormatStringState : State
    {
        /// <summary>
        /// The logger is named after the declaring type, which it finds by reflection, so the line
        /// does not have to spell out the class name.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructor
        public FormatStringState(IEventSink eventSink,
            Pinicola.Parsing.DataModel.StateMachineData data)
            : base(eventSink, data)
        {
        }

        #endregion

        #region Override

        public static readonly MachineEvent endTagFormatStringEvent =
            new MachineEvent("endTagFormatString");

        public override void EndFormatString()
        {
            CreateFormatStringAction();
            eventSink.CastEvent(endTagFormatStringEvent);
        }

        public override void AttributeVariable(string val)
        {
            log.Debug("Присвоение параметра FormatString.Variable");

            data.FormatString.VariableName = val;
        }

        public override void AttributeTemplate(string val)
        {
            log.Debug("Присвоение параметра FormatString.Variable");

            data.FormatString.Template = val;
        }

        public override void AttributeValue(string val)
        {
            log.Debug("Присвоение параметра Set.Value");

            data.FormatString.Value = val;
        }

        #endregion
    }
}
