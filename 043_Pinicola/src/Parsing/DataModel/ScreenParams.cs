using System;
using System.Collections;
using Pinicola.Visualization;
using Pinicola.Visualization.Controls;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры экрана: имя, фон, события активации и деактивации, элементы управления и таймеры.
	/// </summary>
	internal class ScreenParams
	{
		private string name;
		private string backgroundImage;
		private string activateEventName;
		private string deactivateEventName;
		private ArrayList controls = new ArrayList();
		private Hashtable chronometers = new Hashtable();

		public ScreenParams()
		{
			Clear();
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string BackgroundImage
		{
			get { return backgroundImage; }
			set { backgroundImage = value; }
		}

		public string ActivateEventName
		{
			get { return activateEventName; }
			set { activateEventName = value; }
		}

		public string DeactivateEventName
		{
			get { return deactivateEventName; }
			set { deactivateEventName = value; }
		}

		public BaseControl[] Controls
		{
			get { return (BaseControl[])controls.ToArray(typeof(BaseControl)); }
		}

		/// <summary>
		/// Таймеры экрана по именам.
		/// </summary>
		public Hashtable Chronometers
		{
			get { return chronometers; }
		}

		public void AddControl(BaseControl control)
		{
			controls.Add(control);
		}

		public void AddChronometer(Chronometer chronometer)
		{
			chronometers.Add(chronometer.Name, chronometer);
		}

		/// <summary>
		/// New collections rather than cleared ones, because the screen made from the previous
		/// values keeps the table it was given.
		/// </summary>
		public void Clear()
		{
			name = String.Empty;
			backgroundImage = String.Empty;
			activateEventName = String.Empty;
			deactivateEventName = String.Empty;
			controls = new ArrayList();
			chronometers = new Hashtable();
		}
	}
}
