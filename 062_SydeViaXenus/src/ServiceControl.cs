/*
 * Shows the state of a Windows service and lets the user start, stop or restart it, and can also
 * listen for log messages over UDP. The service controller comes from MainForm.GetService.
 * UpdateServiceStatus enables or disables the three toolbar buttons to match the service's status
 * and writes a status label. Each toolbar action runs a modal StartServiceForm or StopServiceForm
 * dialog and then refreshes the status. A details panel toggles a UDP listener: StartListen binds
 * a UdpClient and starts a background thread, whose ListenerThread passes each datagram to the UI
 * thread with BeginInvoke. StopListen tears the listener down. VoidInformationControl is a
 * separate fixed panel with an image and a message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;

namespace SydeVia.Xenus
{
	/// <summary>
	/// Summary description for ServiceControl.
	/// </summary>
	public class ServiceControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Error texts are shown only when a start or stop dialog reports HasError, and
		/// ServiceErrorMessage is used as the caption.
		/// </summary>
		private const string CannotStartServiceMessage = "Невозможно запустить сервис Quavovel";
		private const string CannotStopServiceMessage = "Невозможно остановить сервис Quavovel";
		private const string ServiceErrorMessage = "Ошибка работы с сервисом";
		private System.Windows.Forms.ToolBarButton startButton;
		private System.Windows.Forms.ImageList serviceImageList;
		private System.Windows.Forms.ToolBarButton separator1;
		private System.Windows.Forms.ToolBarButton stopButton;
		private System.Windows.Forms.ToolBarButton separator2;
		private System.Windows.Forms.ToolBarButton restartButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.LinkLabel servicesLinkLabel;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ToolBar serviceToolBar;
		private BorderLineControl borderLineControl1;
        private System.Windows.Forms.RichTextBox richTextBox_quavovelLog;
		/// <summary>
		/// Port bound by StartListen. The click handler overwrites it from textBox_Port before
		/// every start, and 8082 matches that box's designer text.
		/// </summary>
		private int quavovelLogPort = 8082;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.TextBox textBox_Port;
        private System.Windows.Forms.Button button_Details;
        private System.Windows.Forms.Panel panel_Details;
        /// <summary>
        /// The UI thread and the listener thread share these two fields. A null logListenerThread
        /// means nothing is listening, and StopListen resets both to null.
        /// </summary>
        private System.Net.Sockets.UdpClient udpClient = null;
		private System.Threading.Thread logListenerThread = null;
        private System.Windows.Forms.GroupBox groupBox_Log;
        private System.Windows.Forms.Button button_Log_Listen;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public ServiceControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Updates status of the service
			UpdateServiceStatus();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container holds the image list. It is released only on an explicit
			// Dispose, not from the finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void DoStartService()
		{
			Form parentForm = FindForm();
			StartServiceForm form = new StartServiceForm();
			try
			{
				// The modal dialog blocks until it closes. The finally still disposes it if
				// ShowDialog throws, but then the status is not refreshed.
				form.ShowDialog( parentForm );
				if (form.HasError)
				{
					MessageBox.Show( parentForm,  CannotStartServiceMessage, ServiceErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
			finally
			{
				form.Dispose();
			}
			UpdateServiceStatus();
		}

		private void DoStopService()
		{
			Form parentForm = FindForm();
			StopServiceForm form = new StopServiceForm();
			try
			{
				form.ShowDialog( parentForm );
				if (form.HasError)
				{
					MessageBox.Show( parentForm,  CannotStopServiceMessage, ServiceErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
			finally
			{
				form.Dispose();
			}
			// A wait cursor is shown while the service status is queried, and the finally puts the
			// cursor back even if the query throws.
			parentForm.Cursor = Cursors.WaitCursor;
			try
			{
				UpdateServiceStatus();
			}
			finally
			{
				parentForm.Cursor = Cursors.Default;
			}
		}



		/// <summary>
		/// Runs the stop dialog and then the start dialog, but starts only if the stop neither
		/// failed nor was cancelled. For example, HasError false and IsCanceled true skips the
		/// start, yet the status below is still refreshed.
		/// </summary>
		private void DoRestartService()
		{
			Form parentForm = FindForm();
			// Stops service
			bool hasStopError = false;
			bool isStopCanceled = false;
			StopServiceForm stopForm = new StopServiceForm();
			try
			{
				stopForm.ShowDialog( parentForm );
				// The results are copied out before the finally disposes the form, so the decision
				// at the start step does not touch a disposed dialog.
				hasStopError = stopForm.HasError;
				isStopCanceled = stopForm.IsCanceled;
				if (stopForm.HasError)
				{
					MessageBox.Show( parentForm,  CannotStopServiceMessage, ServiceErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
			finally
			{
				stopForm.Dispose();
			}

			if (!hasStopError && !isStopCanceled)
			{
				// Starts service
				StartServiceForm startForm = new StartServiceForm();
				try
				{
					startForm.ShowDialog( parentForm );
					if (startForm.HasError)
					{
						MessageBox.Show( parentForm,  CannotStartServiceMessage, ServiceErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error );
					}
				}
				finally
				{
					startForm.Dispose();
				}
			}

			parentForm.Cursor = Cursors.WaitCursor;
			try
			{
				UpdateServiceStatus();
			}
			finally
			{
				parentForm.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Turns a controller into the Russian status text. Null, or a SystemException when reading
		/// Status (ServiceController throws InvalidOperationException for a service that does not
		/// exist), both give the same "not installed" text. The default case covers values outside
		/// the enum.
		/// </summary>
		private string GetServiceStatus( System.ServiceProcess.ServiceController service )
		{
			if (service == null)
			{
				return "Сервис не установлен";
			}
			try
			{
				switch (service.Status)
				{
					case System.ServiceProcess.ServiceControllerStatus.ContinuePending:
						return "Продолжает работу";
					case System.ServiceProcess.ServiceControllerStatus.Paused:
						return "Приостановлен";
					case System.ServiceProcess.ServiceControllerStatus.Running:
						return "Работает";
					case System.ServiceProcess.ServiceControllerStatus.StopPending:
						return "Завешрает работу";
					case System.ServiceProcess.ServiceControllerStatus.PausePending:
						return "Приостановлеваеться";
					case System.ServiceProcess.ServiceControllerStatus.Stopped:
						return "Остановлен";
					case System.ServiceProcess.ServiceControllerStatus.StartPending:
						return "Начинает работу";
					default:
						return "Неизвестен";
				}
			}
			catch (SystemException Ex)
			{
				return "Сервис не установлен";
			}
		}

		private void UpdateServiceStatus()
		{
			System.ServiceProcess.ServiceController service = MainForm.GetService();
			if (service != null)
			{
				try
				{
					// ServiceController caches Status, so Refresh is needed to see the state after
					// a dialog has changed it.
					service.Refresh();
					// Running enables stop and restart, Stopped enables start only, and Paused
					// enables all three. Every pending state disables all three, so no new command
					// can be sent mid-transition.
					switch (service.Status)
					{
						case System.ServiceProcess.ServiceControllerStatus.ContinuePending:
							startButton.Enabled = false;
							stopButton.Enabled = false;
							restartButton.Enabled = false;
							break;
						case System.ServiceProcess.ServiceControllerStatus.Paused:
							startButton.Enabled = true;
							stopButton.Enabled = true;
							restartButton.Enabled = true;
							break;
						case System.ServiceProcess.ServiceControllerStatus.Running:
							startButton.Enabled = false;
							stopButton.Enabled = true;
							restartButton.Enabled = true;
							break;
						case System.ServiceProcess.ServiceControllerStatus.StopPending:
							startButton.Enabled = false;
							stopButton.Enabled = false;
							restartButton.Enabled = false;
							break;
						case System.ServiceProcess.ServiceControllerStatus.PausePending:
							startButton.Enabled = false;
							stopButton.Enabled = false;
							restartButton.Enabled = false;
							break;
						case System.ServiceProcess.ServiceControllerStatus.Stopped:
							startButton.Enabled = true;
							stopButton.Enabled = false;
							restartButton.Enabled = false;
							break;
						case System.ServiceProcess.ServiceControllerStatus.StartPending:
							startButton.Enabled = false;
							stopButton.Enabled = false;
							restartButton.Enabled = false;
							break;
					}
				}
				catch (SystemException Ex)
				{
					// Any failure to read the status disables every button, the same as having no
					// service.
					startButton.Enabled = false;
					stopButton.Enabled = false;
					restartButton.Enabled = false;
				}
			}
			else
			{
				startButton.Enabled = false;
				stopButton.Enabled = false;
				restartButton.Enabled = false;
			}
			// The label reuses the same controller, and GetServiceStatus reads Status from it
			// again to get its text.
			statusLabel.Text = "Статус: " + GetServiceStatus(service);
		}

		/// <summary>
		/// Runs on logListenerThread. Receive blocks until a datagram arrives and overwrites
		/// RemoteIpEndPoint with the sender's address.
		/// </summary>
		public void ListenerThread()
		{
			System.Net.IPEndPoint RemoteIpEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
			bool aborting = false;
			try
			{
				while (true)
				{
					Byte[] receiveBytes = udpClient.Receive(ref RemoteIpEndPoint);
					// Each datagram is decoded with Encoding.Default, which on .NET Framework is
					// the system ANSI code page, and is appended as one line.
					string returnData = System.Text.Encoding.Default.GetString(receiveBytes);
					// BeginInvoke queues the append on the UI thread without waiting, so the
					// receive loop never blocks on the UI.
					richTextBox_quavovelLog.BeginInvoke(new Action<string>(richTextBox_quavovelLog.AppendText), returnData + System.Environment.NewLine);
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// StopListen's Abort ends the loop here. The runtime re-raises
				// ThreadAbortException after this catch, so the thread terminates.
				aborting = true;
			}
			catch (Exception ex)
			{
				// Any other exception, such as Receive failing once the socket is closed, ends the
				// loop after the message is written.
				richTextBox_quavovelLog.AppendText("Thread " +
					System.Threading.Thread.CurrentThread.Name + "exeption:" + System.Environment.NewLine +
					ex.Message + System.Environment.NewLine);
			}
		}

		/// <summary>
		/// Binds the UDP port in quavovelLogPort, clears the log box and starts the listener thread. A
		/// bind failure throws before Start, so an unstarted thread stays stored and is reused on
		/// the next attempt.
		/// </summary>
		private void StartListen()
		{
			// A thread is created only when the field is null. IsBackground keeps it from holding
			// the process open on exit.
			if (logListenerThread == null)
			{
				logListenerThread = new System.Threading.Thread(new System.Threading.ThreadStart(ListenerThread));
				logListenerThread.IsBackground = true;
			}
			// Throws if the port is already bound. The exception reaches button_Log_Listen_Click
			// before the log box is touched.
			udpClient = new System.Net.Sockets.UdpClient(quavovelLogPort);
			richTextBox_quavovelLog.Visible = true;
			richTextBox_quavovelLog.Text = string.Empty;
			richTextBox_quavovelLog.AppendText("Local Debug: start listening." + System.Environment.NewLine);
			richTextBox_quavovelLog.AppendText(System.Environment.NewLine + "==================" + System.Environment.NewLine);
			logListenerThread.Start();
		}

		/// <summary>
		/// Closes the socket before aborting, which also unblocks a pending Receive. Join then
		/// waits until the thread has finished.
		/// </summary>
		private void StopListen()
		{
			richTextBox_quavovelLog.AppendText(System.Environment.NewLine + "==================" + System.Environment.NewLine);
			richTextBox_quavovelLog.AppendText("Local Debug: stop listening." + System.Environment.NewLine);
			if (udpClient != null)
			{
				udpClient.Close();
			}
			if (logListenerThread != null)
			{
				System.Threading.Thread localThread = logListenerThread;
				// The field is cleared before Abort and Join, so the button handler afterwards
				// sees that nothing is listening.
				logListenerThread = null;
				localThread.Abort("Stop listenning...");
				localThread.Join();
				// Appends the thread's final ThreadState, read after Join has returned.
				richTextBox_quavovelLog.AppendText(localThread.ThreadState.ToString());
			}
			udpClient = null;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SydeVia.Xenus.ServiceControl));
            this.label1 = new System.Windows.Forms.Label();
            this.serviceToolBar = new System.Windows.Forms.ToolBar();
            this.startButton = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.stopButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.restartButton = new System.Windows.Forms.ToolBarButton();
            this.serviceImageList = new System.Windows.Forms.ImageList(this.components);
            this.statusLabel = new System.Windows.Forms.Label();
            this.servicesLinkLabel = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.borderLineControl1 = new SydeVia.Xenus.BorderLineControl();
            this.richTextBox_quavovelLog = new System.Windows.Forms.RichTextBox();
            this.button_Details = new System.Windows.Forms.Button();
            this.panel_Details = new System.Windows.Forms.Panel();
            this.groupBox_Log = new System.Windows.Forms.GroupBox();
            this.label_Port = new System.Windows.Forms.Label();
            this.textBox_Port = new System.Windows.Forms.TextBox();
            this.button_Log_Listen = new System.Windows.Forms.Button();
            this.panel_Details.SuspendLayout();
            this.groupBox_Log.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label1.Location = new System.Drawing.Point(16, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(432, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Здесь вы можете посмотреть статус Windows-сервиса Quavovel, а также изменить его.";
            // 
            // serviceToolBar
            // 
            this.serviceToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.startButton,
            this.separator1,
            this.toolBarButton1,
            this.stopButton,
            this.separator2,
            this.toolBarButton2,
            this.restartButton});
            this.serviceToolBar.Divider = false;
            this.serviceToolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.serviceToolBar.DropDownArrows = true;
            this.serviceToolBar.ImageList = this.serviceImageList;
            this.serviceToolBar.Location = new System.Drawing.Point(16, 64);
            this.serviceToolBar.Name = "serviceToolBar";
            this.serviceToolBar.ShowToolTips = true;
            this.serviceToolBar.Size = new System.Drawing.Size(128, 26);
            this.serviceToolBar.TabIndex = 2;
            this.serviceToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.serviceToolBar_ButtonClick);
            // 
            // startButton
            // 
            this.startButton.Enabled = false;
            this.startButton.ImageIndex = 0;
            // 
            // separator1
            // 
            this.separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // stopButton
            // 
            this.stopButton.Enabled = false;
            this.stopButton.ImageIndex = 1;
            // 
            // separator2
            // 
            this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // restartButton
            // 
            this.restartButton.Enabled = false;
            this.restartButton.ImageIndex = 2;
            // 
            // serviceImageList
            // 
            this.serviceImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.serviceImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.serviceImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("serviceImageList.ImageStream")));
            this.serviceImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.statusLabel.Location = new System.Drawing.Point(16, 104);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(304, 32);
            this.statusLabel.TabIndex = 3;
            this.statusLabel.Text = "Статус: неопределен";
            // 
            // servicesLinkLabel
            // 
            this.servicesLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.servicesLinkLabel.AutoSize = true;
            this.servicesLinkLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.servicesLinkLabel.Location = new System.Drawing.Point(32, 392);
            this.servicesLinkLabel.Name = "servicesLinkLabel";
            this.servicesLinkLabel.Size = new System.Drawing.Size(47, 16);
            this.servicesLinkLabel.TabIndex = 4;
            this.servicesLinkLabel.TabStop = true;
            this.servicesLinkLabel.Text = "Службы";
            this.servicesLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.servicesLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.servicesLinkLabel_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 392);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // borderLineControl1
            // 
            this.borderLineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.borderLineControl1.Location = new System.Drawing.Point(0, 48);
            this.borderLineControl1.Name = "borderLineControl1";
            this.borderLineControl1.Size = new System.Drawing.Size(456, 3);
            this.borderLineControl1.TabIndex = 6;
            // 
            // richTextBox_quavovelLog
            // 
            this.richTextBox_quavovelLog.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right);
            this.richTextBox_quavovelLog.AutoWordSelection = true;
            this.richTextBox_quavovelLog.Location = new System.Drawing.Point(8, 40);
            this.richTextBox_quavovelLog.Name = "richTextBox_quavovelLog";
            this.richTextBox_quavovelLog.ReadOnly = true;
            this.richTextBox_quavovelLog.Size = new System.Drawing.Size(432, 184);
            this.richTextBox_quavovelLog.TabIndex = 7;
            this.richTextBox_quavovelLog.Text = "";
            // 
            // button_Details
            // 
            this.button_Details.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.button_Details.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_Details.Location = new System.Drawing.Point(328, 104);
            this.button_Details.Name = "button_Details";
            this.button_Details.Size = new System.Drawing.Size(112, 23);
            this.button_Details.TabIndex = 8;
            this.button_Details.Text = "Дополнительно >>";
            this.button_Details.Click += new System.EventHandler(this.button_Details_Click);
            // 
            // panel_Details
            // 
            this.panel_Details.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right);
            this.panel_Details.Controls.Add(this.groupBox_Log);
            this.panel_Details.Location = new System.Drawing.Point(8, 144);
            this.panel_Details.Name = "panel_Details";
            this.panel_Details.Size = new System.Drawing.Size(448, 232);
            this.panel_Details.TabIndex = 9;
            this.panel_Details.Visible = false;
            // 
            // groupBox_Log
            // 
            this.groupBox_Log.Controls.Add(this.label_Port);
            this.groupBox_Log.Controls.Add(this.textBox_Port);
            this.groupBox_Log.Controls.Add(this.button_Log_Listen);
            this.groupBox_Log.Controls.Add(this.richTextBox_quavovelLog);
            this.groupBox_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_Log.Location = new System.Drawing.Point(0, 0);
            this.groupBox_Log.Name = "groupBox_Log";
            this.groupBox_Log.Size = new System.Drawing.Size(448, 232);
            this.groupBox_Log.TabIndex = 8;
            this.groupBox_Log.TabStop = false;
            this.groupBox_Log.Text = "Лог";
            // 
            // label_Port
            // 
            this.label_Port.Location = new System.Drawing.Point(8, 16);
            this.label_Port.Name = "label_Port";
            this.label_Port.Size = new System.Drawing.Size(40, 23);
            this.label_Port.TabIndex = 2;
            this.label_Port.Text = "Порт: ";
            // 
            // textBox_Port
            // 
            this.textBox_Port.Location = new System.Drawing.Point(56, 16);
            this.textBox_Port.Name = "textBox_Port";
            this.textBox_Port.Size = new System.Drawing.Size(56, 20);
            this.textBox_Port.TabIndex = 3;
            this.textBox_Port.Text = "8082";
            // 
            // button_Log_Listen
            // 
            this.button_Log_Listen.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_Log_Listen.Location = new System.Drawing.Point(120, 16);
            this.button_Log_Listen.Name = "button_Log_Listen";
            this.button_Log_Listen.Size = new System.Drawing.Size(128, 23);
            this.button_Log_Listen.TabIndex = 4;
            this.button_Log_Listen.Text = "Начать слушать";
            this.button_Log_Listen.Click += new System.EventHandler(this.button_Log_Listen_Click);
            // 
            // ServiceControl
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.panel_Details);
            this.Controls.Add(this.button_Details);
            this.Controls.Add(this.borderLineControl1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.servicesLinkLabel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.serviceToolBar);
            this.Controls.Add(this.label1);
            this.Name = "ServiceControl";
            this.Size = new System.Drawing.Size(464, 424);
            this.panel_Details.ResumeLayout(false);
            this.groupBox_Log.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void servicesLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// A wait cursor is shown while the Services console starts. The inner catch reports a
			// launch failure, and the finally always restores the cursor.
			this.FindForm().Cursor = Cursors.WaitCursor;
			try
			{
				try
				{
					// services.msc is opened from the Windows system directory and is passed "/s".
					System.Diagnostics.Process.Start( Environment.SystemDirectory + @"\services.msc", "/s" );
				}
				catch (Exception Ex)
				{
					MessageBox.Show( this, Ex.Message, "Ошибка завпуска панели сервисов", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
			finally
			{
				this.FindForm().Cursor = Cursors.Default;
			}
		}

        private void serviceToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Dispatches by comparing references to the button fields. Clicks on the separator
            // buttons match none of them and are ignored.
            if (Object.ReferenceEquals( e.Button, startButton ))
            {
                DoStartService();
            }
            else if(Object.ReferenceEquals( e.Button, stopButton ))
            {
                DoStopService();
            }
            else if(Object.ReferenceEquals( e.Button, restartButton ))
            {
                DoRestartService();
            }
        }

        private void button_Details_Click(object sender, System.EventArgs e)
        {
            // Shows or hides the log panel, and the arrow in the button text points to the action
            // the next click will take.
            panel_Details.Visible = !panel_Details.Visible;
            button_Details.Text = "Дополнительно " + (panel_Details.Visible ? "<<" : ">>");
        }

        private void button_Log_Listen_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The choice depends on whether the listener thread is alive, not on the button
                // text.
                if (logListenerThread != null && logListenerThread.IsAlive)
                {
                    StopListen();
                }
                else
                {
                    // Convert.ToInt32 throws on bad text: "80x" raises FormatException, the catch
                    // shows it, and listening does not start.
                    quavovelLogPort = Convert.ToInt32(textBox_Port.Text);
                    StartListen();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Thread Error: " + System.Environment.NewLine + ex.Message,
                                "Error while starting log listener");
            }
            // The caption is recomputed after both success and failure, so it always matches
            // whether the thread is actually alive.
            button_Log_Listen.Text = (logListenerThread != null && logListenerThread.IsAlive
                                          ? "Перестать" : "Начать");
            button_Log_Listen.Text += " слушать";
        }
	}

    /// <summary>
    /// A fixed panel that shows the designer's image and a message saying the configuration has no
    /// settings for the plugin.
    /// </summary>
    public class VoidInformationControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label descriptionLabel;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Only builds the designer layout.
        /// </summary>
        public VoidInformationControl(System.Xml.XmlNode node)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Same disposal pattern as ServiceControl: the components container is released only
            // when disposing is true.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VoidInformationControl));
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionLabel.Location = new System.Drawing.Point(56, 16);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(304, 48);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "Конфигурационный файл не содержит настроек для данного плагина.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // VoidInformationControl
            // 
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.descriptionLabel);
            this.Name = "VoidInformationControl";
            this.Size = new System.Drawing.Size(360, 264);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
