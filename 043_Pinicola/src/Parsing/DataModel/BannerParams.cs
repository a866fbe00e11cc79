using System;
using System.Collections;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия Banner.
	/// </summary>
	internal class BannerParams
	{
		/// <summary>
		/// Хранилище имен картинок.
		/// </summary>
		private ArrayList images = new ArrayList();

		/// <summary>
		/// Имя баннера.
		/// </summary>
		private string name;

		/// <summary>
		/// Позиция по x.
		/// </summary>
		private int x;

		/// <summary>
		/// Позиция по y.
		/// </summary>
		private int y;

		/// <summary>
		/// Ширина.
		/// </summary>
		private int width;

		/// <summary>
		/// Высота.
		/// </summary>
		private int height;

		/// <summary>
		/// Интервал смены картинок.
		/// </summary>
		private int interval;

		/// <summary>
		/// Инициализирует экземпляр класса BannerParams.
		/// </summary>
		public BannerParams()
		{
		}

		/// <summary>
		/// Добавляет название картинки.
		/// </summary>
		/// <param name="imageName">Название картинки.</param>
		public void AddImage(string imageName)
		{
			images.Add(imageName);
		}

		/// <summary>
		/// Возвращает список применяемых картинок.
		/// </summary>
		public string[] ImageNames
		{
			get
			{
				// Returns a fresh copy each time, so callers changing the array do not alter the
				// stored list.
				string[] imageNames = new string[images.Count];
				images.CopyTo(imageNames);
				return imageNames;
			}
		}

		/// <summary>
		/// Стирает все параметры.
		/// </summary>
		public void Clear()
		{
			// Clear empties only the image list; name, position, size and interval keep their
			// values.
			images.Clear();
		}

		/// <summary>
		/// Возвращает или устанавливает имя баннера.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает позицию по x.
		/// </summary>
		public int X
		{
			get { return x; }
			set { x = value;}
		}

		/// <summary>
		/// Возвращает или устанавливает позицию по y.
		/// </summary>
		public int Y
		{
			get { return y; }
			set { y = value;}
		}

		/// <summary>
		/// Возвращает или устанавливает ширину.
		/// </summary>
		public int Width
		{
			get { return width; }
			set { width = value;}
		}

		/// <summary>
		/// Возвращает или устанавливает высоту.
		/// </summary>
		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает интервал смены рекламных картинок.
		/// </summary>
		public int Interval
		{
			// Interval is stored as given with no range check; zero or negative values pass
			// through.
			get { return interval; }
			set { interval = value;}
		}
	}
}
