/*
 * Plays a named sound when the action runs: the stored name has its tokens replaced through the
 * variable manager, is looked up in the sound manager, and a name with no sound raises
 * ExecutionException.
 */
using System;
using System.Reflection;
using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие PlaySound: проигрывает звук из ресурсов.
	/// </summary>
	internal class PlaySoundAction : Action
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private string soundName;

		public PlaySoundAction(string soundName)
		{
			this.soundName = soundName;
		}

		public override void DoAction()
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие PlaySoundAction для звука " + soundName + ".");
			}

			// Tokens are replaced on every run, so the sound chosen can change with variable
			// values.
			string name = Manager.Instance.VariableManager.ReplaceTokens(soundName);
			Visualization.Sound sound = Manager.Instance.SoundManager.GetSound(name);
			if(sound == null)
			{
				throw new ExecutionException("Не найден звук с именем '" + name + "'.");
			}
			sound.Play();
		}
	}
}
