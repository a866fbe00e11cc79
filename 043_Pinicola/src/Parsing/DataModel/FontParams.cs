using System.Drawing;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия Font.
	/// </summary>
	internal class FontParams
	{
		/// <summary>
		/// Название шрифта.
		/// </summary>
		private string name;

		/// <summary>
		/// Размер шрифта.
		/// </summary>
		private int size;

		/// <summary>
		/// Цвет шрифта.
		/// </summary>
		private Color color;

		/// <summary>
		/// Полужирный шрифт.
		/// </summary>
		private bool isBold;

		/// <summary>
		/// Курсивный шрифт.
		/// </summary>
		private bool isItalic;

		/// <summary>
		/// Инициализирует экземпляр класса FontParams.
		/// </summary>
		public FontParams()
		{
		}

		/// <summary>
		/// Очищает все параметры.
		/// </summary>
		public void Clear()
		{
			// Clear resets to empty name, zero size and transparent colour; a new instance not
			// cleared holds a null name and a default (empty) Color instead.
			name = string.Empty;
			size = 0;
			color = Color.Transparent;
			isBold = false;
			isItalic = false;
		}
		/// <summary>
		/// Возвращает или устанавливает название шрифта.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает размер шрифта.
		/// </summary>
		public int Size
		{
			get { return size; }
			set { size = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает цвет шрифта.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает значение, указывающее, является ли шрифт полужирным.
		/// </summary>
		public bool IsBold
		{
			get { return isBold; }
			set { isBold = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает значение, указывающее, является ли шрифт курсивным.
		/// </summary>
		public bool IsItalic
		{
			get { return isItalic; }
			set  { isItalic = value; }
		}
	}
}
