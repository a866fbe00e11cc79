using System.Drawing;
using System.Drawing.Drawing2D;

namespace Pinicola.Visualization
{
	/// <summary>
	/// Draws a control at its own offset. Enter and Leave must be called as a pair around the
	/// drawing code.
	/// </summary>
	public class GraphicsContext
	{
		private Graphics graphics;
		private Point offset;
		private Rectangle clip;
		private GraphicsState graphicsState;
		
		public GraphicsContext(Graphics graphics, Point offset, Rectangle clip)
		{
			this.graphics = graphics;
			this.offset = offset;
			this.clip = clip;
		}

		/// <summary>
		/// A child's context: the offset is added to the parent's, and the clip, given in the
		/// child's own coordinates, is cut to the part of the parent's clip that it covers.
		/// </summary>
		public GraphicsContext(GraphicsContext parent, Point offset, Rectangle clip)
		{
			this.graphics = parent.graphics;
			this.offset = new Point(parent.offset.X + offset.X, parent.offset.Y + offset.Y);
			Rectangle parentClip = parent.clip;
			parentClip.Offset(-offset.X, -offset.Y);
			this.clip = Rectangle.Intersect(clip, parentClip);
		}
		
		/// <summary>
		/// The saved state is held in a single field. Calling Enter twice before Leave overwrites
		/// it, and the first saved state can no longer be restored.
		/// </summary>
		public void Enter()
		{
			graphicsState = graphics.Save();
			// Resetting to the identity matrix discards any transform set by the caller. The
			// offset is then applied from the device origin; it is not added to an existing
			// translation.
			graphics.Transform = new Matrix();
			graphics.TranslateTransform(offset.X, offset.Y);
			Region clipRegion = graphics.Clip;
			clipRegion.Intersect(new Region(clip));
			graphics.Clip = clipRegion;
		}

		public void Leave()
		{
			// Restores the transform and clip that were saved in Enter.
			graphics.Restore(graphicsState);
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// True when the clip rectangle has zero width or height.
		/// </summary>
		public bool Empty
		{
			get { return clip.IsEmpty; }
		}

	}
}
