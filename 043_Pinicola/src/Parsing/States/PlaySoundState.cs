/*
 * Parser state for a PlaySound tag: the name attribute becomes data.PlaySound.SoundName, and the
 * closing tag calls CreatePlaySoundAction before casting endTagPlaySound.
 */
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;
using log4net;

namespace Pinicola.Parsing.States
{
	internal class PlaySoundState : State
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public PlaySoundState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{
		}

		public override void EndPlaySound()
		{
			CreatePlaySoundAction();
			eventSink.CastEvent(endTagPlaySoundEvent);
		}

		#region MachineEvents

		public static readonly MachineEvent endTagPlaySoundEvent = new MachineEvent("endTagPlaySound");

		#endregion

		public override void AttributeName(string val)
		{
			if(log.IsDebugEnabled) 
			{
				log.Debug("Присвоение параметра PlaySound.Name");
			}
			// The tag's name attribute lands in the SoundName field, and the string is stored
			// without any parsing or validation.
			data.PlaySound.SoundName = val; 
		}
	}
}
