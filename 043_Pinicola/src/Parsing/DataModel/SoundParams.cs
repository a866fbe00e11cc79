using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс описывает параметры для действия PlaySound - воспроизведение звука
	/// </summary>
	class SoundParams
	{
		#region Attributes
		/// <summary>
		/// Both fields stay null until set by the parser.
		/// </summary>
		string name;
		string file;
		#endregion
		
		public SoundParams()
		{
		}
		
		#region Properties
		/// <summary>
		/// Имя звука
		/// </summary>
		public String Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		/// <summary>
		/// Файл, содержащий звук
		/// </summary>
		public String File
		{
			get
			{
				return file;
			}
			set
			{
				file = value;
			}
		}
		#endregion
	}
}
