namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс для хранения информации о параметрах интерфейса.
	/// </summary>
	internal class InterfaceParams
	{
		/// <summary>
		/// Переменные для хранения свойств объекта.
		/// </summary>
		private string firstScreen;
		/// <summary>
		/// Width and height stay 0 until they are set.
		/// </summary>
		private int width;
		private int height;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public InterfaceParams()
		{
		}

		/// <summary>
		/// Свойства объекта.
		/// </summary>
		public string FirstScreen
		{
			get{ return firstScreen; }
			set{ firstScreen = value; }
		}

		public int Width
		{
			get{ return width; }
			set{ width = value; }
		}

		public int Height
		{
			get{ return height; }
			set{ height = value; }
		}
	}
}
