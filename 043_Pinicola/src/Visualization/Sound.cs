/*
 * Plays a WAV file through the Windows winmm PlaySound function. The constructor checks that the
 * file exists and throws ArgumentException if it doesn't, so a constructed object always holds a
 * path. Play starts playback asynchronously with the file-name flag and returns at once. With
 * NOWAIT set, it also does not wait when the sound driver is busy.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;

using log4net;

namespace Pinicola.Visualization
{
	/// <summary>
	/// Класс для воспроизведения звуков
	/// </summary>
	public class Sound
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#region Nested types

		/// <summary>
		/// Типы воспроизведения WAV-файлов в PlaySound()
		/// </summary>
		public enum SND
		{
			SND_SYNC		= 0x0000,
			SND_ASYNC		= 0x0001,
			SND_NODEFAULT	= 0x0002,
			SND_MEMORY		= 0x0004,
			SND_LOOP		= 0x0008,
			SND_NOSTOP		= 0x0010,
			SND_NOWAIT		= 0x00002000,
			SND_ALIAS		= 0x00010000,
			SND_ALIAS_ID	= 0x00110000,
			SND_FILENAME	= 0x00020000,
			SND_RESOURCE	= 0x00040004,
			SND_PURGE		= 0x0040,
			SND_APPLICATION	= 0x0080,
		}

		#endregion // Nested types

		#region Private members declaration

		private string fileName;
		
		#endregion // Private members declaration

		#region Imports

		/// <summary>
		/// CharSet.Auto picks the Unicode or ANSI form of PlaySound to match the platform. Play
		/// ignores the returned value, so a failed playback goes unreported.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint="PlaySound", CharSet=CharSet.Auto)]
		private static extern int PlaySound(string pszSound, int hmod, int falgs);

		#endregion // Imports

		#region Public methods

		public Sound(string fileName)
		{
			if (!File.Exists(fileName))
			{
				throw new ArgumentException("Невозможно загрузить звуковой файл", fileName);
			}
			else
			{
				this.fileName	= fileName;
			}
		}

		public void Play()
		{
			if (fileName != null)
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("Проигрываем звук '" + fileName + "'.");
				}
				PlaySound(fileName, 0, (int) (SND.SND_NOWAIT | SND.SND_ASYNC | SND.SND_FILENAME));
			}
		}

		#endregion // Public methods

	}
}
