/*
 * Base of a tree of drawn controls, in which each control keeps its children both in a name lookup
 * and in an ordered list. Painting walks the children in insertion order, but click-down hit
 * testing runs from the last child back, so the child painted on top is hit first. The child that
 * accepts a click-down is remembered so that the matching click-up reaches only that child.
 * Invalidation climbs the parent chain and shifts the rectangle at each level until an override,
 * such as the one in Screen, handles it. A base control with no parent drops the request.
 */
namespace Pinicola.Visualization.Controls
{
	using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Drawing;
	using System.Drawing.Text;

  using System.Reflection;
  using log4net;

	public abstract class BaseControl: IDisposable
	{
    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    protected BaseControl parent;
    protected string name;
    protected Point location;
    protected Size size;
    protected bool isVisible;
    protected object tag;
    /// <summary>
    /// Maps each child's name to the child for GetControl. Hashtable.Add throws on a duplicate or
    /// null key, so sibling names must be unique and non-null.
    /// </summary>
    private Hashtable controlsLookup = new Hashtable();
    /// <summary>
    /// Holds the same children in insertion order, which sets both the paint order and the reverse
    /// hit-test order.
    /// </summary>
    private ArrayList controls = new ArrayList();
    private bool isDisposed;

    /// <summary>
    /// Child that accepted the last click-down. It is cleared by every click-down, every key-down
    /// and every visibility change.
    /// </summary>
    private BaseControl pressedControl = null;
    
    protected BaseControl(BaseControl parent, string name, Point location, Size size)
		{ 
			this.parent = parent;
			this.name = name;
			this.location = location;
			this.size = size;
			isVisible = true;
      isDisposed = false;
		}

    protected BaseControl(BaseControl parent, string name, Point location, Size size, bool visible):
      this(parent, name, location, size)
    {
      // Controls built through this overload start with the given visibility.
      this.isVisible = visible;
    }

    protected BaseControl(BaseControl parent, string name, int x, int y, int width, int height):
      this(parent, name, new Point(x, y), new Size(width, height))
    {
    }
    
    protected BaseControl(BaseControl parent, string name, int x, int y, int width, int height, bool visible):
      this(parent, name, new Point(x, y), new Size(width, height), visible)
    {
    }
    #region implementation IDisposable
    /// <summary>
    /// Disposes the children recursively and only then marks this control. From then on the drawing
    /// helpers below return without drawing.
    /// </summary>
    public virtual void Dispose()
    {
      foreach(BaseControl control in controls)
        control.Dispose();

      isDisposed = true;
    }
    #endregion

    #region  members
    public virtual void Paint(GraphicsContext graphicsContext)
    {
      if (!isVisible) return;

      foreach(BaseControl control in controls)
      {
        // Each child gets a context built from this one, the child's location and a rectangle of
        // the child's size at the origin. A context that reports Empty means the child is skipped.
        GraphicsContext grafx = new GraphicsContext(graphicsContext, 
                                                    control.location, 
                                                    new Rectangle(new Point(0, 0), control.size));
        
        if (!grafx.Empty)
        {
          // Enter runs before the child's Paint and Leave runs after it, so each child paints
          // inside its own context.
          grafx.Enter();
 
          control.Paint(grafx);
        
          grafx.Leave();
        }
      }
    }

    public virtual void Invalidate(Rectangle rectangle)
    {
      if (!isVisible) return;

      if (parent != null)
      {
        // Converts the rectangle to the parent's coordinates. A child at (10, 20) that invalidates
        // (0, 0, 5, 5) asks its parent to invalidate (10, 20, 5, 5).
        Rectangle rect = new Rectangle(rectangle.X + location.X, 
                                      rectangle.Y + location.Y, 
                                      rectangle.Width, 
                                      rectangle.Height);

        parent.Invalidate(rect);
      }
    }

    public void Invalidate()
    {
      if (!isVisible) return;

      Invalidate(new Rectangle(0, 0, Width, Height));
    }
    
    // internal screen events propagation handler
    public virtual bool OnClickDown(int x, int y)
    {
      // Cleared first so that a miss leaves no stale target for the next click-up.
      pressedControl = null;

      if (!isVisible) return false;

      // Asks the children from last to first and passes each one coordinates relative to that
      // child. The first child that returns true stops the search and is remembered.
      for(int i = controls.Count - 1; i >= 0; i--)
        if (((BaseControl)controls[i]).isVisible &&
            ((BaseControl)controls[i]).OnClickDown(x - ((BaseControl)controls[i]).location.X,
                                                   y - ((BaseControl)controls[i]).location.Y))
        {
          pressedControl = (BaseControl)controls[i];
          return true;
        }
      
      return false;
    }

    public virtual void OnClickUp(int x, int y)
    {
      if (pressedControl != null)
      {
        if (log.IsDebugEnabled)
          log.Debug("Произведен клик на контроле: " + pressedControl.Name + ".");

        // Forwards the release, shifted into the pressed child's coordinates, to that child
        // wherever the release happens.
        pressedControl.OnClickUp(x - pressedControl.location.X, y - pressedControl.location.Y);
      }
    }

    public virtual bool OnKeyDown(int code, bool shift, bool alt, bool ctrl)
    {
      pressedControl = null;

      if (!isVisible) return false;

      // Unlike clicks, key presses go to the visible children in insertion order. The first child
      // that returns true ends the walk.
      foreach(BaseControl control in controls)
        if (control.isVisible &&
            control.OnKeyDown(code, shift, alt, ctrl))
        {
          return true;
        }

      return false;
    }
    #endregion

    #region event handlers

    protected virtual void OnVisibleChange(bool visible)
    {
      foreach(BaseControl control in controls)
        control.OnVisibleChange(visible);
    }
    
    #endregion
    #region visual controls creation

    public virtual BaseControl GetControl(string name)
    {
      // Searches only direct children, so a nested control must be looked up through its own
      // parent.
      if (controlsLookup.ContainsKey(name))
        return (BaseControl)controlsLookup[name];
      else
        throw new System.ArgumentException("Не найден контрол с именем " + name + ".");
    }

    public Banner CreateBanner(string name)
    {
      // Each Create method builds a child with default geometry and registers it through
      // AddControl, so a duplicate name throws here.
      Banner banner = new Banner(name, 0, 0, 0, 0, null, 0);
      
      AddControl(banner);
      
      return banner;
    }

    public Button CreateButton(string name)
    {
      Button button = new Button(name);
      
      AddControl(button);
      
      return button;
    }

    public Numbox CreateNumbox(string name)
    {
      Numbox numbox = new Numbox(name);

      AddControl(numbox);

      return numbox;
    }

    public Numpad CreateNumpad(string name)
    {
      Numpad numpad = new Numpad(name);

      AddControl(numpad);

      return numpad;
    }

    public TextBox CreateTextBox(string name)
    {
      TextBox textBox = new TextBox(name, 0, 0, 0, 0, 0, 0, Alignment.Left, null, null, null);

      AddControl(textBox);

      return textBox;
    }
    #endregion

    #region properties
    public bool IsDisposed
    {
      get{ return isDisposed; }
    }

    public virtual ISynchronizeInvoke Syncronizer
    {
      get
      {
        // Needs a parent chain that ends in a control overriding this property, such as a screen.
        return parent.Syncronizer;
      }
    }

    public string Name
    {
      get { return name; }
    }

    public virtual bool Visible
    {
      get { return isVisible; }
      set
      {
        // Setting the current value again does nothing, so it causes no repaint and no
        // notification.
        if(isVisible == value)
          return;

        pressedControl = null;

        // Invalidating both before and after the change covers both states. Invalidate returns
        // early while hidden, so the first call does the work when hiding and the second call does
        // it when showing.
        Invalidate();
        
        isVisible = value;
        
        Invalidate();

        // Children are told the new state even though their own Visible flags stay unchanged.
        OnVisibleChange(value);
      }
    }

    public BaseControl Parent
    {
      set { parent = value; }
      get { return parent; }
    }

    public int X
    {
      get{ return location.X; }
    }

    public int Y
    {
      get{ return location.Y; }
    }

    public int Width
    {
      get{ return size.Width; }
    }

    public int Height
    {
      get{ return size.Height; }
    }

    public object Tag
    {
      set{ tag = value; }
      get{ return tag; }
    }

		public BaseControl this[string name]
		{
			get
			{
				return GetControl(name);
			}
		}
    #endregion

    #region protected members - drawing
    protected bool IsInside(int x, int y)
    {
      // Both ends of each range are inclusive, so a control 100 wide accepts x from 0 through 100.
      return (x >= 0) && (x <= size.Width) && (y >= 0) && (y <= size.Height);
    }

    // drawing methods
    protected void DrawBitmap(Graphics graphics, Bitmap bitmap)
    {
      if(IsDisposed) return;
      
      if (graphics != null)
        graphics.DrawImage(bitmap, 0, 0, size.Width, size.Height);
    }

    protected void DrawBitmap(Graphics graphics, Bitmap bitmap, int x, int y, int width, int height)
    {
      if(IsDisposed) return;

      if (graphics != null)
        graphics.DrawImage(bitmap, x, y, width, height);
    }

    protected void DrawString(Graphics graphics, string s, Font font, Brush brush, float x, float y)
    {
      if(IsDisposed) return;

      if (graphics != null)
        graphics.DrawString(s, font, brush, x, y);
    }

		protected SizeF MeasureString(Graphics graphics, string s, Font font)
		{
			if(isDisposed) return SizeF.Empty;

			if (graphics != null)
				return graphics.MeasureString(s, font);

			return SizeF.Empty;
		}


    private void DrawButton(Graphics graphics, Color color)
    {
      SolidBrush backgroundBrush = new SolidBrush(Color.White);
      Pen pen = new Pen(color);

      // Width and height are reduced by one so the right and bottom edges fall inside the control.
      graphics.FillRectangle(backgroundBrush, 0, 0, size.Width - 1, size.Height - 1);
      graphics.DrawRectangle(pen, 0, 0, size.Width - 1, size.Height - 1);
    }

    private void DrawCaption(Graphics graphics, string caption, Color color, int shift)
    {
      SolidBrush brush = new SolidBrush(color);
      Font font = new Font(FontFamily.GenericSansSerif, 8);
      
      float x = size.Width / 2 - caption.Length * 3 + shift;
      float y = size.Height / 2 - 8 + shift;

      graphics.DrawString(caption, font, brush, x, y);
    }

    protected void DrawPlug(Graphics graphics, 
                            string text, 
                            Color backgroundColor, Color frameColor, 
                            Color textColor, 
                            int x, int y, int width, int height)
    {
      if (IsDisposed) return;

      if (graphics == null) return;

      // draw background
      if (!backgroundColor.IsEmpty)
      {
        SolidBrush background = new SolidBrush(backgroundColor);
        graphics.FillRectangle(background, x, y, width - 1, height - 1);
      }

      // draw frame
      if (!frameColor.IsEmpty)
      {
        Pen frame = new Pen(frameColor);
        graphics.DrawRectangle(frame, x, y, width - 1, height - 1);
      }

      // draw text
      if (!textColor.IsEmpty && text != null && text != string.Empty)
      {
        SolidBrush brush = new SolidBrush(textColor);
        Font font = new Font(FontFamily.GenericSansSerif, 8);
        
        // Rough centering uses the control's own size rather than the width and height arguments,
        // assuming about 3 pixels per character and moving 8 pixels up. For a 200x60 control and
        // 10 characters, left = 100 - 30 = 70 and top = 30 - 8 = 22, each added to x and y.
        float left = size.Width / 2 - text.Length * 3;
        float top = size.Height / 2 - 8;

        graphics.DrawString(text, font, brush, x + left, y + top);
      }
    }

    protected void DrawPlug(Graphics graphics, string text, Color backgroundColor, Color frameColor, Color textColor)
    {
      DrawPlug(graphics, text, backgroundColor, frameColor, textColor, 0, 0,  this.Width,  this.Height);
    }
    #endregion

    #region protected members
  
    protected void AddControl(BaseControl control)
    {
      // The lookup is filled first, so a duplicate or null name throws before the list or the
      // parent link changes.
      controlsLookup.Add(control.Name, control);
      controls.Add(control);
      // The parent link set here is what Invalidate and Syncronizer use to climb the tree.
      control.Parent = this;
    }

    #endregion
	}
}
