/*
 * Control that cycles through a list of images, showing one at a time and advancing on a timer.
 * Image names may contain ${name} tokens, which are resolved at each paint. A placeholder is drawn
 * when the list is empty or the image can't be loaded. The timer fires once per start; each tick
 * is passed through Syncronizer to TimerMethod, which advances the index and invalidates, and then
 * the timer is started again. Visibility changes and the Interval setter start or stop the timer,
 * and an interval of zero keeps it stopped.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using log4net;

namespace Pinicola.Visualization.Controls
{
	public class Banner : Pinicola.Visualization.Controls.SizeableControl
	{

		#region Данные

		private delegate void TimerDelegate();

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private int    interval;
		private System.Timers.Timer timer;

		/// <summary>
		/// Индекс текущей картинки
		/// </summary>
		private int    imageIndex;

		/// <summary>
		/// Строковый список имен картинок
		/// </summary>
		private StringList imageNames = new StringList();

		#endregion // Данные

		#region Конструкторы

		public Banner(string name, int x, int y, int width, int height, string[] imageNames, int interval) : base(null, name, x, y, width, height)
		{

			if (imageNames != null)
			{
				this.imageNames.Add(imageNames);
			}
			this.interval = interval;

			timer = new System.Timers.Timer();
			// One-shot timer: OnTimerElapsed starts it again only after the Invoke call returns,
			// so ticks don't overlap.
			timer.AutoReset = false;
			timer.Enabled = false;
			timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimerElapsed);

			imageIndex = 0;

			this.imageNames.Change += new StringList.ChangeHandler(ImagesChange);
		}

		#endregion // Конструкторы

		#region Методы

		public override void Paint(GraphicsContext graphicsContext)
		{
			Graphics g = graphicsContext.Graphics;

			if (isVisible)
			{
				if (imageNames.Count != 0)
				{
					// Wraps the index in case the list shrank since the last tick; for example,
					// index 4 with 3 names becomes 1.
					imageIndex	%= imageNames.Count;
				}
				else
				{
					imageIndex = 0;
				}
				Bitmap image = null;
				if (imageNames.Count != 0)
				{
					string localImageName = Manager.Instance.VariableManager.ReplaceTokens(imageNames[imageIndex]);
					image = Manager.Instance.ImageManager.GetImage(localImageName, g.DpiX, g.DpiY);
				}
				if (image != null)
				{
					DrawBitmap(g, image);
				}
				else
				{
					DrawPlug(
						g
						, "Картинка "+imageIndex
						, Color.White
						, Color.DarkGray
						, Color.Black);
				}
				
			}

			base.Paint (graphicsContext );
		}

		protected override void OnVisibleChange(bool visible)
		{
			base.OnVisibleChange (visible);

			// On becoming visible, the banner starts again from the first image. A zero interval
			// leaves the timer stopped, so the first image stays on screen.
			if (visible && isVisible)
			{
				if (interval != 0)
				{
					timer.Enabled = true;
					timer.Interval = interval;
				}
				imageIndex = 0;
				
			}
			else if (!visible)
			{
				timer.Enabled = false;
			}
		}

		public override void Dispose()
		{
			timer.Dispose();
			base.Dispose();
		}

		public void Reset()
		{
			imageIndex = 0;
			if (timer.Enabled)
			{
				timer.Enabled = false;
				// Turning the timer off and on restarts its countdown, so the first image gets a
				// full interval.
				timer.Enabled = true;
				timer.Interval = interval;
			}
		}

		#endregion // Методы

		#region Свойства

		public StringList ImageNames
		{
			get
			{
				return imageNames;
			}
		}

		public int Interval
		{
			get
			{
				return interval;
			}
			set
			{
				interval = value;
				if (isVisible)
				{
					if (value != 0)
					{
						timer.Interval = value;

						if (!timer.Enabled)						
						{
							timer.Enabled = true;
						}
					}
					else
					{
						timer.Enabled = false;
					}
				}
			}
		}
		
		#endregion // Свойства

		#region Обработчики событий

		private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			Syncronizer.Invoke(new TimerDelegate(TimerMethod), (object[])null);
			timer.Start();				
		}

		private void TimerMethod()
		{
			imageIndex++;
			if (imageNames.Count != 0)
			{
				imageIndex	%= imageNames.Count;
			}
			else
			{
				imageIndex = 0;
			}

			Invalidate();
		}

		private void ImagesChange(StringList strings)
		{
			Invalidate();
		}
		
		#endregion // Обработчики событий
		
	}
}
