namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// 	Параметры изображения при нажатии кнопки.
	/// </summary>
	internal class PressedImageParams
	{
		/// <summary>
		/// 	Имя файла.
		/// </summary>
		private string name = string.Empty;

		/// <summary>
		/// Name reads as an empty string, not null, until a name attribute sets it.
		/// </summary>
		public PressedImageParams()
		{
		}

		public string Name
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
	}
}
