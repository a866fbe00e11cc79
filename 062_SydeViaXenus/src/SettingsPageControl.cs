/*
 * activePlugin is the state that every action shares. ShowConfiguration sets it to the first
 * plug-in whose IsCompatible accepts the freshly loaded node, or to null, and every action ends by
 * calling ShowConfiguration again. The combo box lists descriptions in the order of the plugins
 * array, so its index maps straight into that array. The showing flag tells selections made by
 * code apart from the person's. Errors from loading, plug-in calls or saving become messages and
 * are not thrown.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.PluginInterface;

namespace SydeVia.Xenus
{
	/// <summary>
	/// The page of one configuration slot: the plug-ins that share its ConfigurationPath. It shows
	/// the slot's node from the service's config through the compatible plug-in's information
	/// control, writes another plug-in's default configuration when the person picks it, and
	/// runs the plug-in's wizard on a copy of the node, saving the copy when the wizard finishes.
	/// </summary>
	public class SettingsPageControl : UserControl
	{
		private Label headerLabel;
		private Label pluginLabel;
		private ComboBox pluginComboBox;
		private Button configureButton;
		private Button defaultButton;
		private BorderLineControl borderLineControl1;
		private Panel infoPanel;

		private IPlugin[] plugins;
		private IPlugin activePlugin;
		private bool showing;

		public SettingsPageControl(IPlugin[] plugins)
		{
			this.plugins = plugins;
			InitializeComponent();

			// Needs at least one plug-in, since plugins[0] gives the header: its Name, or its
			// Group when Name is empty.
			headerLabel.Text = plugins[0].Name.Length > 0 ? plugins[0].Name : plugins[0].Group;
			foreach (IPlugin plugin in plugins)
			{
				pluginComboBox.Items.Add(plugin.Description);
			}
			pluginComboBox.Enabled = plugins.Length > 1;
			ShowConfiguration();
		}

		private string ConfigurationPath
		{
			get { return plugins[0].ConfigurationPath; }
		}

		/// <summary>
		/// Reads the slot's node anew and shows it: the information control of the first
		/// compatible plug-in, VoidInformationControl when the config has no such node, or the
		/// reason when no plug-in fits or the file cannot be read.
		/// </summary>
		private void ShowConfiguration()
		{
			activePlugin = null;
			Control info;
			try
			{
				XmlNode node = MainForm.LoadConfigurationNode(ConfigurationPath);
				if (node == null)
				{
					info = new VoidInformationControl(null);
				}
				else
				{
					foreach (IPlugin plugin in plugins)
					{
						if (plugin.IsCompatible(node))
						{
							activePlugin = plugin;
							break;
						}
					}
					info = activePlugin == null
						? MessageControl("Настройки не подходят ни одному модулю. Выберите модуль и запишите его настройки по умолчанию.")
						: (Control)Activator.CreateInstance(activePlugin.InformationControl, new object[] { node });
				}
			}
			catch (Exception e)
			{
				info = MessageControl(Reason(e));
			}

			showing = true;
			// Setting SelectedIndex raises SelectedIndexChanged, and showing makes the handler
			// ignore it. Otherwise a null activePlugin would differ from plugins[0] and prompt the
			// person to write defaults.
			pluginComboBox.SelectedIndex = activePlugin == null ? 0 : Array.IndexOf(plugins, activePlugin);
			showing = false;
			// The wizard needs a compatible plug-in that has a configuration form.
			configureButton.Enabled = activePlugin != null && activePlugin.ConfigurationForm != null;

			while (infoPanel.Controls.Count > 0)
			{
				// Disposing a child removes it from infoPanel.Controls, and that is what lets this
				// loop end.
				infoPanel.Controls[0].Dispose();
			}
			infoPanel.Controls.Add(info);
		}

		private static Control MessageControl(string text)
		{
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.Text = text;
			return label;
		}

		private static string Reason(Exception e)
		{
			// Activator.CreateInstance wraps a constructor's exception in
			// TargetInvocationException, so the inner message is the one shown.
			return e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message;
		}

		/// <summary>
		/// Replaces the slot's node with the plug-in's default configuration, once the person
		/// agrees.
		/// </summary>
		private void WriteDefaultConfiguration(IPlugin plugin)
		{
			if (MessageBox.Show(FindForm(), "Записать в конфигурацию настройки по умолчанию модуля \"" + plugin.Description + "\"?",
				"Xenus", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					MainForm.SaveConfigurationNode(ConfigurationPath, plugin.DefaultConfiguration);
				}
				catch (Exception e)
				{
					MessageBox.Show(FindForm(), Reason(e), "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			// This also runs after No or a failed save, so the page shows the file's current
			// content and the combo box returns to the active plug-in.
			ShowConfiguration();
		}

		private void pluginComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Picking the active plug-in's entry does nothing; only a different entry offers to
			// write its defaults.
			if (!showing && plugins[pluginComboBox.SelectedIndex] != activePlugin)
			{
				WriteDefaultConfiguration(plugins[pluginComboBox.SelectedIndex]);
			}
		}

		private void defaultButton_Click(object sender, EventArgs e)
		{
			// Uses the selected entry, which after ShowConfiguration is the active plug-in or, if
			// there is none, the first plug-in.
			WriteDefaultConfiguration(plugins[pluginComboBox.SelectedIndex]);
		}

		/// <summary>
		/// The wizard edits a fresh copy of the node in place; only a finished wizard's copy is
		/// saved, so Cancel leaves the file as it was.
		/// </summary>
		private void configureButton_Click(object sender, EventArgs e)
		{
			try
			{
				XmlNode node = MainForm.LoadConfigurationNode(ConfigurationPath);
				// activePlugin is not null here, because ShowConfiguration enables the button only
				// when it and its ConfigurationForm are set.
				using (Form wizard = (Form)Activator.CreateInstance(activePlugin.ConfigurationForm, new object[] { node }))
				{
					if (wizard.ShowDialog(FindForm()) == DialogResult.OK)
					{
						MainForm.SaveConfigurationNode(ConfigurationPath, node);
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(FindForm(), Reason(exc), "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			ShowConfiguration();
		}

		private void InitializeComponent()
		{
			this.headerLabel = new System.Windows.Forms.Label();
			this.pluginLabel = new System.Windows.Forms.Label();
			this.pluginComboBox = new System.Windows.Forms.ComboBox();
			this.configureButton = new System.Windows.Forms.Button();
			this.defaultButton = new System.Windows.Forms.Button();
			this.borderLineControl1 = new SydeVia.Xenus.BorderLineControl();
			this.infoPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// headerLabel
			// 
			this.headerLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.headerLabel.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			this.headerLabel.Location = new System.Drawing.Point(16, 8);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(408, 20);
			// 
			// pluginLabel
			// 
			this.pluginLabel.Location = new System.Drawing.Point(16, 36);
			this.pluginLabel.Name = "pluginLabel";
			this.pluginLabel.Size = new System.Drawing.Size(56, 20);
			this.pluginLabel.Text = "Модуль:";
			// 
			// pluginComboBox
			// 
			this.pluginComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pluginComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.pluginComboBox.Location = new System.Drawing.Point(80, 32);
			this.pluginComboBox.Name = "pluginComboBox";
			this.pluginComboBox.Size = new System.Drawing.Size(344, 21);
			this.pluginComboBox.TabIndex = 0;
			this.pluginComboBox.SelectedIndexChanged += new System.EventHandler(this.pluginComboBox_SelectedIndexChanged);
			// 
			// configureButton
			// 
			this.configureButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.configureButton.Location = new System.Drawing.Point(80, 64);
			this.configureButton.Name = "configureButton";
			this.configureButton.Size = new System.Drawing.Size(104, 23);
			this.configureButton.TabIndex = 1;
			this.configureButton.Text = "Настроить...";
			this.configureButton.Click += new System.EventHandler(this.configureButton_Click);
			// 
			// defaultButton
			// 
			this.defaultButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.defaultButton.Location = new System.Drawing.Point(192, 64);
			this.defaultButton.Name = "defaultButton";
			this.defaultButton.Size = new System.Drawing.Size(104, 23);
			this.defaultButton.TabIndex = 2;
			this.defaultButton.Text = "По умолчанию";
			this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
			// 
			// borderLineControl1
			// 
			this.borderLineControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.borderLineControl1.Location = new System.Drawing.Point(0, 96);
			this.borderLineControl1.Name = "borderLineControl1";
			this.borderLineControl1.Size = new System.Drawing.Size(440, 3);
			// 
			// infoPanel
			// 
			this.infoPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.infoPanel.AutoScroll = true;
			this.infoPanel.Location = new System.Drawing.Point(8, 104);
			this.infoPanel.Name = "infoPanel";
			this.infoPanel.Size = new System.Drawing.Size(424, 248);
			this.infoPanel.TabIndex = 3;
			// 
			// SettingsPageControl
			// 
			this.Controls.Add(this.infoPanel);
			this.Controls.Add(this.borderLineControl1);
			this.Controls.Add(this.defaultButton);
			this.Controls.Add(this.configureButton);
			this.Controls.Add(this.pluginComboBox);
			this.Controls.Add(this.pluginLabel);
			this.Controls.Add(this.headerLabel);
			this.Name = "SettingsPageControl";
			this.Size = new System.Drawing.Size(440, 358);
			this.ResumeLayout(false);
		}
	}
}
