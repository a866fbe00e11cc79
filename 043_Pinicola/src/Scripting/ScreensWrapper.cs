/*
 * Gives scripts access to screens: creating an empty one, looking one up by name, and reading or
 * switching the active screen. It keeps no state; every call goes straight to
 * Manager.Instance.InterfaceManager.
 */
using System.Windows.Forms;
using Pinicola.Parsing.DataModel;
using Pinicola.Visualization.Controls;
using Pinicola.Activity;
using System.Collections;

namespace Pinicola.Scripting
{
	public class ScreensWrapper
	{
		internal ScreensWrapper()
		{
		}

		public Pinicola.Visualization.Controls.Screen CreateScreen(string name)
		{
			// The new screen has no background file and no controls, and takes the form, size and
			// synchronizer already set on the interface manager.
			Pinicola.Visualization.Controls.Screen screen =
				new Pinicola.Visualization.Controls.Screen(	Manager.Instance.InterfaceManager.Form,
							name,
							string.Empty,  // Отсутствует файл фонового изображения
							new BaseControl[0],  // Отсутствует массив элементов управления
							Manager.Instance.InterfaceManager.ScreenWidth,
							Manager.Instance.InterfaceManager.ScreenHeight,
							null, null,
							Manager.Instance.InterfaceManager.Syncronizer,
							new Hashtable());

			// Registration uses Hashtable.Add, so a name already in use throws ArgumentException
			// and the new screen is not registered.
			Manager.Instance.InterfaceManager.Add(screen);

			return screen;
		}

		public Pinicola.Visualization.Controls.Screen this[string name]
		{
			get
			{
				// An unknown name gives null, not an exception.
				return Manager.Instance.InterfaceManager.GetScreen(name);
			}
		}

		public Pinicola.Visualization.Controls.Screen ActiveScreen
		{
			get
			{
				return Manager.Instance.InterfaceManager.ActiveScreen;
			}
			// The setter hides the previous screen and shows the new one; null is accepted.
			set
			{
				Manager.Instance.InterfaceManager.ActiveScreen = value;
			}
		}
	}
}
