using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.Xenus.Wizard
{
	/// <summary>
	/// The dialog of a configurator's wizard: it hosts the pages added to it, one at a time and
	/// filling it, above a Next (Finish on the final page) and a Cancel button. Finish closes it
	/// with DialogResult.OK once the current page's PageChange agrees; Cancel closes it with
	/// DialogResult.Cancel.
	/// </summary>
	public class WizardForm : Form
	{
		private Panel contentPanel;
		private Panel buttonPanel;
		private BorderLineControl borderLineControl;
		private Button nextButton;
		private Button cancelButton;
		private ArrayList pages = new ArrayList();
		private WizardPage currentPage;
		private bool isFinalPage;

		public WizardForm()
		{
			contentPanel = new Panel();
			buttonPanel = new Panel();
			borderLineControl = new BorderLineControl();
			nextButton = new Button();
			cancelButton = new Button();

			contentPanel.Dock = DockStyle.Fill;
			contentPanel.AutoScroll = true;

			borderLineControl.Dock = DockStyle.Top;
			borderLineControl.Height = 2;

			nextButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			nextButton.FlatStyle = FlatStyle.System;
			nextButton.Size = new Size(80, 23);
			nextButton.Text = "Далее >";
			nextButton.Enabled = false;
			nextButton.Click += new EventHandler(nextButton_Click);

			cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cancelButton.FlatStyle = FlatStyle.System;
			cancelButton.Size = new Size(80, 23);
			cancelButton.Text = "Отмена";
			cancelButton.DialogResult = DialogResult.Cancel;

			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Height = 40;
			buttonPanel.Controls.Add(borderLineControl);
			buttonPanel.Controls.Add(nextButton);
			buttonPanel.Controls.Add(cancelButton);

			Controls.Add(contentPanel);
			Controls.Add(buttonPanel);
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Мастер настройки";
			ClientSize = new Size(520, 380);
		}

		/// <summary>
		/// Creates a page of pageType with these constructor arguments, puts it in the form
		/// (hidden until it becomes current) and returns it.
		/// </summary>
		public WizardPage Add(Type pageType, params object[] args)
		{
			WizardPage page = (WizardPage)Activator.CreateInstance(pageType, args);
			page.Visible = false;
			ClientSize = new Size(Math.Max(ClientSize.Width, page.Width),
				Math.Max(ClientSize.Height, page.Height + buttonPanel.Height));
			page.Dock = DockStyle.Fill;
			contentPanel.Controls.Add(page);
			pages.Add(page);
			return page;
		}

		public WizardPage CurrentPage
		{
			get { return currentPage; }
			set
			{
				if (currentPage != null)
					currentPage.Visible = false;
				currentPage = value;
				if (currentPage != null)
					currentPage.Visible = true;
			}
		}

		public bool CancelEnabled
		{
			get { return cancelButton.Enabled; }
			set { cancelButton.Enabled = value; }
		}

		public bool NextEnabled
		{
			get { return nextButton.Enabled; }
			set { nextButton.Enabled = value; }
		}

		public bool IsFinalPage
		{
			get { return isFinalPage; }
			set
			{
				isFinalPage = value;
				nextButton.Text = value ? "Готово" : "Далее >";
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			cancelButton.Location = new Point(buttonPanel.Width - cancelButton.Width - 8, 9);
			nextButton.Location = new Point(cancelButton.Left - nextButton.Width - 8, 9);
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			if (currentPage == null || !currentPage.RaisePageChange())
				return;

			if (isFinalPage)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else if (pages.IndexOf(currentPage) + 1 < pages.Count)
			{
				CurrentPage = (WizardPage)pages[pages.IndexOf(currentPage) + 1];
			}
		}
	}
}
