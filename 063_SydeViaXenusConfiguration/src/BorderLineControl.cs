/*
 * Paints an etched rule: a dark top row of pixels over a light second row.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.Xenus.Wizard
{
	/// <summary>
	/// An etched horizontal separator line.
	/// </summary>
	public class BorderLineControl : UserControl
	{
		public BorderLineControl()
		{
			// Invalidates the control on resize, so widening it redraws the lines to the new
			// width.
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
		}
	}
}
