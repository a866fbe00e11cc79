/*
 * Parser state for the resources node: it builds nothing itself and only turns the opening image
 * and sound tags, and its own closing tag, into the matching machine events for the event sink.
 */
using System.Reflection;

using log4net;

namespace Pinicola.Parsing.States
{
	internal class ResourcesState : State, IStateMachine
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public ResourcesState(IEventSink eventSink, Pinicola.Parsing.DataModel.StateMachineData data) : base(eventSink, data) {}

		/// <summary>
		/// These events are static, so every ResourcesState instance casts the same three objects,
		/// one per transition.
		/// </summary>
		public static readonly MachineEvent endTagResourcesEvent = new MachineEvent("endTagResources"); 
		public static readonly MachineEvent tagImageEvent = new MachineEvent("tagImage"); 
		public static readonly MachineEvent tagSoundEvent = new MachineEvent("tagSound");

		#region Overriding parent members
		/// <summary>
		/// Действия по окончанию обработки узла interface.resources.
		/// </summary>
		public override void EndResources()
		{
			eventSink.CastEvent(endTagResourcesEvent);
		}

		public override void BeginImage()
		{
			eventSink.CastEvent(tagImageEvent);
		}

		public override void BeginSound()
		{
			eventSink.CastEvent(tagSoundEvent);
		}
		#endregion
	}
}
