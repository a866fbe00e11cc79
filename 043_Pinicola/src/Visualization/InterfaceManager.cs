using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Pinicola.ScreenDevice;
using Pinicola.Visualization.Controls;
using Pinicola.Parsing;
using Pinicola.Activity;

using log4net;

using Screen = Pinicola.Visualization.Controls.Screen;

namespace Pinicola.Visualization
{
	/// <summary>
	/// Класс, управляющий формами и графическим интерфейсом вообще.
	/// </summary>
	public class InterfaceManager : IDisposable
	{
		/// <summary>
		/// Объект для ведения логгирования.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Переменные, хранящие свойства объекта.
		/// </summary>
		private Hashtable	screens = new Hashtable();
		/// <summary>
		/// Initialize, Dispose and a failed SetActiveScreen all set this to NullScreen, so after
		/// any of them the null checks below do not skip it.
		/// </summary>
		private Screen		activeScreen;
		/// <summary>
		/// Holds the screen that got the last press. It is cleared on release, so a click counts
		/// only when press and release land on the same screen.
		/// </summary>
		private Screen		pressedScreen;
		private Form		form;
		private ISynchronizeInvoke syncronizer;
		private string		firstScreen;
		private Size		screenSize;

		/// <summary>
		/// Must run before the screens are used. It sets the active screen and refills the
		/// collection with only NullScreen.
		/// </summary>
		public void Initialize(Form form, ISynchronizeInvoke syncronizer)
		{
			this.form = form;
			this.syncronizer = syncronizer;

			activeScreen = Pinicola.Visualization.Controls.Screen.NullScreen;

			Clear();
		}

		/// <summary>
		/// Метод добавляет экран в коллекцию.
		/// </summary>
		/// <param name="screen">Экран.</param>
		internal void Add(Screen screen)
		{
			// Hashtable.Add throws ArgumentException on a duplicate name, and that includes the
			// name of NullScreen, which Clear always adds.
			screens.Add(screen.Name, screen);
		}

		/// <summary>
		/// Метод для доступа к экрану по его имени.
		/// </summary>
		/// <param name="name">Имя экрана.</param>
		/// <returns></returns>
		internal Screen GetScreen(string name)
		{
			// An unknown name gives null here, not an exception.
			return (Screen)screens[name];
		}

		/// <summary>
		/// Этот метод возвращает элемент управления по его имени.
		/// Элемент управления ищется сначала на активном экране, затем
		/// на экранах, не являющихся активными, в порядке добавления
		/// их в коллекцию. На неактивных экранах элемент ищется без
		/// инициализации их элементов (ленивая инициализация при добавлении
		/// элемента в коллекцию).
		/// </summary>
		/// <param name="name">Имя элемента управления.</param>
		/// <returns>Элемент управления.</returns>
		internal BaseControl GetControl(string name)
		{
			// Ищем сначала на активном экране
			BaseControl control = GetScreenControl(activeScreen, name);
			// The active screen is searched first, so a name found on several screens resolves to
			// the one being shown.
			if( control != null )
				return control;

			// Затем на неактивных экранах
			foreach( Screen screen in screens.Values )
			{
				// Hashtable enumeration order does not follow insertion order, so which inactive
				// screen matches first is not fixed. The active screen is visited again in this
				// loop.
				control = GetScreenControl(screen, name);
				if( control != null )
					return control;
			}

			// A missing control is reported by exception, while GetChronometer returns null for a
			// missing timer.
			throw new ArgumentException("Не найден элемент управления с именем " + name + ".");
		}

		/// <summary>
		/// Метод очищает коллекцию экранов и добавляет в нее пустой экран.
		/// </summary>
		public void Clear()
		{
			// NullScreen stays in the collection after every clear, so a lookup by its name
			// succeeds.
			screens.Clear();
			screens.Add(Pinicola.Visualization.Controls.Screen.NullScreen.Name,
					Pinicola.Visualization.Controls.Screen.NullScreen);
		}

		/// <summary>
		/// Этот метод возвращает таймер по его имени.
		/// Таймер ищется сначала на активном экране, затем
		/// на экранах, не являющихся активными, в порядке добавления
		/// их в коллекцию. На неактивных экранах таймер ищется без
		/// инициализации (ленивая инициализация при добавлении
		/// элемента в коллекцию).
		/// </summary>
		/// <param name="name">Имя элемента управления.</param>
		/// <returns>Элемент управления.</returns>
		internal Chronometer GetChronometer(string name)
		{
			// Ищем сначала на активном экране
			Chronometer chronometer = null;
			if( activeScreen != null )
			{
				chronometer = activeScreen.GetChronometer(name);
			}
			if( chronometer != null )
				return chronometer;

			// Затем на неактивных экранах
			foreach( Screen screen in screens.Values )
			{
				chronometer = screen.GetChronometer(name);
				if( chronometer != null )
					return chronometer;
			}

			// Callers decide how to report a missing timer. SetTimerStateAction turns this null
			// into an ExecutionException.
			return null;
		}


		/// <summary>
		/// Этот метод вызывается при нажатии кнопки мыши.
		/// </summary>
		/// <param name="x">Координата миши по оси Х.</param>
		/// <param name="y">Координата миши по оси У.</param>
		public void ClickDown(int x, int y)
		{
			if( activeScreen != null )
			{
				activeScreen.OnClickDown(x, y);
				// Запоминаем, над каким экраном была нажата мышь.
				pressedScreen = activeScreen;
			}
		}

		/// <summary>
		/// Этот метод вызывается при отпускании нажатой кнопки мыши.
		/// </summary>
		/// <param name="x">Координата миши по оси Х.</param>
		/// <param name="y">Координата миши по оси У.</param>
		public void ClickUp(int x, int y)
		{
			// Если кнопка мыши отпущена над экраном, над которым она была
			// нажата, то это считается нормальным щелчком мыши.
			if( activeScreen != null && activeScreen == pressedScreen )
			{
				// If the active screen changed between press and release, the release is dropped.
				// This keeps a press made on the old screen from firing a button on the new one.
				activeScreen.OnClickUp(x, y);
			}

			// После отпускания кнопки мыши уже ничего не может быть нажатым.
			pressedScreen = null;
		}

		/// <summary>
		/// Этот метод вызывается при нажатии клавиши.
		/// </summary>
		/// <param name="code">Код нажатой клавиши.</param>
		/// <param name="shift">Состяние клавиши Shift.</param>
		/// <param name="alt">Состяние клавиши Alt.</param>
		/// <param name="ctrl">Состяние клавиши Ctrl.</param>
		public void KeyDown(int code, bool shift, bool alt, bool ctrl)
		{
			if( activeScreen != null )
			{
				activeScreen.OnKeyDown(code, shift, alt, ctrl);
			}
		}
		/// <summary>
		/// Метод делает активным экран с заданным именем.
		/// </summary>
		/// <param name="name">Имя экрана.</param>
		public void SetActiveScreen(string name)
		{
			// The old screen is hidden before the lookup. On an unknown name nothing stays
			// visible, and NullScreen is active when the exception leaves.
			if( activeScreen != null ) activeScreen.Visible = false;

			activeScreen = (Screen)screens[name];

			if( activeScreen != null )
			{
				activeScreen.Visible = true;
			}
			else
			{
				activeScreen = Pinicola.Visualization.Controls.Screen.NullScreen;

				throw new ArgumentException("Не найден экран с именем " + name + ".");
			}
		}

		/// <summary>
		/// Метод для рисования элементов управления на заданной поверхности.
		/// </summary>
		/// <param name="graphics">Гриафик для вывода элементов управления.</param>
		/// <param name="invalidRect">Прямоугольник, прямоугольник, который содержит изменения.</param>
		public void Paint(Graphics graphics, Rectangle invalidRect)
		{
			if( activeScreen != null )
			{
				// Drawing starts at the origin, and invalidRect limits the work to the changed
				// area.
				GraphicsContext context = new GraphicsContext(graphics, new Point(0, 0), invalidRect);
				context.Enter();
				activeScreen.Paint(context);
				context.Leave();
			}
		}

		/// <summary>
		/// Свойства объекта.
		/// </summary>
		public Form	Form
		{
			get{ return form; }
		}

		public ISynchronizeInvoke Syncronizer
		{
			get{ return syncronizer; }
		}

		internal Screen	ActiveScreen
		{
			get
			{
				return activeScreen;
			}
			set
			{
				// Unlike SetActiveScreen, this setter takes any screen, including null and screens
				// not in the collection.
				if( activeScreen != null ) activeScreen.Visible = false;

				activeScreen = value;

				if( activeScreen != null ) activeScreen.Visible = true;
			}
		}

		internal int ScreenWidth
		{
			get{ return screenSize.Width; }
			set{ screenSize.Width = value; }
		}

		internal int ScreenHeight
		{
			get{ return screenSize.Height; }
			set{ screenSize.Height = value; }
		}
		
		internal string FirstScreen
		{
			get{ return firstScreen; }
			set{ firstScreen = value; }
		}


		/// <summary>
		/// Метод ищет элемент управления в заданном экране по имени.
		/// </summary>
		/// <param name="screen">Экран, на котором ищем элемент</param>
		/// <param name="name">Имя искомого элемента управления.</param>
		/// <returns>Возвращает искомый элемент управления.</returns>
		private BaseControl GetScreenControl(Screen screen, string controlName)
		{
			// An ArgumentException from the screen means "not found" here. It becomes null so the
			// search can go on to the next screen.
			try{
			   BaseControl control = screen.GetControl(controlName);
			   return control;
			}
			catch( ArgumentException ) {
				return null;
			}
		}


		/// <summary>
		/// Calls Dispose so the screens break their reference cycles even when Dispose was never
		/// called directly.
		/// </summary>
		~InterfaceManager()
		{
			Dispose();
		}

		#region IDisposable Members

		/// <summary>
		/// Метод для освобождения ресурсов.
		/// </summary>
		public void Dispose()
		{
			// Обнуляем ссылку на активный экран
			activeScreen = Pinicola.Visualization.Controls.Screen.NullScreen;

			// Разрываем циклы ссылок на экранах для успешного освобождения ресурсов
			foreach( Screen screen in screens.Values )
			{
				// Every screen in the collection is disposed, NullScreen included.
				screen.Dispose();
			}
		}

		#endregion

	}
}
