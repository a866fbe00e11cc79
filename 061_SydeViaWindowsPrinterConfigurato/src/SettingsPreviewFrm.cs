/*
 * Base dialog that places a given preview control above a separator line and one close button, and
 * titles the window with the caption. The preview is added first, so it is Controls[0]. Subclasses
 * use that index to pass settings to the preview once this constructor has run.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Окно предпросмотра: предпросмотр над разделительной линией и кнопкой закрытия (как
	/// <see cref="ImageLineSettingsPreviewFrm"/>).
	/// </summary>
	internal class SettingsPreviewFrm : Form
	{
		private Button button1;
		private BorderLineCtrl borderLineCtrl1;

		protected SettingsPreviewFrm(Control preview, string caption)
		{
			button1 = new Button();
			borderLineCtrl1 = new BorderLineCtrl();
			button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// The single button is both AcceptButton and CancelButton and returns Cancel, so
			// Enter, Esc and a click all close the dialog.
			button1.DialogResult = DialogResult.Cancel;
			button1.Location = new Point(312, 336);
			button1.Name = "button1";
			button1.Size = new Size(88, 24);
			button1.Text = "Закрыть";
			borderLineCtrl1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			borderLineCtrl1.Location = new Point(8, 324);
			borderLineCtrl1.Size = new Size(392, 3);
			preview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			preview.BackColor = Color.White;
			preview.Location = new Point(8, 8);
			preview.Size = new Size(392, 308);
			AcceptButton = button1;
			CancelButton = button1;
			ClientSize = new Size(408, 368);
			Controls.Add(preview);
			Controls.Add(button1);
			Controls.Add(borderLineCtrl1);
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterParent;
			Text = caption;
		}
	}
}
