using System;
using System.Drawing;
using System.Reflection;
using Pinicola.Activity;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Кнопка.
	/// </summary>
	public class Button : SizeableControl
	{
		/// <summary>
		/// Объект, предоставляющий информацию для конфигурирования и журналирования.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
	
		/// <summary>
		/// Имя файла с картинкой в нормальном состоянии.
		/// </summary>
		private string normalImageName;
	
		/// <summary>
		/// Имя файла с картинкой в нажатом состоянии.
		/// </summary>
		private string pressedImageName;

		/// <summary>
		/// Имя файла с картинкой в отключенном состоянии.
		/// </summary>
		private string disabledImageName;

		/// <summary>
		/// Событие, генерируемое при нажатии кнопки.
		/// </summary>
		private Event clickEvent;

		/// <summary>
		/// Указывает, используется кнопка или нет.
		/// </summary>
		private bool isEnabled;

		/// <summary>
		/// Указывает, нажата кнопка или нет.
		/// </summary>
		private bool isPressed;

		/// <summary>
		/// Список скан-кодов, вызывающих активацию кнопки.
		/// </summary>
		private ScanCodeList scanCodes = new ScanCodeList();

		/// <summary>
		/// Инициализирует экземпляр класса Button.
		/// </summary>
		internal Button(string name, int x, int y, int width, int height,
						string normalImageName, string pressedImageName, string disabledImageName,
						Event clickEvent, bool isEnabled, ScanCode[] scanCodes) : 
			base(null, name, x, y, width, height)
		{
			this.normalImageName = normalImageName;
			this.pressedImageName = pressedImageName;
			this.disabledImageName = disabledImageName;
			this.clickEvent = clickEvent;
			this.isEnabled = isEnabled;
			// A new button always starts released, whatever its enabled state.
			this.isPressed = false;
			// The public constructor passes an empty array, so the button has no scan codes until
			// they are added through ScanCodes.
			this.scanCodes.Add(scanCodes);
		}

		/// <summary>
		/// Инициализирует экземпляр класса Button.
		/// </summary>
		/// <param name="name">Имя элемента интерфейса.</param>
		public Button(string name) : this(name, 0, 0, 0, 0, null, null, null, null, true, new ScanCode[0]) {}

		/// <summary>
		/// Отрисовывает элемент интерфейса.
		/// </summary>
		/// <param name="graphicsContext">Графический контекст, в котором выполняется отрисовка.</param>
		public override void Paint(GraphicsContext graphicsContext)
		{
			Graphics g = graphicsContext.Graphics;

			// The base Paint is called even when the button is hidden; only the button image is
			// skipped.
			if(isVisible)
			{
				if(log.IsDebugEnabled)
				{
					log.Debug("Отрисовка кнопки '" + name + "' (" + (isPressed ? "нажата" : "отпущена") + 
						", " + (isEnabled ? "разрешена" : "запрещена" )  +").");
				}

				// Disabled takes priority: a disabled button shows its disabled image even if it
				// is still marked pressed.
				if(isEnabled)
				{
					if(isPressed)
					{
						Bitmap pressedImage = Manager.Instance.ImageManager.GetImage(pressedImageName, 
							g.DpiX, g.DpiY);

						if(pressedImage != null)
						{
							DrawBitmap(g, pressedImage);
						}
						else
						{
							// When an image is missing a placeholder is drawn instead; the pressed
							// placeholder differs from the normal one only in its last colour.
							DrawPlug(g, name, Color.White, Color.DarkGray, Color.Red);
						}
					}
					else
					{
						Bitmap normalImage = Manager.Instance.ImageManager.GetImage(normalImageName,
							g.DpiX, g.DpiY);

						if(normalImage != null)
						{
							DrawBitmap(g, normalImage);
						}
						else
						{
							DrawPlug(g, name, Color.White, Color.DarkGray, Color.Black);
						}
					}
				}
				else
				{
					Bitmap disabledImage = Manager.Instance.ImageManager.GetImage(disabledImageName, 
						g.DpiX, g.DpiY);

					if(disabledImage != null)
					{
						DrawBitmap(g, disabledImage);
					}
					else
					{
						DrawPlug(g, name, Color.LightGray, Color.DarkGray, Color.Black);
					}
				}
			}
		
			base.Paint (graphicsContext);
		}

		/// <summary>
		/// Обрабатывает события "нажатие кнопки мыши".
		/// </summary>
		/// <param name="x">Горизонтальная позиция указателя мыши.</param>
		/// <param name="y">Вертикальная позиция указателя мыши.</param>
		/// <returns>true, если элемент интерфейса обработал событие, иначе false.</returns>
		public override bool OnClickDown(int x, int y)
		{
			// Returning true only for a hit inside an enabled button lets the caller pass the
			// click on to other controls otherwise.
			if(isEnabled && IsInside(x, y))
			{
				isPressed = true;
				Invalidate();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Cоздает события "отпускание кнопки мыши".
		/// </summary>
		/// <param name="x">Горизонтальная позиция указателя мыши.</param>
		/// <param name="y">Вертикальная позиция указателя мыши.</param>
		public override void OnClickUp(int x, int y)
		{
			// The pressed state is cleared on every release, even outside the button, so it never
			// stays pressed; Click fires only if released inside.
			isPressed = false;
			Invalidate();

			// Release inside does not check that the press began on this button.
			if(isEnabled && IsInside(x, y))
			{
				NotifyClick();
			}
		}

		/// <summary>
		/// Обрабатывает события "нажатие клавиши".
		/// </summary>
		/// <param name="code">Код нажатой клавиши.</param>
		/// <param name="shift">true, если нажата клавиша Shift, иначе false.</param>
		/// <param name="alt">true, если нажата клавиша Alt, иначе false.</param>
		/// <param name="ctrl">true, если нажата клавиша Ctrl, иначе false.</param>
		/// <returns>true, если данный элемент интерфейса обработал событие, иначе false.</returns>
		public override bool OnKeyDown(int code, bool shift, bool alt, bool ctrl)
		{
			// Keys are ignored while hidden, unlike clicks, which are not checked against
			// visibility here.
			if(isVisible && isEnabled && scanCodes.Contains(code, shift, alt, ctrl))
			{
				NotifyClick();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Вызывается, когда свойство Visible изменяется на newValue.
		/// </summary>
		/// <param name="visible">Новое значение свойства Visible.</param>
		protected override void OnVisibleChange(bool visible)
		{
			base.OnVisibleChange (visible);

			// Hiding resets the pressed state so the button reappears released.
			if(!visible)
			{
				isPressed = false;
			}
		}

		/// <summary>
		/// Возвращает или устанавливает значение, указывающее, 
		/// будет ли разрешено использовать элемент.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				// Disabling does not clear isPressed; the disabled image is shown while it stays
				// set.
				isEnabled = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Возвращает или устанавливает имя файла с картинкой 
		/// в нормальном состоянии.
		/// </summary>
		public string NormalImageName
		{
			get
			{
				return normalImageName;
			}
			set
			{
				normalImageName = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Возвращает или устанавливает имя файла с картинкой
		/// в нажатом состоянии.
		/// </summary>
		public string PressedImageName
		{
			get
			{
				return pressedImageName;
			}
			set
			{
				pressedImageName = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Возвращает или устанавливает имя файла с картинкой
		/// в отключенном состоянии.
		/// </summary>
		public string DisabledImageName
		{
			get
			{
				return disabledImageName;
			}
			set
			{
				disabledImageName = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Возвращает список скан-кодов, вызывающих активацию кнопки.
		/// </summary>
		public ScanCodeList ScanCodes
		{
			get
			{
				return scanCodes;
			}
		}

		/// <summary>
		/// Генерирует событие Click.
		/// </summary>
		private void NotifyClick()
		{
			if(clickEvent != null)
			{
				// Script handlers for the click event run first, then subscribers of Click; an
				// exception in a handler stops the Click event from firing.
				Manager.Instance.HandlersPool.Process(clickEvent);
			}

			if(Click != null)
			{
				Click(this);
			}
		}

		/// <summary>
		/// Событие, возникающее при нажатии кнопки.
		/// </summary>
		public event ControlEventHandler Click;
	}
}
