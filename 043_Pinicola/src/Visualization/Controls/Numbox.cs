using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using log4net;
using Pinicola.Activity;
using Pinicola.Activity.Variables;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Класс описывает графический компонент "Числовой бокс", основной активный элемент
	/// </summary>
	public class Numbox : MovableControl
	{
		#region Поля
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		#region FontParams
		
		//Цвет шрифта
		private Color _color;
		
		//Шрифт
		private Font _font;
		
		#endregion

		#region NumboxParams
		
		/// <summary>
		/// Имя переменной
		/// </summary>
		private string variableName;
		
		/// <summary>
		/// Выравнивание
		/// </summary>
		private Alignment alignment;

		/// <summary>
		/// Картинка, которая используется как клетка
		/// </summary>
		private string cellImageName;
		
		/// <summary>
		/// Начертание контрола с учетом промежутков
		/// </summary>
		private Bitmap backgroundImage;
		
        /// <summary>
        /// Ширина клетки
        /// </summary>
        private int cellWidth;

        /// <summary>
        /// Высота клетки
        /// </summary>
        private int cellHeight;

        /// <summary>
        /// Контейнер интервалов
        /// </summary>
        private IntervalsContainer intervals;
        
		#endregion        

		/// <summary>
		/// канал изменения переменной в который подписан контрол
		/// </summary>
		private Variable subscribedVariable;

        #endregion

		#region Конструкторы

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="name">Имя контрола</param>
		/// <param name="x">Координата X</param>
		/// <param name="y">Координата Y</param>
		/// <param name="cellWidth">Ширина ячейки</param>
		/// <param name="cellHeight">Высота ячейки</param>
		/// <param name="alignment">Выравнивание текста</param>
		/// <param name="intervalsPattern">Паттерн интервалов</param>
		/// <param name="cellImageName">Имя изображения ячейки</param>
		/// <param name="variableName">Имя переменной</param>
		/// <param name="fontDescription">Описание шрифта содержимого</param>
		internal Numbox(string name, int x, int y, int cellWidth, int cellHeight,
			Alignment alignment, string intervalsPattern, string cellImageName, string variableName, 
			FontDescription fontDescription)
			: base(null, name, x, y, GetWidth(intervalsPattern, cellWidth), cellHeight)
		{
			// проходит инициализация параметров продукта, полей по умолчанию
			
			// параметры отступов и ширины ячейки
			this.cellImageName = cellImageName;
			// Cell size is stored before the intervals container exists; the base size was already
			// computed by GetWidth from the same pattern and cell width.
			this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
            
			// имя переменной
			VariableName = variableName;
			
			// The variable subscription happens before this point, so an unknown variable name
			// throws ExecutionException out of the constructor.
			this.alignment = alignment;

			// инициализация контейнера интервалов
			intervals = new IntervalsContainer(intervalsPattern);

			// параметры шрифта
			if (fontDescription != null)
			{
                // A null font description falls back to the default font and black text.
                _font = fontDescription.Font;
                _color = fontDescription.Color;
			}
			else
			{
                _font = FontDescription.DefaultFont;
                _color = Color.Black;
			}
		}
		
		/// <summary>
		/// With an empty pattern and zero cell size the control has one cell and zero width until
		/// SetCellSize or IntervalsPattern is used.
		/// </summary>
		public Numbox(string name)
			: this(name, 0, 0, 0, 0, Alignment.Left, string.Empty, null, null, null)
		{
			
		}

		#endregion

        public override void Paint(GraphicsContext graphicsContext)
        {
            Graphics graphics = graphicsContext.Graphics;
			
	
			// The cached background is built lazily on the first visible paint, so it picks up the
			// DPI of the graphics it is first drawn on.
			if (isVisible)
			{
				// проверка, создалось ли фоновое изображение
				if (backgroundImage == null)
				{
					backgroundImage = CreateBackgroundImage();
				}
				DrawBitmap(graphics, backgroundImage);
				
				// нарисовать текст
				string commitString = string.Empty;
				
				// если имя переменной указанно
				if (variableName != null && variableName != string.Empty)
				{	
					// The text is re-read from the variable on every paint rather than cached;
					// variable changes only trigger Invalidate.
					commitString = Manager.Instance.VariableManager.GetValue(variableName);
				}
				DrawText(graphics, commitString);
			}
			// The base paint runs even when hidden, after the cells and text.
			base.Paint(graphicsContext);
		}

        /// <summary>
        /// Меняет размеры ячейки с учетом размеров отступов
        /// </summary>
        /// <param name="cellWidth">Ширина ячейки</param>
        /// <param name="cellHeight">Высота ячейки</param>
        public void SetCellSize(int cellWidth, int cellHeight)
        {
            // Changing the cell size resets the cached background, so cells are redrawn at the
            // new size.
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;

            ResetBackgroundImage();
            OnResize();
        }
		
		#region Свойства
		
		/// <summary>
		/// Имя изображения ячейки
		/// </summary>
		public string CellImageName
		{
			get
			{
				return cellImageName;
			}
			set
			{
				cellImageName = value;
				// The cached background must be dropped here, because cells are drawn from this
				// image only when the cache is rebuilt.
				ResetBackgroundImage();
				Invalidate();
			}
		}

        /// <summary>
        /// Ширина ячейки
        /// </summary>
        public int CellWidth
        {
            get
            {
                return cellWidth;
            }
        }

        /// <summary>
        /// Высота ячейки
        /// </summary>
        public int CellHeight
        {
            get
            {
                return cellHeight;
            }
        }

		/// <summary>
		/// Паттерн интервалов
		/// </summary>
		public string IntervalsPattern
		{
			get
			{
				return intervals.Pattern;
			}
			set
			{
				// A new pattern changes both the cell count and the gaps, so the background and
				// the width are both recomputed.
				intervals = new IntervalsContainer(value);
                ResetBackgroundImage();
                OnResize();
			}
		}
		
		/// <summary>
		/// Количество ячеек в контейнере
		/// </summary>
		public int Length
		{
			get
			{
				// N intervals separate N + 1 cells; for example, a pattern with 3 intervals gives
				// 4 cells.
				return intervals.Count + 1;
			}
		}
		
		/// <summary>
		/// Имя переменной
		/// </summary>
		public string VariableName
		{
			get
			{
				return variableName;
			}
			// The old subscription is removed first, so a control is never subscribed to two
			// variables.
			set
			{
				// если была подписка на переменную, то она сбрасывается
				if (subscribedVariable != null)
				{
					// отписываемся от изменений
					subscribedVariable.Change -= variableChange;
					subscribedVariable = null;
				}
				
                
                variableName = value;
				// если имя переменной не пустое
				if (variableName != null && variableName != string.Empty)
				{
					// проверим существование переменной
					try
					{
						subscribedVariable = Manager.Instance.VariableManager.GetVariable(variableName);
						subscribedVariable.Change += variableChange;
					}
					catch (MissingVariableException ex)
					{
						// The name stays assigned even when the lookup fails, but no subscription
						// is kept.
						throw new ExecutionException("Не найдена переменная с именем '"+variableName+"'.", ex);
					}
					
				}
				
				Invalidate();
			}
		}
		
		/// <summary>
		/// Выравнивание
		/// </summary>
		public Alignment Alignment
		{
			get
			{
				return alignment;
			}
			set
			{
				alignment = value;
				Invalidate();
			}
		}
		
		/// <summary>
		/// Выравнивание строкой
		/// </summary>
		public string AlignmentString
		{
			get
			{
				return System.Enum.GetName(typeof(Alignment), alignment);
			}
			set
			{
				// Parsing ignores case; an unknown name throws from Enum.Parse and leaves the
				// alignment unchanged.
				alignment = (Alignment)System.Enum.Parse(typeof(Alignment), value, true);
				Invalidate();
			}
		}
		
		/// <summary>
		/// Шрифт
		/// </summary>
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
				Invalidate();
			}
		}
		
		/// <summary>
		/// Цвет
		/// </summary>
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
				Invalidate();
			}
		}
		
		#endregion

        /// <summary>
        /// Удобный метод экстраполяции полной ширины контрола
        /// </summary>
        /// <param name="intervalsPattern">Паттерн интервалов</param>
        /// <param name="cellWidth">Ширина ячейки</param>
        /// <returns>Ширину контрола с указанными параметрами</returns>
        private static int GetWidth(string intervalsPattern, int cellWidth)
        {
            IntervalsContainer tempContainer = new IntervalsContainer(intervalsPattern);
            // Width is the sum of the gaps plus one cell width per cell; for example, a total gap
            // of 10 with 3 intervals and 40 px cells gives 10 + 40*4 = 170.
            return tempContainer.TotalLength + (cellWidth * (tempContainer.Count + 1));
        }

        /// <summary>
		/// Обрабатывает изменения размеров ячейки
		/// </summary>
		private void OnResize()
		{	
            // The first Invalidate covers the old bounds and the second covers the new ones, so a
            // shrinking control leaves no leftovers.
            Invalidate();
            // пересчет ширины контрола
            size.Width = intervals.TotalLength + (cellWidth * Length);
            size.Height = cellHeight;
            Invalidate();
		}

		/// <summary>
		/// Метод сброса фонового изображения
		/// </summary>
		private void ResetBackgroundImage()
		{
			backgroundImage = null;
		}

		/// <summary>
		/// Метод создания фонового изображения
		/// </summary>
		/// <returns>созданное фоновое изображения</returns>
		private Bitmap CreateBackgroundImage()
		{
			// The bitmap uses the current control size; a later resize needs ResetBackgroundImage
			// or it keeps the old size.
			Bitmap img = new Bitmap(Width, Height);
			
			// устанавливается прозрачность изображения
			img.MakeTransparent();
			
			Graphics graphics = Graphics.FromImage(img);
			
			int indent = 0;
			for (int i = 0; i < Length; i++)
			{
				if (i > 0)
				{
					// Cell i is offset by the sum of the intervals before it, plus i cell widths.
					indent += intervals[i-1];
				}
				
				// The image is looked up for each cell and gets the DPI of this bitmap, so it
				// draws at its pixel size.
				Bitmap cellImage = Manager.Instance.ImageManager.GetImage(cellImageName, graphics.DpiX, graphics.DpiY);
				if (cellImage != null)
				{
					graphics.DrawImage(cellImage, i*cellWidth + indent, 0);
				}
				else
				{
					// заливка ячейки, буде использоваться, если не указали или ошибка в имени изображения
					graphics.FillRectangle(new SolidBrush(Color.DarkGray),i*cellWidth + indent, 0, cellWidth, cellHeight);
				}
			}
			
			return img;
		}
		
		/// <summary>
		/// Метод отрисовки текста
		/// </summary>
		/// <param name="g">Графический объект</param>
		/// <param name="text">Текст</param>
		private void DrawText(Graphics g, string text)
		{			
			for(int i=0; i < Length; i++)
			{
				DrawCellText(g, text, i);
			}	
		}

		/// <summary>
		/// Рисует текст для одной ячейки в контроле
		/// </summary>
		/// <param name="graphics">Графический объект</param>
		/// <param name="text">Текст - принятое значение</param>
		/// <param name="index">Индекс выводимой ячейки</param>
        private void DrawCellText(Graphics graphics, string text, int index)
		{
			// получение текста для заданного индекса
			string cellText = GetCellText(index, text);
			
			//определение размеров надписи
			SizeF textSize = MeasureString(graphics, cellText, _font);
			
			// Empty cells are measured but not drawn.
			if (cellText != string.Empty)
			{
				//создание объекта-кисти
				SolidBrush brush = new SolidBrush(_color);
				
				// расчет координат для отображения, в соответствии с параметрами
				
				// для горизонтального
                float x = (index * cellWidth) + intervals.LengthTo(index-1) +
                    (cellWidth / 2) - ((float)System.Math.Floor(textSize.Width / 2));
				
				// для вертикального
                float y = (cellHeight / 2) - (_font.GetHeight() / 2);

				// вывод надписи на графический контекст
				DrawString(graphics, cellText, _font, brush, x, y);
                }
            }

		/// <summary>
		/// Возвращает текст для заданной ячейки в контроле
		/// </summary>
		/// <param name="index">Индекс выводимой ячейки</param>
		/// <param name="val">Выводимый текст - значения переменной</param>
		/// <returns>Текст ячейки</returns>
		private string GetCellText(int index, string val)
		{
            // если value не пустой метод выдает значение для заданной ячейки
			if (val != string.Empty)
			{
				int startFrom = 0;
				// Any alignment other than Left packs the text against the last cell; for example,
				// 2 chars in 5 cells occupy cells 3 and 4.
				if (alignment != Alignment.Left)
				{
					// When the value is longer than the number of cells, startFrom is negative and
					// only the last Length characters are shown.
					startFrom = Length - val.Length;
				}
				
				// Cells outside the text range stay empty, which also covers text longer than the
				// cells under Left alignment.
				if (index >= startFrom && index < val.Length + startFrom)
				{				
					// возвращает символ по индексу
					return System.Convert.ToString(val[index - startFrom]);
				}
			}
			// если value пустой, то одноименный метод выдает пустое значение
			return string.Empty;
		}
		
		/// <summary>
		/// The handler only repaints, since Paint reads the current value itself.
		/// </summary>
		void variableChange(Variable variable)
		{
			Invalidate();
		}
	}
}
