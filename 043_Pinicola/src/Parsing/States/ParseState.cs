/*
 * Collects Template and Value for a parse action into the shared data.Parse, storing both strings
 * unchecked. On the closing tag it creates the parse action through the base class and then raises
 * endTagParse.
 */
using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, обрабатывающее подстановку значения в шаблон.
	/// </summary>
	internal class ParseState : State
	{
		public ParseState(IEventSink eventsink, StateMachineData data) : base(eventsink, data)
		{
			
		}
		
		/// <summary>
		/// The action is created before the event is raised, so it is built from this element's
		/// attributes.
		/// </summary>
		public override void EndParse()
		{
			CreateParseAction();
			eventSink.CastEvent(endTagParseEvent);
		}
		
		public override void AttributeTemplate(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра Template");
				
			data.Parse.Template = val;
		}
		
		public override void AttributeValue(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра Value");
				
			data.Parse.Value = val;
		}
		
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public static readonly MachineEvent endTagParseEvent = new MachineEvent("endTagParse");
	}
}
