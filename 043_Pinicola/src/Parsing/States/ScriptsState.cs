namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Определяет состояние автомата, при котором производится разбор
    /// тэгов скриптов.
    /// Список принятых тэгов:
    /// Начальное состояние -> Scripts (EventScripts)
    /// Scripts -> Script (BeginScript)
    /// Scripts -> Начальное состояние (EndScripts)
    /// </summary>
    class ScriptsState : State
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructor

        public ScriptsState(IEventSink eventSink,
            Pinicola.Parsing.DataModel.StateMachineData data)
            : base(eventSink, data)
        {
        }

        #endregion

        #region Begin Tags Methods

        /// <summary>
        /// Тэг </Scripts>
        /// </summary>
        public static readonly MachineEvent endTagScriptsEvent =
            new MachineEvent("endTagScripts");

        /// <summary>
        /// Тэг <Script>
        /// </summary>
        public static readonly MachineEvent tagScriptEvent =
            new MachineEvent("tagScript");

        /// <summary>
        /// The closing &lt;/Scripts&gt; tag returns the machine to the initial state. Nothing in
        /// data is changed here.
        /// </summary>
        public override void EndScripts()
        {
            eventSink.CastEvent(endTagScriptsEvent);
        }

        /// <summary>
        /// The &lt;Script&gt; tag moves the machine to the Script state. This state only casts
        /// events and never writes to data.
        /// </summary>
        public override void BeginScript()
        {
            eventSink.CastEvent(tagScriptEvent);
        }

        #endregion
    }
}
