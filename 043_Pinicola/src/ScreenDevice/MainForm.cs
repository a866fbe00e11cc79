/*
 * Full-screen borderless window that draws nothing itself: painting, mouse presses and releases
 * and key presses are forwarded to the interface manager, topmost and cursor settings are read
 * from the manager on load, and closing disposes the manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pinicola.ScreenDevice
{
	/// <summary>
	/// Главная форма во весь экран: передаёт нажатия, клавиши и перерисовку менеджеру интерфейса.
	/// </summary>
	public class MainForm : Form
	{
		public MainForm()
		{
			Text = "Pinicola";
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			WindowState = FormWindowState.Maximized;
			Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			BackColor = Color.Black;
			// UserPaint with AllPaintingInWmPaint and double buffering makes OnPaint draw each
			// frame into a buffer with no separate background erase, which avoids flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// The handle exists before the service's first event, which is passed to its thread.
			CreateHandle();
		}

		protected override void OnLoad(EventArgs e)
		{
			TopMost = Manager.Instance.TopMostWindow;
			if(!Manager.Instance.CursorVisible)
				Cursor.Hide();
			base.OnLoad(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Manager.Instance.InterfaceManager.ClickDown(e.X, e.Y);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Manager.Instance.InterfaceManager.ClickUp(e.X, e.Y);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			Manager.Instance.InterfaceManager.KeyDown((int)e.KeyCode, e.Shift, e.Alt, e.Control);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// base.OnPaint is not called, so no Paint event subscribers run; the manager receives
			// the clip rectangle of the invalidated area.
			Manager.Instance.InterfaceManager.Paint(e.Graphics, e.ClipRectangle);
		}

		protected override void OnClosed(EventArgs e)
		{
			Manager.Instance.Dispose();
			base.OnClosed(e);
		}
	}
}
