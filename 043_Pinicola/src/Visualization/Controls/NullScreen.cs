/*
 * Screen that does nothing: it paints nothing, accepts no input, has no children, returns no
 * chronometer and disposes nothing. Screen.NullScreen shares a single instance of it.
 */
namespace Pinicola.Visualization.Controls
{
  class NullScreen: Screen
  {
    public NullScreen():
    base("Null screen")
    {
    }

    #region overrides
    public override void Paint(GraphicsContext graphicsContext)
    {
    }

    
    /// <summary>
    /// Always throws, because this screen has no children.
    /// </summary>
    public override BaseControl GetControl(string name)
    {
      throw new System.ArgumentException("Не найден элемент управления " + name + ".");
    }

    public override bool OnClickDown(int x, int y)
    {
      return false;
    }

    public override void OnClickUp(int x, int y)
    {
    }

    public override bool OnKeyDown(int code, bool shift, bool alt, bool ctrl)
    {
      return false;
    }
    
    internal override Chronometer GetChronometer(string name)
    {
      return null;
    }

    public override void Dispose()
    {
    }
    #endregion
  }
}
