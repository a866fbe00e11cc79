/*
 * Modal progress window for one service command. OnShown starts a background thread that gets the
 * service, sends the subclass's command, waits up to 30 seconds for the awaited status and then
 * sets done. A UI timer checks done every 200 ms and closes the form, so the worker only sets
 * flags and all closing happens on the UI thread. StartServiceForm and StopServiceForm supply the
 * command and the status to wait for.
 */
using System;
using System.Drawing;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace SydeVia.Xenus
{
	/// <summary>
	/// A small modal window that sends one command to the Quavovel service and waits until the
	/// service reaches the awaited state. HasError tells that the command failed or timed out,
	/// IsCanceled that the person stopped waiting.
	/// </summary>
	public abstract class ServiceCommandForm : Form
	{
		private static readonly TimeSpan WaitTimeout = TimeSpan.FromSeconds(30);

		private Label messageLabel = new Label();
		private Button cancelButton = new Button();
		private System.Windows.Forms.Timer doneTimer = new System.Windows.Forms.Timer();
		private ServiceControllerStatus awaitedStatus;
		/// <summary>
		/// It is volatile so that the timer on the UI thread sees the worker thread's write.
		/// </summary>
		private volatile bool done;
		private bool hasError;
		private bool isCanceled;

		protected ServiceCommandForm(string message, ServiceControllerStatus awaitedStatus)
		{
			this.awaitedStatus = awaitedStatus;

			messageLabel.Location = new Point(16, 16);
			messageLabel.Size = new Size(264, 32);
			messageLabel.Text = message;

			cancelButton.FlatStyle = FlatStyle.System;
			cancelButton.Location = new Point(208, 56);
			cancelButton.Size = new Size(72, 23);
			cancelButton.Text = "Отмена";
			cancelButton.Click += new EventHandler(cancelButton_Click);

			doneTimer.Interval = 200;
			doneTimer.Tick += new EventHandler(doneTimer_Tick);

			Controls.Add(messageLabel);
			Controls.Add(cancelButton);
			CancelButton = cancelButton;
			ClientSize = new Size(296, 92);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Quavovel";
		}

		public bool HasError
		{
			get { return hasError; }
		}

		public bool IsCanceled
		{
			get { return isCanceled; }
		}

		protected abstract void SendCommand(ServiceController service);

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Thread worker = new Thread(new ThreadStart(RunCommand));
			worker.IsBackground = true;
			worker.Start();
			doneTimer.Start();
		}

		private void RunCommand()
		{
			try
			{
				ServiceController service = MainForm.GetService();
				SendCommand(service);
				// WaitForStatus throws a TimeoutException after 30 seconds, and the catch counts
				// that as an error, like a failure to get or command the service.
				service.WaitForStatus(awaitedStatus, WaitTimeout);
			}
			catch (Exception)
			{
				hasError = true;
			}
			done = true;
		}

		private void doneTimer_Tick(object sender, EventArgs e)
		{
			if (done)
			{
				doneTimer.Stop();
				// For example, a service that reaches the state after 1.1 seconds closes the form
				// on about the sixth tick, near 1.2 seconds.
				Close();
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Cancel only stops the waiting and closes the form; the background thread keeps
			// running until its command or wait ends.
			isCanceled = true;
			doneTimer.Stop();
			Close();
		}
	}

	public class StartServiceForm : ServiceCommandForm
	{
		public StartServiceForm() : base("Запуск сервиса Quavovel...", ServiceControllerStatus.Running)
		{
		}

		protected override void SendCommand(ServiceController service)
		{
			service.Start();
		}
	}

	public class StopServiceForm : ServiceCommandForm
	{
		public StopServiceForm() : base("Остановка сервиса Quavovel...", ServiceControllerStatus.Stopped)
		{
		}

		protected override void SendCommand(ServiceController service)
		{
			service.Stop();
		}
	}
}
