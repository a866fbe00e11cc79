/*
 * Holds the sound name read for a PlaySound action. Clear resets it to empty so the object can be
 * refilled.
 */
using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Summary description for PlaySoundParams.
	/// </summary>
	internal class PlaySoundParams
	{
		string	soundName	= String.Empty;

		public PlaySoundParams()
		{
		}

		public void Clear()
		{
			soundName	= String.Empty;
		}

		public string SoundName
		{
			get
			{
				return soundName;
			}
			set
			{
				soundName	= value;
			}
		}
	}
}
