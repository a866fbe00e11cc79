using Pinicola.Activity;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Класс перемещаемого элемента интерфейса.
	/// </summary>
	public abstract class MovableControl : BaseControl
	{
		/// <summary>
		/// Инициализирует экземпляр класса MovableControl.
		/// </summary>
		/// <param name="parent">Родительский элемент интерфейса.</param>
		/// <param name="name">Имя элемента интерфейса.</param>
		/// <param name="location">Горизонтальная позиция элемента интерфейса.</param>
		/// <param name="size">Вертикальная позиция элемента интерфейса.</param>
		protected MovableControl(BaseControl parent, string name, System.Drawing.Point location,
			System.Drawing.Size size) : base(parent, name, location, size)
		{
			
		}

		/// <summary>
		/// Инициализирует экземпляр класса MovableControl.
		/// </summary>
		/// <param name="parent">Родительский элемент интерфейса.</param>
		/// <param name="name">Имя элемента интерфейса.</param>
		/// <param name="x">Горизонтальная позиция элемента интерфейса.</param>
		/// <param name="y">Вертикальная позиция элемента интерфейса.</param>
		/// <param name="width">Ширина элемента интерфейса.</param>
		/// <param name="height">Высота элемента интерфейса.</param>
		protected MovableControl(BaseControl parent, string name, int x, int y, int width, int height) :
			base(parent, name, x, y, width, height)
		{

		}

		/// <summary>
		/// Определяет фактические горизонтальную и вертикальную позиции 
		/// элемента по заданным.
		/// </summary>
		/// <param name="desiredX">Заданная горизонтальная 
		/// позиция элемента интерфейса.</param>
		/// <param name="desiredY">Заданная вертикальная позиция 
		/// элемента интерфейса.</param>
		/// <param name="actualX">Фактическая горизонтальная позиция элемента интерфейса.</param>
		/// <param name="actualY">Фактическая вертикальная позиция элемента интерфейса.</param>
		/// <remarks>
		/// Метод является переопределяемым. В базовом классе
		/// фактические горизонтальная и вертикальная позиции принимают значения заданных.
		/// </remarks>
		protected virtual void OnSetLocation(int desiredX, int desiredY, out int actualX, out int actualY)
		{
			// Overrides may clamp or snap the position; SetLocation and SetBounds both apply
			// whatever this returns.
			actualX = desiredX;
			actualY = desiredY;
		}

		/// <summary>
		/// Задает новые горизонтальную и вертикальную позиции элемента интерфейса.
		/// </summary>
		/// <param name="x">Новая горизонтальная позиция элемента интерфейса.</param>
		/// <param name="y">Новая вертикальная позиция элемента интерфейса.</param>
		public void SetLocation(int x, int y)
		{
			int newX, newY;
			// The comparison uses the adjusted position, so a request the override maps back to
			// the current spot causes no repaint.
			OnSetLocation(x, y, out newX, out newY);

			// Invalidate runs before and after the move so both the area left and the area taken
			// are repainted; moving it after the assignment would leave the old frame drawn.
			if(location.X != newX || location.Y != newY)
			{
				// Необходимо перерисовать старое обрамление элемента.
				Invalidate();

				location.X = newX;
				location.Y = newY;

				// Необходимо перерисовать новое обрамление элемента.
				Invalidate();
			}
		}

		/// <summary>
		/// Возвращает или устанавливает горизонтальную или 
		/// вертикальную позицию элемента интерфейса.
		/// </summary>
		public System.Drawing.Point Location
		{
			get { return location; }
			// The setter goes through SetLocation, so overrides of OnSetLocation also apply here.
			set { SetLocation(value.X, value.Y); }
		}
	}
}
