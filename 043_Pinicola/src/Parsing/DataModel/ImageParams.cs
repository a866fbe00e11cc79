namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс параметров картинки.
	/// </summary>
	internal class ImageParams
	{
		/// <summary>
		/// Имя ресурса.
		/// </summary>
		private string name;

		/// <summary>
		/// Имя файла.
		/// </summary>
		private string file;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public ImageParams()
		{
		}

		#region Свойства.

		/// <summary>
		/// Имя ресурса.
		/// </summary>
		public string Name
		{
			// Plain holder of parsed image data. Name and file are stored as given, without
			// checks.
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
		/// Имя файла.
		/// </summary>
		public string File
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
