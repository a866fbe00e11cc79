/*
 * Top-level control that ties a tree of controls to a Windows Forms form. Painting draws a named
 * background image, or a light gray plug when the image lookup returns nothing, and then paints
 * the children on top. Invalidation goes straight to the form and is moved onto the form's thread
 * when needed. Screens start hidden, and changing Visible drives activation and deactivation:
 * configured events run through the handlers pool and the Activate and Deactivate events are
 * raised. Hiding also disables every chronometer on the screen.
 */
namespace Pinicola.Visualization.Controls
{
	using System;
  using System.Collections;
	using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using System.Reflection;
  using log4net;

  using Pinicola.Activity;
	using Pinicola.Visualization;

 public class Screen: BaseControl
 {
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Has the same signature as Invalidate(Rectangle), so the call can be posted again on the
		/// form's thread.
		/// </summary>
		private delegate void InvalidateHandler(Rectangle rect);

    private Form form;
    private string backgroundImageName;
    private ISynchronizeInvoke syncronizer;

    /// <summary>
    /// A static instance, so one NullScreen is shared by every use of Screen.NullScreen.
    /// </summary>
    private static Screen nullScreen = new NullScreen();

    private ChronometerList chronometers;

    private Event activateEvent;
    private Event deactivateEvent;

    public event ControlEventHandler Activate;
    public event ControlEventHandler Deactivate;

    private Screen(Form form, BaseControl[] controls, 
      string name, int width, int height, 
      Event activateEvent, Event deactivateEvent,
      ISynchronizeInvoke syncronizer):
    base(null, name, 0, 0, width, height, false)
    {
      this.form = form;
      this.syncronizer = syncronizer;

      if (controls == null)
        throw new ArgumentException("Ошибка создания экрана. Список элементов управления не инициализирован.", "contols");
      
      // Each control becomes a child through AddControl, so duplicate names throw during
      // construction.
      foreach(BaseControl control in controls)
        AddControl(control);
      
      this.activateEvent = activateEvent;
      this.deactivateEvent = deactivateEvent;

      if (log.IsDebugEnabled)
      {
        if (this.activateEvent != null)
          log.Debug("--- Обработчик события активации: '"+ this.activateEvent.Name + "'. ");

        if (this.deactivateEvent != null)
          log.Debug("--- Обработчик события деактивации: '"+ this.deactivateEvent.Name + "'. ");
      }

      // This list is only a default; the internal constructor replaces it with a new list right
      // after this body runs.
      if (this.chronometers == null)
        this.chronometers = new ChronometerList(this);
    }

    protected Screen(string name):
    base(null, name, 0, 0, 0, 0, false)
    {
      chronometers = new ChronometerList(this);
    }

    internal Screen(Form form, 
      string name, string backgroundImageName,
      BaseControl[] controls, int width, int height, 
      Event activateEvent, Event deactivateEvent,
      ISynchronizeInvoke syncronizer,
      Hashtable chronometers):
    this(form, controls, name, width, height, activateEvent, deactivateEvent, syncronizer)
    {
      this.backgroundImageName = backgroundImageName;
      this.chronometers = new ChronometerList(this);
        
      // Only the table's values are used. Each chronometer goes into the new list bound to this
      // screen.
      foreach(Chronometer chronometer in chronometers.Values)
      {
        if (log.IsDebugEnabled)
          log.Debug("Создание экрана содержащего хронометр '" + chronometer.Name + "'.");

        this.chronometers.Add(chronometer);
      }
    }


    public static Screen NullScreen
    {
      get{ return nullScreen; }
    }

    #region overrides
    public override void Paint(GraphicsContext graphicsContext)
    {
      Graphics graphics = graphicsContext.Graphics;
      CustomizeGraphics(graphics);

      // The image is looked up by name at the target's DPI; a null result falls back to the gray
      // plug showing the screen name.
      Bitmap bitmap = Manager.Instance.ImageManager.GetImage(backgroundImageName, graphics.DpiX, graphics.DpiY);

      if (bitmap != null)
      {
      	DrawBitmap(graphics, bitmap);
      }
      else
      {
      	DrawPlug(graphics, "Screen " + name, Color.LightGray, Color.Empty, Color.Black);
      }

      // Children are painted after the background so they appear on top of it.
      base.Paint(graphicsContext);
    }

    /// <summary>
    /// Replaces the base class's climb up the tree. Nothing happens without a form or while hidden,
    /// and a call from another thread comes back into this method on the form's thread through
    /// Invoke.
    /// </summary>
    public override void Invalidate(Rectangle rectangle)
    {
      if (form != null && isVisible)
        if (form.InvokeRequired)
          form.Invoke(new InvalidateHandler(Invalidate), new object[] {rectangle});
        else
          form.Invalidate(rectangle);
    }

    #endregion
    #region event handlers

    protected override void OnVisibleChange(bool visible)
    {
      // Children are told of the change first, and then this screen handles activation or
      // deactivation.
      base.OnVisibleChange(visible);

      // When this is called from the Visible setter, isVisible already holds the new value, so
      // showing leads to activation.
      if (visible && isVisible )
        NotifyActivate();
      else if (!visible)
      {
        if (log.IsDebugEnabled)
          log.Debug("Деактивация экрана '" + name + "'.");

        if (chronometers != null)
        {
          foreach(Chronometer chronometer in chronometers.Values)
          {
            if (log.IsDebugEnabled)
              log.Debug("Деактивация хронометра '" + chronometer.Name + "' на экране '" + name + "'.");

            // Hiding disables every chronometer; showing the screen does not turn them back on
            // here.
            chronometer.Enabled = false;
          }
        }

        NotifyDeactivate();
      }
    }


    /// <summary>
    /// Returns null when the name is unknown, unlike GetControl, which throws.
    /// </summary>
    internal virtual Chronometer GetChronometer(string name)
    {
      if (chronometers == null)
        return null;

      if (chronometers.Contains(name))
        return (Chronometer)chronometers[name];
      else
        return null;
    }

    public string BackgroundImageName
    {
      set
      {
        backgroundImageName = value;
        // Repaints the whole screen so the new background appears; this does nothing while hidden
        // or without a form.
        Invalidate();
      }
      get{return backgroundImageName;}
    }

	public ChronometerList Timers
	{
		get
		{
			return chronometers;
		}
	}

    /// <summary>
    /// End of the Syncronizer chain that child controls climb to.
    /// </summary>
    public override ISynchronizeInvoke Syncronizer
    {
      get
      {
        return syncronizer;
      }
    }

    #endregion

    #region Drawing helpers
    private void CustomizeGraphics(Graphics graphics)
    {
      // These quality settings are applied on every paint, before anything is drawn.
      graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
      graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
      graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
    }

    private Bitmap DefaultBackgroundImage()
    {
      Bitmap backgroundImage = new Bitmap(Width, Height);
      Graphics grafx = Graphics.FromImage(backgroundImage);
      DrawBackground(grafx, Color.LightGray);
      DrawCaption(grafx, name, Color.Black);
      return backgroundImage;
    }

    private void DrawBackground(Graphics graphics, Color color)
    {
      SolidBrush brush = new SolidBrush(color);
      graphics.FillRectangle(brush, 0, 0, Width, Height);
    }

    private void DrawCaption(Graphics graphics, string caption, Color color)
    {
      SolidBrush brush = new SolidBrush(color);
      Font font = new Font(FontFamily.GenericSansSerif, 8);
      
      float x = Width / 2 - caption.Length * 3;
      float y = Height / 2 - 8;

      graphics.DrawString(caption, font, brush, x, y);
    }

    #endregion
    #region notifications

    private void NotifyActivate()
    {
      if (activateEvent != null)
      {
        // The configured event is processed first, and then the Activate subscribers are called
        // with this screen.
        Manager.Instance.HandlersPool.Process(activateEvent);
      }

      if (Activate != null)
        Activate(this);
    }

    private void NotifyDeactivate()
    {
	if (log.IsDebugEnabled)
		log.Debug("Уведомлнение о деактивации экрана '" + name + "'.");
      
      if (deactivateEvent != null)
		{
			if (log.IsDebugEnabled)
				log.Debug("Уведомлнение о деактивации экрана '" + name + "' - обрабатываеться обработчиком: " + deactivateEvent.Name);
			// The configured deactivation event is processed before the Deactivate subscribers
			// run.
			Manager.Instance.HandlersPool.Process(deactivateEvent);
		}

      if (Deactivate != null)
        Deactivate(this);
    }
    #endregion
 }
}
