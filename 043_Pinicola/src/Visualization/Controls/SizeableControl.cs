using Pinicola.Activity;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Класс перемещаемого элемента интерфейса с регулируемыми размерами.
	/// </summary>
	public abstract class SizeableControl : MovableControl
	{
		/// <summary>
		/// Инициализирует экземпляр класса SizeableControl.
		/// </summary>
		/// <param name="parent">Родительский элемент интерфейса.</param>
		/// <param name="name">Имя элемента интерфейса.</param>
		/// <param name="location">Горизонтальная позиция элемента интерфейса.</param>
		/// <param name="size">Вертикальная позиция элемента интерфейса.</param>
		protected SizeableControl(BaseControl parent, string name, System.Drawing.Point location,
			System.Drawing.Size size) : base(parent, name, location, size)
		{
			
		}

		/// <summary>
		/// Инициализирует экземпляр класса SizeableControl.
		/// </summary>
		/// <param name="parent">Родительский элемент интерфейса.</param>
		/// <param name="name">Имя элемента интерфейса.</param>
		/// <param name="x">Горизонтальная позиция элемента интерфейса.</param>
		/// <param name="y">Вертикальная позиция элемента интерфейса.</param>
		/// <param name="width">Ширина элемента интерфейса.</param>
		/// <param name="height">Высота элемента интерфейса.</param>
		protected SizeableControl(BaseControl parent, string name, int x, int y, int width, int height) :
			base(parent, name, x, y, width, height)
		{

		}

		/// <summary>
		/// Определяет фактические ширину и высоту элемента по заданным.
		/// </summary>
		/// <param name="desiredWidth">Заданная ширина элемента интерфейса.</param>
		/// <param name="desiredHeight">Заданная высота элемента интерфейса.</param>
		/// <param name="actualWidth">Фактическая ширина элемента интерфейса.</param>
		/// <param name="actualHeight">Фактическая высота элемента интерфейса.</param>
		protected virtual void OnSetSize(int desiredWidth, int desiredHeight, out int actualWidth, out int actualHeight)
		{
			// Overrides may limit the size; the size setters apply whatever this returns.
			actualWidth = desiredWidth;
			actualHeight = desiredHeight;
		}

		/// <summary>
		/// Задает фактические ширину и высоту элемента.
		/// </summary>
		/// <param name="width">Ширина элемента интерфейса.</param>
		/// <param name="height">Высота элемента интерфейса.</param>
		public void SetSize(int width, int height)
		{
			int newWidth, newHeight;
			// The comparison uses the adjusted size, so no repaint happens when it matches the
			// current one.
			OnSetSize(width, height, out newWidth, out newHeight);

			if(size.Width != newWidth || size.Height != newHeight)
			{
				// Необходимо перерисовать старое обрамление элемента.
				Invalidate();
				
				size.Width = newWidth;
				size.Height = newHeight;

				// Необходимо перерисовать новое обрамление элемента.
				Invalidate();
			}
		}

		/// <summary>
		/// Задает границы элемента интерфейса.
		/// </summary>
		/// <param name="x">Новая горизонтальная позиция элемента интерфейса.</param>
		/// <param name="y">Новая вертикальная позиция элемента интерфейса.</param>
		/// <param name="width">Новая ширина элемента интерфейса.</param>
		/// <param name="height">Новая высота элемента интерфейса.</param>
		public void SetBounds(int x, int y, int width, int height)
		{
			int newX, newY;
			// Position and size are adjusted independently; the order means OnSetSize sees the
			// location already changed.
			OnSetLocation(x, y, out newX, out newY);

			bool locationChanged = location.X != newX || location.Y != newY;

			// The old area is invalidated while the size is still the old one, so it covers the
			// whole old frame.
			if(locationChanged)
			{
				// Необходимо перерисовать старое обрамление элемента.
				Invalidate();

				location.X = newX;
				location.Y = newY;
			}

			int newWidth, newHeight;
			OnSetSize(width, height, out newWidth, out newHeight);

			bool sizeChanged = size.Width != newWidth || size.Height != newHeight;

			if(sizeChanged)
			{
				// Необходимо перерисовать старое обрамление элемента.
				if(!locationChanged)
				{
					Invalidate();
				}

				size.Width = newWidth;
				size.Height = newHeight;
			}

			// One final repaint covers the new frame whichever of the two changed; nothing is
			// repainted if neither did.
			if(locationChanged || sizeChanged)
			{
				// Необходимо перерисовать новое обрамление элемента.
				Invalidate();
			}
		}

		/// <summary>
		/// Возвращает или устанавливает ширину и высоту элемента: <see cref="System.Drawing.Size"/>.
		/// </summary>
		public System.Drawing.Size Size
		{
			get { return size; }
			set { SetSize(value.Width, value.Height); }
		}

		/// <summary>
		/// Возвращает или устанавливает границы элемента: <see cref="System.Drawing.Rectangle"/>.
		/// </summary>
		public System.Drawing.Rectangle Bounds
		{
			get { return new System.Drawing.Rectangle(location, size); }
			// Setting Bounds applies position and size together, giving at most two invalidations
			// instead of the four of separate setters.
			set { SetBounds(value.X, value.Y, value.Width, value.Height); }
		}
	}
}
