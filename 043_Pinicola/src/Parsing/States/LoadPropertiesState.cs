/*
 * Parser state for a load-properties element. Its file attribute is saved in data.LoadProperties.
 * The closing tag builds the load-properties action from that data and then casts
 * endTagLoadProperties to the event sink.
 */
using log4net;
using System.Reflection;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Summary description for LoadPropertiesState.
	/// </summary>
	class LoadPropertiesState : State
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public static readonly MachineEvent endTagLoadPropertiesEvent = 
				new MachineEvent("endTagLoadProperties");

		#region Constructors & Destructor

		public LoadPropertiesState(IEventSink eventSink, StateMachineData data) : 
			base(eventSink, data)
		{
		}

		#endregion

		#region States

		public override void EndLoadProperties()
		{
			log.Debug("Создание звука.");
			// The action is built before the event is cast, while data.LoadProperties still holds
			// this element's file.
			CreateLoadPropertiesAction();
			eventSink.CastEvent(endTagLoadPropertiesEvent);
		}

		/// <summary>
		/// The file text is stored exactly as given, with no check made here.
		/// </summary>
		public override void AttributeFile(string val)
		{
			log.Debug("Присвоение параметра LoadProperties.File");
			data.LoadProperties.File = val;
		}

		#endregion
	}
}
