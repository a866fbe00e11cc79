/*
 * Edits the attributes of one DataModel.Provider in a four-tab user control. Present loads a
 * provider into the fields, ClearPresentation empties them, and each field's change handler writes
 * the edited value straight back to the provider. The provider field is the shared switch for all
 * write-back: it is null while fields are loaded or cleared, so handlers fired by those
 * programmatic text changes do nothing. Four text boxes also carry data bindings, which must be
 * removed before the next Present binds them again. The interval pattern and length fields update
 * each other through intervalsContainer, and the file-pick buttons store paths relative to the
 * owning collection's BaseURI.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;

using static SydeVia.InterfaceDesigner.DataModel;

namespace SydeVia.InterfaceDesigner.ProviderEditor
{
	/// <summary>
	/// Write-back happens only while a provider is shown and the control itself is Enabled. While
	/// the whole control is disabled, field changes update only the display.
	/// </summary>
	public class ProviderPresenter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label providerID_label;
		private System.Windows.Forms.TextBox providerID_textBox;
		private System.Windows.Forms.GroupBox groupBox_Provider;
		private System.Windows.Forms.Label providerName_label;
		private System.Windows.Forms.TextBox providerName_textBox;
		private System.Windows.Forms.Label headerImage_label;
		private System.Windows.Forms.TextBox headerImage_textBox;
		private System.Windows.Forms.Button headerImage_button;
		private System.Windows.Forms.Label contractNumberRegex_label;
		private System.Windows.Forms.TextBox contractNumberRegex_textBox;
		private System.Windows.Forms.Button contractNumberRegex_button;
		private System.Windows.Forms.GroupBox commission_groupBox;
		private System.Windows.Forms.Label minSum_label;
		private System.Windows.Forms.TextBox minSum_textBox;
		private System.Windows.Forms.Label commission_label;
		private System.Windows.Forms.TextBox commission_textBox;
		private System.Windows.Forms.Label minimalCommissionSum_label;
		private System.Windows.Forms.TextBox minimalCommissionSum_textBox;
		private System.Windows.Forms.Label watermarkSum_label;
		private System.Windows.Forms.TextBox watermarkSum_textBox;
		private System.Windows.Forms.Label commissionText_label;
		private System.Windows.Forms.TextBox commissionText_textBox;
		private System.Windows.Forms.GroupBox payment_groupBox;
		private System.Windows.Forms.Label paymentDescription_label;
		private System.Windows.Forms.TextBox paymentDescription_textBox;
		private System.Windows.Forms.Label paymentParameter1_label;
		private System.Windows.Forms.TextBox paymentParameter1_textBox;
		private System.Windows.Forms.Label paymentParameter_Desc_label;
		private System.Windows.Forms.TextBox paymentParameter_Desc_textBox;
		private System.Windows.Forms.Label checkParameter1_label;
		private System.Windows.Forms.TextBox checkParameter1_textBox;
		private System.Windows.Forms.Label checkParameter2_label;
		private System.Windows.Forms.TextBox checkParameter2_textBox;
		private System.Windows.Forms.GroupBox misc_groupBox;
		private System.Windows.Forms.TextBox operatorWarningMessage_textBox;
		private System.Windows.Forms.Label contractNumberRightMessage_label;
		private System.Windows.Forms.TextBox contractNumberRightMessage_textBox;
		private System.Windows.Forms.CheckBox isShowWarning_checkBox;
		private System.Windows.Forms.TextBox contractNumberLeftMessage_textBox;
		private System.Windows.Forms.TextBox contractNumberLabel_textBox;
		private System.Windows.Forms.Label contractNumberLabel_label;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage general_tabPage;
		private System.Windows.Forms.TabPage payments_tabPage;
		private System.Windows.Forms.TabPage check_tabPage;
		private System.Windows.Forms.TabPage misc_tabPage;
		private System.Windows.Forms.Button operatorWarningMessage_button;
		private System.Windows.Forms.Button contractNumberLeftMessage_button;
		private System.Windows.Forms.Button contractNumberRightMessage_button;
		private System.Windows.Forms.Button contractNumberLabel_button;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Label contractNumberLeftMessage_label;
		private System.Windows.Forms.Label contractNumberFormatPattern_label;
		private System.Windows.Forms.TextBox contractNumberFormatPattern_textBox;
		private System.Windows.Forms.TextBox contractNumberIntervalPattern_textBox;
		private System.Windows.Forms.Label contractNumberIntervalPattern_label;
		private System.Windows.Forms.TextBox paymentCreateRequestHandlerName_textBox;
		private System.Windows.Forms.Label paymentCreateRequestHandlerName_label;
		private System.Windows.Forms.TextBox contractNumberMinimalLength_textBox;
		private System.Windows.Forms.Label contractNumberMinimalLength_label;
		/// <summary>
		/// This box has no label of its own. It shows the number of intervals in the pattern plus
		/// one, and editing it rewrites the interval pattern.
		/// </summary>
		private System.Windows.Forms.TextBox contractNumberLength_textBox;
		private System.Windows.Forms.Label commisionType_label;
		/// <summary>
		/// The selected index of this combo box is the value stored in Provider.CommisionType, not
		/// the item text.
		/// </summary>
		private System.Windows.Forms.ComboBox commisionType_comboBox;
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Called with the header image text box content when its button is pressed. While it is
		/// null, that button does nothing.
		/// </summary>
		public MainForm.ShowResourceDelegate showResource = null;
	
		/// <summary>
		/// Провайдер, атрибуты которого необходимо отредактировать
		/// </summary>
		private DataModel.Provider provider = null;

		/// <summary>
		/// Контейнер интервалов, находящихся в атрибуте провайдера 'ContractNumberIntervalPattern'
		/// </summary>
		private IntervalsContainer intervalsContainer = null;

		/// <summary>
		/// Создание объекта, графического представления провайдера
		/// </summary>
		public ProviderPresenter()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();
			// Items are added in the order of Provider.CommisionTypes because a position in this
			// list is what gets stored. Reordering that list changes which label a stored
			// CommisionType value shows.
			commisionType_comboBox.Items.AddRange(Provider.CommisionTypes);
		}

		/// <summary>
		/// Очистить представление атрибутов провайдера
		/// </summary>
		public virtual void ClearPresentation()
		{
			// Dropping the provider first means the text resets below fire TextChanged handlers
			// that skip write-back. Without it, clearing the form would blank the provider's
			// attributes.
			provider = null;

			// Bindings must be removed before the next Present adds new ones for the same "Text"
			// property; adding a second binding to the same property throws. Mono keeps a removed
			// binding writing into its provider, so each one is stopped first.
			foreach (Control control in new Control[] { providerID_textBox, providerName_textBox, headerImage_textBox, contractNumberRegex_textBox })
				foreach (Binding binding in control.DataBindings)
					binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
			// After clearing, each box has no binding, so Present can add a fresh "Text" binding
			// to the next provider.
			providerID_textBox.DataBindings.Clear();
			providerName_textBox.DataBindings.Clear();
			headerImage_textBox.DataBindings.Clear();
			contractNumberRegex_textBox.DataBindings.Clear();
			
			// Only the display changes here, because provider is already null. The next Present
			// overwrites these fields anyway.
			providerID_textBox.Text = String.Empty;
			providerName_textBox.Text = String.Empty;
			headerImage_textBox.Text = String.Empty;
			contractNumberRegex_textBox.Text = String.Empty;
			minSum_textBox.Text = String.Empty;
			commission_textBox.Text = String.Empty;
			minimalCommissionSum_textBox.Text = String.Empty;
			watermarkSum_textBox.Text = String.Empty;
			commissionText_textBox.Text = String.Empty;

			paymentDescription_textBox.Text = String.Empty;
			paymentParameter1_textBox.Text = String.Empty;
			paymentParameter_Desc_textBox.Text = String.Empty;

			checkParameter1_textBox.Text = String.Empty;
			checkParameter2_textBox.Text = String.Empty;

			operatorWarningMessage_textBox.Text = String.Empty;
			contractNumberRightMessage_textBox.Text = String.Empty;
			// If the box was checked, unchecking it fires CheckedChanged, which also disables the
			// warning message box and its button.
			isShowWarning_checkBox.Checked = false;
		}

		/// <summary>
		/// Представить атрибуты провайдера
		/// </summary>
		public virtual void Present(Provider provider)
		{
			// очистить представление
			ClearPresentation();
			// если провайдер не задан
			if (provider == null) return;
			// создать привязку к данным
			providerID_textBox.DataBindings.Add("Text", provider, "ID");
			// Name, header image and regex also have TextChanged handlers that set the same
			// properties. Typed edits therefore reach the provider through the handler as well as
			// through the binding. The ID box is updated only by its binding, since its handlers
			// are empty.
			providerName_textBox.DataBindings.Add("Text", provider, "Name");
			headerImage_textBox.DataBindings.Add("Text", provider, "HeaderImage");
			contractNumberRegex_textBox.DataBindings.Add("Text", provider, "ContractNumberRegex");
			// Numbers are shown with ToString and read back with Decimal.Parse in the handlers.
			// Both use the current culture, so a value shown here parses back to the same number.
			minSum_textBox.Text = provider.MinSum.ToString();
			commission_textBox.Text = provider.Commission.ToString();
			minimalCommissionSum_textBox.Text = provider.MinimalCommissionSum.ToString();
			watermarkSum_textBox.Text = provider.WatermarkSum.ToString();
			commissionText_textBox.Text = provider.CommissionText;
			paymentDescription_textBox.Text = provider.PaymentDescription;
			paymentParameter1_textBox.Text = provider.PaymentParameter1;
			paymentParameter_Desc_textBox.Text = provider.PaymentParameter_Desc;
			checkParameter1_textBox.Text = provider.CheckParameter1;
			checkParameter2_textBox.Text = provider.CheckParameter2;
			isShowWarning_checkBox.Checked = provider.IsShowWarning;
			operatorWarningMessage_textBox.Text = provider.OperatorWarningMessage;
			contractNumberLeftMessage_textBox.Text = provider.ContractNumberLeftMessage;
			contractNumberRightMessage_textBox.Text = provider.ContractNumberRightMessage;
			contractNumberLabel_textBox.Text = provider.ContractNumberLabel;
			contractNumberMinimalLength_textBox.Text = provider.ContractNumberMinimalLength.ToString();
			contractNumberFormatPattern_textBox.Text = provider.ContractNumberFormatPattern;
			paymentCreateRequestHandlerName_textBox.Text = provider.PaymentCreateRequestHandlerName;
			contractNumberIntervalPattern_textBox.Text = provider.ContractNumberIntervalPattern;
			// SelectedIndex accepts only -1 up to Items.Count - 1. A stored type outside that
			// range throws here, before the provider is stored in the field.
			commisionType_comboBox.SelectedIndex = provider.CommisionType;
	
			// Setting the length box below fires its handler, but provider is still null, so the
			// pattern is not rebuilt during loading.
			try
			{
				// If the pattern cannot be parsed, the exception is swallowed before the
				// assignment. intervalsContainer then keeps whatever it held before, and the
				// length box keeps its old text.
				intervalsContainer = new IntervalsContainer(contractNumberIntervalPattern_textBox.Text);
				// The box shows the interval count plus one. For example, a pattern that yields 3
				// intervals shows 4.
				contractNumberLength_textBox.Text = (intervalsContainer.Count+1).ToString();
			}
			catch (Exception exc) {}

			// The provider is stored only after every field is filled. Every handler fired above
			// saw null, so loading never writes values back or re-parses numbers into the
			// provider.
			this.provider = provider;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			// The base call then disposes the child controls and releases the window.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.providerID_label = new System.Windows.Forms.Label();
			this.providerID_textBox = new System.Windows.Forms.TextBox();
			this.groupBox_Provider = new System.Windows.Forms.GroupBox();
			this.contractNumberRegex_button = new System.Windows.Forms.Button();
			this.contractNumberRegex_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberRegex_label = new System.Windows.Forms.Label();
			this.headerImage_button = new System.Windows.Forms.Button();
			this.headerImage_textBox = new System.Windows.Forms.TextBox();
			this.headerImage_label = new System.Windows.Forms.Label();
			this.providerName_textBox = new System.Windows.Forms.TextBox();
			this.providerName_label = new System.Windows.Forms.Label();
			this.commission_groupBox = new System.Windows.Forms.GroupBox();
			this.commisionType_comboBox = new System.Windows.Forms.ComboBox();
			this.commisionType_label = new System.Windows.Forms.Label();
			this.commissionText_textBox = new System.Windows.Forms.TextBox();
			this.commissionText_label = new System.Windows.Forms.Label();
			this.watermarkSum_textBox = new System.Windows.Forms.TextBox();
			this.watermarkSum_label = new System.Windows.Forms.Label();
			this.minimalCommissionSum_textBox = new System.Windows.Forms.TextBox();
			this.minimalCommissionSum_label = new System.Windows.Forms.Label();
			this.commission_textBox = new System.Windows.Forms.TextBox();
			this.commission_label = new System.Windows.Forms.Label();
			this.minSum_textBox = new System.Windows.Forms.TextBox();
			this.minSum_label = new System.Windows.Forms.Label();
			this.payment_groupBox = new System.Windows.Forms.GroupBox();
			this.checkParameter2_textBox = new System.Windows.Forms.TextBox();
			this.checkParameter2_label = new System.Windows.Forms.Label();
			this.checkParameter1_textBox = new System.Windows.Forms.TextBox();
			this.checkParameter1_label = new System.Windows.Forms.Label();
			this.paymentParameter_Desc_textBox = new System.Windows.Forms.TextBox();
			this.paymentParameter_Desc_label = new System.Windows.Forms.Label();
			this.paymentParameter1_textBox = new System.Windows.Forms.TextBox();
			this.paymentParameter1_label = new System.Windows.Forms.Label();
			this.paymentDescription_textBox = new System.Windows.Forms.TextBox();
			this.paymentDescription_label = new System.Windows.Forms.Label();
			this.misc_groupBox = new System.Windows.Forms.GroupBox();
			this.contractNumberLength_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberMinimalLength_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberMinimalLength_label = new System.Windows.Forms.Label();
			this.paymentCreateRequestHandlerName_textBox = new System.Windows.Forms.TextBox();
			this.paymentCreateRequestHandlerName_label = new System.Windows.Forms.Label();
			this.contractNumberIntervalPattern_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberIntervalPattern_label = new System.Windows.Forms.Label();
			this.contractNumberFormatPattern_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberFormatPattern_label = new System.Windows.Forms.Label();
			this.contractNumberLabel_button = new System.Windows.Forms.Button();
			this.contractNumberRightMessage_button = new System.Windows.Forms.Button();
			this.contractNumberLeftMessage_button = new System.Windows.Forms.Button();
			this.operatorWarningMessage_button = new System.Windows.Forms.Button();
			this.contractNumberLabel_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberLabel_label = new System.Windows.Forms.Label();
			this.contractNumberLeftMessage_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberLeftMessage_label = new System.Windows.Forms.Label();
			this.isShowWarning_checkBox = new System.Windows.Forms.CheckBox();
			this.contractNumberRightMessage_textBox = new System.Windows.Forms.TextBox();
			this.contractNumberRightMessage_label = new System.Windows.Forms.Label();
			this.operatorWarningMessage_textBox = new System.Windows.Forms.TextBox();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.general_tabPage = new System.Windows.Forms.TabPage();
			this.payments_tabPage = new System.Windows.Forms.TabPage();
			this.check_tabPage = new System.Windows.Forms.TabPage();
			this.misc_tabPage = new System.Windows.Forms.TabPage();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.groupBox_Provider.SuspendLayout();
			this.commission_groupBox.SuspendLayout();
			this.payment_groupBox.SuspendLayout();
			this.misc_groupBox.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.general_tabPage.SuspendLayout();
			this.payments_tabPage.SuspendLayout();
			this.check_tabPage.SuspendLayout();
			this.misc_tabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// providerID_label
			// 
			this.providerID_label.Location = new System.Drawing.Point(8, 16);
			this.providerID_label.Name = "providerID_label";
			this.providerID_label.Size = new System.Drawing.Size(160, 23);
			this.providerID_label.TabIndex = 0;
			this.providerID_label.Text = "Идентификатор провайдера: ";
			// 
			// providerID_textBox
			// 
			this.providerID_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.providerID_textBox.Location = new System.Drawing.Point(168, 16);
			this.providerID_textBox.Name = "providerID_textBox";
			this.providerID_textBox.Size = new System.Drawing.Size(592, 20);
			this.providerID_textBox.TabIndex = 1;
			this.providerID_textBox.Text = "";
			this.providerID_textBox.Validated += new System.EventHandler(this.providerID_textBox_Validated);
			this.providerID_textBox.TextChanged += new System.EventHandler(this.providerID_textBox_TextChanged);
			// 
			// groupBox_Provider
			// 
			this.groupBox_Provider.Controls.Add(this.contractNumberRegex_button);
			this.groupBox_Provider.Controls.Add(this.contractNumberRegex_textBox);
			this.groupBox_Provider.Controls.Add(this.contractNumberRegex_label);
			this.groupBox_Provider.Controls.Add(this.headerImage_button);
			this.groupBox_Provider.Controls.Add(this.headerImage_textBox);
			this.groupBox_Provider.Controls.Add(this.headerImage_label);
			this.groupBox_Provider.Controls.Add(this.providerName_textBox);
			this.groupBox_Provider.Controls.Add(this.providerName_label);
			this.groupBox_Provider.Controls.Add(this.providerID_label);
			this.groupBox_Provider.Controls.Add(this.providerID_textBox);
			this.groupBox_Provider.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox_Provider.Location = new System.Drawing.Point(0, 0);
			this.groupBox_Provider.Name = "groupBox_Provider";
			this.groupBox_Provider.Size = new System.Drawing.Size(768, 302);
			this.groupBox_Provider.TabIndex = 2;
			this.groupBox_Provider.TabStop = false;
			// 
			// contractNumberRegex_button
			// 
			this.contractNumberRegex_button.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.contractNumberRegex_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.contractNumberRegex_button.Location = new System.Drawing.Point(736, 88);
			this.contractNumberRegex_button.Name = "contractNumberRegex_button";
			this.contractNumberRegex_button.Size = new System.Drawing.Size(24, 23);
			this.contractNumberRegex_button.TabIndex = 9;
			this.contractNumberRegex_button.Text = "...";
			this.contractNumberRegex_button.Click += new System.EventHandler(this.contractNumberRegex_button_Click);
			// 
			// contractNumberRegex_textBox
			// 
			this.contractNumberRegex_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.contractNumberRegex_textBox.Location = new System.Drawing.Point(168, 88);
			this.contractNumberRegex_textBox.Name = "contractNumberRegex_textBox";
			this.contractNumberRegex_textBox.Size = new System.Drawing.Size(560, 20);
			this.contractNumberRegex_textBox.TabIndex = 8;
			this.contractNumberRegex_textBox.Text = "";
			this.contractNumberRegex_textBox.TextChanged += new System.EventHandler(this.contractNumberRegex_textBox_TextChanged);
			// 
			// contractNumberRegex_label
			// 
			this.contractNumberRegex_label.Location = new System.Drawing.Point(8, 88);
			this.contractNumberRegex_label.Name = "contractNumberRegex_label";
			this.contractNumberRegex_label.Size = new System.Drawing.Size(160, 23);
			this.contractNumberRegex_label.TabIndex = 7;
			this.contractNumberRegex_label.Text = "Регулярное выражение:";
			// 
			// headerImage_button
			// 
			this.headerImage_button.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.headerImage_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.headerImage_button.Location = new System.Drawing.Point(736, 64);
			this.headerImage_button.Name = "headerImage_button";
			this.headerImage_button.Size = new System.Drawing.Size(24, 23);
			this.headerImage_button.TabIndex = 6;
			this.headerImage_button.Text = ">";
			this.headerImage_button.Click += new System.EventHandler(this.headerImage_button_Click);
			// 
			// headerImage_textBox
			// 
			this.headerImage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.headerImage_textBox.Location = new System.Drawing.Point(168, 64);
			this.headerImage_textBox.Name = "headerImage_textBox";
			this.headerImage_textBox.Size = new System.Drawing.Size(560, 20);
			this.headerImage_textBox.TabIndex = 5;
			this.headerImage_textBox.Text = "";
			this.headerImage_textBox.TextChanged += new System.EventHandler(this.headerImage_textBox_TextChanged);
			// 
			// headerImage_label
			// 
			this.headerImage_label.Location = new System.Drawing.Point(8, 64);
			this.headerImage_label.Name = "headerImage_label";
			this.headerImage_label.Size = new System.Drawing.Size(160, 23);
			this.headerImage_label.TabIndex = 4;
			this.headerImage_label.Text = "Изображение: ";
			// 
			// providerName_textBox
			// 
			this.providerName_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.providerName_textBox.Location = new System.Drawing.Point(168, 40);
			this.providerName_textBox.Name = "providerName_textBox";
			this.providerName_textBox.Size = new System.Drawing.Size(592, 20);
			this.providerName_textBox.TabIndex = 3;
			this.providerName_textBox.Text = "";
			this.providerName_textBox.TextChanged += new System.EventHandler(this.providerName_textBox_TextChanged);
			// 
			// providerName_label
			// 
			this.providerName_label.Location = new System.Drawing.Point(8, 40);
			this.providerName_label.Name = "providerName_label";
			this.providerName_label.Size = new System.Drawing.Size(160, 23);
			this.providerName_label.TabIndex = 2;
			this.providerName_label.Text = "Имя провайдера: ";
			// 
			// commission_groupBox
			// 
			this.commission_groupBox.Controls.Add(this.commisionType_comboBox);
			this.commission_groupBox.Controls.Add(this.commisionType_label);
			this.commission_groupBox.Controls.Add(this.commissionText_textBox);
			this.commission_groupBox.Controls.Add(this.commissionText_label);
			this.commission_groupBox.Controls.Add(this.watermarkSum_textBox);
			this.commission_groupBox.Controls.Add(this.watermarkSum_label);
			this.commission_groupBox.Controls.Add(this.minimalCommissionSum_textBox);
			this.commission_groupBox.Controls.Add(this.minimalCommissionSum_label);
			this.commission_groupBox.Controls.Add(this.commission_textBox);
			this.commission_groupBox.Controls.Add(this.commission_label);
			this.commission_groupBox.Controls.Add(this.minSum_textBox);
			this.commission_groupBox.Controls.Add(this.minSum_label);
			this.commission_groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.commission_groupBox.Location = new System.Drawing.Point(0, 0);
			this.commission_groupBox.Name = "commission_groupBox";
			this.commission_groupBox.Size = new System.Drawing.Size(768, 302);
			this.commission_groupBox.TabIndex = 3;
			this.commission_groupBox.TabStop = false;
			// 
			// commisionType_comboBox
			// 
			this.commisionType_comboBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.commisionType_comboBox.Location = new System.Drawing.Point(168, 136);
			this.commisionType_comboBox.Name = "commisionType_comboBox";
			this.commisionType_comboBox.Size = new System.Drawing.Size(592, 21);
			this.commisionType_comboBox.TabIndex = 11;
			this.commisionType_comboBox.SelectedIndexChanged += new System.EventHandler(this.commisionType_comboBox_SelectedIndexChanged);
			// 
			// commisionType_label
			// 
			this.commisionType_label.Location = new System.Drawing.Point(8, 136);
			this.commisionType_label.Name = "commisionType_label";
			this.commisionType_label.Size = new System.Drawing.Size(160, 23);
			this.commisionType_label.TabIndex = 10;
			this.commisionType_label.Text = "Тип комиссии:";
			// 
			// commissionText_textBox
			// 
			this.commissionText_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.commissionText_textBox.Location = new System.Drawing.Point(168, 112);
			this.commissionText_textBox.Name = "commissionText_textBox";
			this.commissionText_textBox.Size = new System.Drawing.Size(592, 20);
			this.commissionText_textBox.TabIndex = 9;
			this.commissionText_textBox.Text = "";
			this.commissionText_textBox.TextChanged += new System.EventHandler(this.commissionText_textBox_TextChanged);
			// 
			// commissionText_label
			// 
			this.commissionText_label.Location = new System.Drawing.Point(8, 112);
			this.commissionText_label.Name = "commissionText_label";
			this.commissionText_label.Size = new System.Drawing.Size(160, 23);
			this.commissionText_label.TabIndex = 8;
			this.commissionText_label.Text = "Текст комиссии:";
			// 
			// watermarkSum_textBox
			// 
			this.watermarkSum_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.watermarkSum_textBox.Location = new System.Drawing.Point(168, 88);
			this.watermarkSum_textBox.Name = "watermarkSum_textBox";
			this.watermarkSum_textBox.Size = new System.Drawing.Size(592, 20);
			this.watermarkSum_textBox.TabIndex = 7;
			this.watermarkSum_textBox.Text = "";
			this.watermarkSum_textBox.TextChanged += new System.EventHandler(this.watermarkSum_textBox_TextChanged);
			// 
			// watermarkSum_label
			// 
			this.watermarkSum_label.Location = new System.Drawing.Point(8, 88);
			this.watermarkSum_label.Name = "watermarkSum_label";
			this.watermarkSum_label.Size = new System.Drawing.Size(160, 23);
			this.watermarkSum_label.TabIndex = 6;
			this.watermarkSum_label.Text = "Пороговая сумма: ";
			// 
			// minimalCommissionSum_textBox
			// 
			this.minimalCommissionSum_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.minimalCommissionSum_textBox.Location = new System.Drawing.Point(168, 64);
			this.minimalCommissionSum_textBox.Name = "minimalCommissionSum_textBox";
			this.minimalCommissionSum_textBox.Size = new System.Drawing.Size(592, 20);
			this.minimalCommissionSum_textBox.TabIndex = 5;
			this.minimalCommissionSum_textBox.Text = "";
			this.minimalCommissionSum_textBox.TextChanged += new System.EventHandler(this.minimalCommissionSum_textBox_TextChanged);
			// 
			// minimalCommissionSum_label
			// 
			this.minimalCommissionSum_label.Location = new System.Drawing.Point(8, 64);
			this.minimalCommissionSum_label.Name = "minimalCommissionSum_label";
			this.minimalCommissionSum_label.Size = new System.Drawing.Size(160, 23);
			this.minimalCommissionSum_label.TabIndex = 4;
			this.minimalCommissionSum_label.Text = "Минимальная комиссия: ";
			// 
			// commission_textBox
			// 
			this.commission_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.commission_textBox.Location = new System.Drawing.Point(168, 40);
			this.commission_textBox.Name = "commission_textBox";
			this.commission_textBox.Size = new System.Drawing.Size(592, 20);
			this.commission_textBox.TabIndex = 3;
			this.commission_textBox.Text = "";
			this.commission_textBox.TextChanged += new System.EventHandler(this.commission_textBox_TextChanged);
			// 
			// commission_label
			// 
			this.commission_label.Location = new System.Drawing.Point(8, 40);
			this.commission_label.Name = "commission_label";
			this.commission_label.Size = new System.Drawing.Size(160, 23);
			this.commission_label.TabIndex = 2;
			this.commission_label.Text = "Комиссия (%):";
			// 
			// minSum_textBox
			// 
			this.minSum_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.minSum_textBox.Location = new System.Drawing.Point(168, 16);
			this.minSum_textBox.Name = "minSum_textBox";
			this.minSum_textBox.Size = new System.Drawing.Size(592, 20);
			this.minSum_textBox.TabIndex = 1;
			this.minSum_textBox.Text = "";
			this.minSum_textBox.TextChanged += new System.EventHandler(this.minSum_textBox_TextChanged);
			// 
			// minSum_label
			// 
			this.minSum_label.Location = new System.Drawing.Point(8, 16);
			this.minSum_label.Name = "minSum_label";
			this.minSum_label.Size = new System.Drawing.Size(160, 23);
			this.minSum_label.TabIndex = 0;
			this.minSum_label.Text = "Минимальная сумма оплаты:";
			// 
			// payment_groupBox
			// 
			this.payment_groupBox.Controls.Add(this.checkParameter2_textBox);
			this.payment_groupBox.Controls.Add(this.checkParameter2_label);
			this.payment_groupBox.Controls.Add(this.checkParameter1_textBox);
			this.payment_groupBox.Controls.Add(this.checkParameter1_label);
			this.payment_groupBox.Controls.Add(this.paymentParameter_Desc_textBox);
			this.payment_groupBox.Controls.Add(this.paymentParameter_Desc_label);
			this.payment_groupBox.Controls.Add(this.paymentParameter1_textBox);
			this.payment_groupBox.Controls.Add(this.paymentParameter1_label);
			this.payment_groupBox.Controls.Add(this.paymentDescription_textBox);
			this.payment_groupBox.Controls.Add(this.paymentDescription_label);
			this.payment_groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.payment_groupBox.Location = new System.Drawing.Point(0, 0);
			this.payment_groupBox.Name = "payment_groupBox";
			this.payment_groupBox.Size = new System.Drawing.Size(768, 302);
			this.payment_groupBox.TabIndex = 4;
			this.payment_groupBox.TabStop = false;
			// 
			// checkParameter2_textBox
			// 
			this.checkParameter2_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.checkParameter2_textBox.Location = new System.Drawing.Point(168, 112);
			this.checkParameter2_textBox.Name = "checkParameter2_textBox";
			this.checkParameter2_textBox.Size = new System.Drawing.Size(592, 20);
			this.checkParameter2_textBox.TabIndex = 9;
			this.checkParameter2_textBox.Text = "";
			this.checkParameter2_textBox.TextChanged += new System.EventHandler(this.checkParameter2_textBox_TextChanged);
			// 
			// checkParameter2_label
			// 
			this.checkParameter2_label.Location = new System.Drawing.Point(8, 112);
			this.checkParameter2_label.Name = "checkParameter2_label";
			this.checkParameter2_label.Size = new System.Drawing.Size(160, 23);
			this.checkParameter2_label.TabIndex = 8;
			this.checkParameter2_label.Text = "Параметр чека 2:";
			// 
			// checkParameter1_textBox
			// 
			this.checkParameter1_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.checkParameter1_textBox.Location = new System.Drawing.Point(168, 88);
			this.checkParameter1_textBox.Name = "checkParameter1_textBox";
			this.checkParameter1_textBox.Size = new System.Drawing.Size(592, 20);
			this.checkParameter1_textBox.TabIndex = 7;
			this.checkParameter1_textBox.Text = "";
			this.checkParameter1_textBox.TextChanged += new System.EventHandler(this.checkParameter1_textBox_TextChanged);
			// 
			// checkParameter1_label
			// 
			this.checkParameter1_label.Location = new System.Drawing.Point(8, 88);
			this.checkParameter1_label.Name = "checkParameter1_label";
			this.checkParameter1_label.Size = new System.Drawing.Size(160, 23);
			this.checkParameter1_label.TabIndex = 6;
			this.checkParameter1_label.Text = "Параметр чека 1:";
			// 
			// paymentParameter_Desc_textBox
			// 
			this.paymentParameter_Desc_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.paymentParameter_Desc_textBox.Location = new System.Drawing.Point(168, 64);
			this.paymentParameter_Desc_textBox.Name = "paymentParameter_Desc_textBox";
			this.paymentParameter_Desc_textBox.Size = new System.Drawing.Size(592, 20);
			this.paymentParameter_Desc_textBox.TabIndex = 5;
			this.paymentParameter_Desc_textBox.Text = "";
			this.paymentParameter_Desc_textBox.TextChanged += new System.EventHandler(this.paymentParameter_Desc_textBox_TextChanged);
			// 
			// paymentParameter_Desc_label
			// 
			this.paymentParameter_Desc_label.Location = new System.Drawing.Point(8, 64);
			this.paymentParameter_Desc_label.Name = "paymentParameter_Desc_label";
			this.paymentParameter_Desc_label.Size = new System.Drawing.Size(160, 23);
			this.paymentParameter_Desc_label.TabIndex = 4;
			this.paymentParameter_Desc_label.Text = "Параметр платежа 2:";
			// 
			// paymentParameter1_textBox
			// 
			this.paymentParameter1_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.paymentParameter1_textBox.Location = new System.Drawing.Point(168, 40);
			this.paymentParameter1_textBox.Name = "paymentParameter1_textBox";
			this.paymentParameter1_textBox.Size = new System.Drawing.Size(592, 20);
			this.paymentParameter1_textBox.TabIndex = 3;
			this.paymentParameter1_textBox.Text = "";
			this.paymentParameter1_textBox.TextChanged += new System.EventHandler(this.paymentParameter1_textBox_TextChanged);
			// 
			// paymentParameter1_label
			// 
			this.paymentParameter1_label.Location = new System.Drawing.Point(8, 40);
			this.paymentParameter1_label.Name = "paymentParameter1_label";
			this.paymentParameter1_label.Size = new System.Drawing.Size(160, 23);
			this.paymentParameter1_label.TabIndex = 2;
			this.paymentParameter1_label.Text = "Параметр платежа 1: ";
			// 
			// paymentDescription_textBox
			// 
			this.paymentDescription_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.paymentDescription_textBox.Location = new System.Drawing.Point(168, 16);
			this.paymentDescription_textBox.Name = "paymentDescription_textBox";
			this.paymentDescription_textBox.Size = new System.Drawing.Size(592, 20);
			this.paymentDescription_textBox.TabIndex = 1;
			this.paymentDescription_textBox.Text = "";
			this.paymentDescription_textBox.TextChanged += new System.EventHandler(this.paymentDescription_textBox_TextChanged);
			// 
			// paymentDescription_label
			// 
			this.paymentDescription_label.Location = new System.Drawing.Point(8, 16);
			this.paymentDescription_label.Name = "paymentDescription_label";
			this.paymentDescription_label.Size = new System.Drawing.Size(160, 23);
			this.paymentDescription_label.TabIndex = 0;
			this.paymentDescription_label.Text = "Описание платежа: ";
			// 
			// misc_groupBox
			// 
			this.misc_groupBox.Controls.Add(this.contractNumberLength_textBox);
			this.misc_groupBox.Controls.Add(this.contractNumberMinimalLength_textBox);
			this.misc_groupBox.Controls.Add(this.contractNumberMinimalLength_label);
			this.misc_groupBox.Controls.Add(this.paymentCreateRequestHandlerName_textBox);
			this.misc_groupBox.Controls.Add(this.paymentCreateRequestHandlerName_label);
			this.misc_groupBox.Controls.Add(this.contractNumberIntervalPattern_textBox);
			this.misc_groupBox.Controls.Add(this.contractNumberIntervalPattern_label);
			this.misc_groupBox.Controls.Add(this.contractNumberFormatPattern_textBox);
			this.misc_groupBox.Controls.Add(this.contractNumberFormatPattern_label);
			this.misc_groupBox.Controls.Add(this.contractNumberLabel_button);
			this.misc_groupBox.Controls.Add(this.contractNumberRightMessage_button);
			this.misc_groupBox.Controls.Add(this.contractNumberLeftMessage_button);
			this.misc_groupBox.Controls.Add(this.operatorWarningMessage_button);
			this.misc_groupBox.Controls.Add(this.contractNumberLabel_textBox);
			this.misc_groupBox.Controls.Add(this.contractNumberLabel_label);
			this.misc_groupBox.Controls.Add(this.contractNumberLeftMessage_textBox);
			this.misc_groupBox.Controls.Add(this.contractNumberLeftMessage_label);
			this.misc_groupBox.Controls.Add(this.isShowWarning_checkBox);
			this.misc_groupBox.Controls.Add(this.contractNumberRightMessage_textBox);
			this.misc_groupBox.Controls.Add(this.contractNumberRightMessage_label);
			this.misc_groupBox.Controls.Add(this.operatorWarningMessage_textBox);
			this.misc_groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.misc_groupBox.Location = new System.Drawing.Point(0, 0);
			this.misc_groupBox.Name = "misc_groupBox";
			this.misc_groupBox.Size = new System.Drawing.Size(768, 302);
			this.misc_groupBox.TabIndex = 5;
			this.misc_groupBox.TabStop = false;
			// 
			// contractNumberLength_textBox
			// 
			this.contractNumberLength_textBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.contractNumberLength_textBox.Location = new System.Drawing.Point(696, 136);
			this.contractNumberLength_textBox.Name = "contractNumberLength_textBox";
			this.contractNumberLength_textBox.Size = new System.Drawing.Size(56, 20);
			this.contractNumberLength_textBox.TabIndex = 22;
			this.contractNumberLength_textBox.Text = "";
			this.contractNumberLength_textBox.TextChanged += new System.EventHandler(this.contractNumberLength_textBox_TextChanged);
			// 
			// contractNumberMinimalLength_textBox
			// 
			this.contractNumberMinimalLength_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.contractNumberMinimalLength_textBox.Location = new System.Drawing.Point(168, 160);
			this.contractNumberMinimalLength_textBox.Name = "contractNumberMinimalLength_textBox";
			this.contractNumberMinimalLength_textBox.Size = new System.Drawing.Size(592, 20);
			this.contractNumberMinimalLength_textBox.TabIndex = 19;
			this.contractNumberMinimalLength_textBox.Text = "";
			this.contractNumberMinimalLength_textBox.TextChanged += new System.EventHandler(this.contractNumberMinimalLength_textBox_TextChanged);
			// 
			// contractNumberMinimalLength_label
			// 
			this.contractNumberMinimalLength_label.Location = new System.Drawing.Point(8, 160);
			this.contractNumberMinimalLength_label.Name = "contractNumberMinimalLength_label";
			this.contractNumberMinimalLength_label.Size = new System.Drawing.Size(160, 23);
			this.contractNumberMinimalLength_label.TabIndex = 20;
			this.contractNumberMinimalLength_label.Text = "Минимальная длина номера:";
			// 
			// paymentCreateRequestHandlerName_textBox
			// 
			this.paymentCreateRequestHandlerName_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.paymentCreateRequestHandlerName_textBox.Location = new System.Drawing.Point(168, 184);
			this.paymentCreateRequestHandlerName_textBox.Name = "paymentCreateRequestHandlerName_textBox";
			this.paymentCreateRequestHandlerName_textBox.Size = new System.Drawing.Size(592, 20);
			this.paymentCreateRequestHandlerName_textBox.TabIndex = 21;
			this.paymentCreateRequestHandlerName_textBox.Text = "";
			this.paymentCreateRequestHandlerName_textBox.TextChanged += new System.EventHandler(this.paymentCreateRequestHandlerName_textBox_TextChanged);
			// 
			// paymentCreateRequestHandlerName_label
			// 
			this.paymentCreateRequestHandlerName_label.Location = new System.Drawing.Point(8, 184);
			this.paymentCreateRequestHandlerName_label.Name = "paymentCreateRequestHandlerName_label";
			this.paymentCreateRequestHandlerName_label.Size = new System.Drawing.Size(160, 23);
			this.paymentCreateRequestHandlerName_label.TabIndex = 18;
			this.paymentCreateRequestHandlerName_label.Text = "Обработчик запроса:";
			// 
			// contractNumberIntervalPattern_textBox
			// 
			this.contractNumberIntervalPattern_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.contractNumberIntervalPattern_textBox.Location = new System.Drawing.Point(168, 136);
			this.contractNumberIntervalPattern_textBox.Name = "contractNumberIntervalPattern_textBox";
			this.contractNumberIntervalPattern_textBox.Size = new System.Drawing.Size(520, 20);
			this.contractNumberIntervalPattern_textBox.TabIndex = 17;
			this.contractNumberIntervalPattern_textBox.Text = "";
			this.contractNumberIntervalPattern_textBox.TextChanged += new System.EventHandler(this.contractNumberIntervalPattern_textBox_TextChanged);
			// 
			// contractNumberIntervalPattern_label
			// 
			this.contractNumberIntervalPattern_label.Location = new System.Drawing.Point(8, 136);
			this.contractNumberIntervalPattern_label.Name = "contractNumberIntervalPattern_label";
			this.contractNumberIntervalPattern_label.Size = new System.Drawing.Size(160, 23);
			this.contractNumberIntervalPattern_label.TabIndex = 16;
			this.contractNumberIntervalPattern_label.Text = "Интервалы номера:";
			// 
			// contractNumberFormatPattern_textBox
			// 
			this.contractNumberFormatPattern_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.contractNumberFormatPattern_textBox.Location = new System.Drawing.Point(168, 112);
			this.contractNumberFormatPattern_textBox.Name = "contractNumberFormatPattern_textBox";
			this.contractNumberFormatPattern_textBox.Size = new System.Drawing.Size(592, 20);
			this.contractNumberFormatPattern_textBox.TabIndex = 15;
			this.contractNumberFormatPattern_textBox.Text = "";
			this.contractNumberFormatPattern_textBox.TextChanged += new System.EventHandler(this.contractNumberFormatPattern_textBox_TextChanged);
			// 
			// contractNumberFormatPattern_label
			// 
			this.contractNumberFormatPattern_label.Location = new System.Drawing.Point(8, 112);
			this.contractNumberFormatPattern_label.Name = "contractNumberFormatPattern_label";
			this.contractNumberFormatPattern_label.Size = new System.Drawing.Size(160, 23);
			this.contractNumberFormatPattern_label.TabIndex = 14;
			this.contractNumberFormatPattern_label.Text = "Формат номера:";
			// 
			// contractNumberLabel_button
			// 
			this.contractNumberLabel_button.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.contractNumberLabel_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.contractNumberLabel_button.Location = new System.Drawing.Point(736, 88);
			this.contractNumberLabel_button.Name = "contractNumberLabel_button";
			this.contractNumberLabel_button.Size = new System.Drawing.Size(24, 23);
			this.contractNumberLabel_button.TabIndex = 13;
			this.contractNumberLabel_button.Text = "...";
			this.contractNumberLabel_button.Click += new System.EventHandler(this.contractNumberLabel_button_Click);
			// 
			// contractNumberRightMessage_button
			// 
			this.contractNumberRightMessage_button.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.contractNumberRightMessage_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.contractNumberRightMessage_button.Location = new System.Drawing.Point(736, 64);
			this.contractNumberRightMessage_button.Name = "contractNumberRightMessage_button";
			this.contractNumberRightMessage_button.Size = new System.Drawing.Size(24, 23);
			this.contractNumberRightMessage_button.TabIndex = 12;
			this.contractNumberRightMessage_button.Text = "...";
			this.contractNumberRightMessage_button.Click += new System.EventHandler(this.contractNumberRightMessage_button_Click);
			// 
			// contractNumberLeftMessage_button
			// 
			this.contractNumberLeftMessage_button.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.contractNumberLeftMessage_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.contractNumberLeftMessage_button.Location = new System.Drawing.Point(736, 40);
			this.contractNumberLeftMessage_button.Name = "contractNumberLeftMessage_button";
			this.contractNumberLeftMessage_button.Size = new System.Drawing.Size(24, 23);
			this.contractNumberLeftMessage_button.TabIndex = 11;
			this.contractNumberLeftMessage_button.Text = "...";
			this.contractNumberLeftMessage_button.Click += new System.EventHandler(this.contractNumberLeftMessage_button_Click);
			// 
			// operatorWarningMessage_button
			// 
			this.operatorWarningMessage_button.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.operatorWarningMessage_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.operatorWarningMessage_button.Location = new System.Drawing.Point(736, 16);
			this.operatorWarningMessage_button.Name = "operatorWarningMessage_button";
			this.operatorWarningMessage_button.Size = new System.Drawing.Size(24, 23);
			this.operatorWarningMessage_button.TabIndex = 10;
			this.operatorWarningMessage_button.Text = "...";
			this.operatorWarningMessage_button.Click += new System.EventHandler(this.operatorWarningMessage_button_Click);
			// 
			// contractNumberLabel_textBox
			// 
			this.contractNumberLabel_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.contractNumberLabel_textBox.Location = new System.Drawing.Point(168, 88);
			this.contractNumberLabel_textBox.Name = "contractNumberLabel_textBox";
			this.contractNumberLabel_textBox.Size = new System.Drawing.Size(560, 20);
			this.contractNumberLabel_textBox.TabIndex = 8;
			this.contractNumberLabel_textBox.Text = "";
			this.contractNumberLabel_textBox.TextChanged += new System.EventHandler(this.contractNumberLabel_textBox_TextChanged);
			// 
			// contractNumberLabel_label
			// 
			this.contractNumberLabel_label.Location = new System.Drawing.Point(8, 88);
			this.contractNumberLabel_label.Name = "contractNumberLabel_label";
			this.contractNumberLabel_label.Size = new System.Drawing.Size(160, 23);
			this.contractNumberLabel_label.TabIndex = 7;
			this.contractNumberLabel_label.Text = "Сообщение в заголовке:";
			// 
			// contractNumberLeftMessage_textBox
			// 
			this.contractNumberLeftMessage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.contractNumberLeftMessage_textBox.Location = new System.Drawing.Point(168, 40);
			this.contractNumberLeftMessage_textBox.Name = "contractNumberLeftMessage_textBox";
			this.contractNumberLeftMessage_textBox.Size = new System.Drawing.Size(560, 20);
			this.contractNumberLeftMessage_textBox.TabIndex = 6;
			this.contractNumberLeftMessage_textBox.Text = "";
			this.contractNumberLeftMessage_textBox.TextChanged += new System.EventHandler(this.contractNumberLeftMessage_textBox_TextChanged);
			// 
			// contractNumberLeftMessage_label
			// 
			this.contractNumberLeftMessage_label.Location = new System.Drawing.Point(8, 40);
			this.contractNumberLeftMessage_label.Name = "contractNumberLeftMessage_label";
			this.contractNumberLeftMessage_label.Size = new System.Drawing.Size(160, 23);
			this.contractNumberLeftMessage_label.TabIndex = 5;
			this.contractNumberLeftMessage_label.Text = "Левое сообщение:";
			// 
			// isShowWarning_checkBox
			// 
			this.isShowWarning_checkBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.isShowWarning_checkBox.Location = new System.Drawing.Point(8, 16);
			this.isShowWarning_checkBox.Name = "isShowWarning_checkBox";
			this.isShowWarning_checkBox.Size = new System.Drawing.Size(152, 24);
			this.isShowWarning_checkBox.TabIndex = 4;
			this.isShowWarning_checkBox.Text = "Окно предупреждения:";
			this.isShowWarning_checkBox.CheckedChanged += new System.EventHandler(this.isShowWarning_checkBox_CheckedChanged);
			// 
			// contractNumberRightMessage_textBox
			// 
			this.contractNumberRightMessage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.contractNumberRightMessage_textBox.Location = new System.Drawing.Point(168, 64);
			this.contractNumberRightMessage_textBox.Name = "contractNumberRightMessage_textBox";
			this.contractNumberRightMessage_textBox.Size = new System.Drawing.Size(560, 20);
			this.contractNumberRightMessage_textBox.TabIndex = 3;
			this.contractNumberRightMessage_textBox.Text = "";
			this.contractNumberRightMessage_textBox.TextChanged += new System.EventHandler(this.contractNumberRightMessage_textBox_TextChanged);
			// 
			// contractNumberRightMessage_label
			// 
			this.contractNumberRightMessage_label.Location = new System.Drawing.Point(8, 64);
			this.contractNumberRightMessage_label.Name = "contractNumberRightMessage_label";
			this.contractNumberRightMessage_label.Size = new System.Drawing.Size(160, 23);
			this.contractNumberRightMessage_label.TabIndex = 2;
			this.contractNumberRightMessage_label.Text = "Правое сообщение:";
			// 
			// operatorWarningMessage_textBox
			// 
			this.operatorWarningMessage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.operatorWarningMessage_textBox.Enabled = false;
			this.operatorWarningMessage_textBox.Location = new System.Drawing.Point(168, 16);
			this.operatorWarningMessage_textBox.Name = "operatorWarningMessage_textBox";
			this.operatorWarningMessage_textBox.Size = new System.Drawing.Size(560, 20);
			this.operatorWarningMessage_textBox.TabIndex = 1;
			this.operatorWarningMessage_textBox.Text = "";
			this.operatorWarningMessage_textBox.TextChanged += new System.EventHandler(this.operatorWarningMessage_textBox_TextChanged);
			// 
			// tabControl
			// 
			this.tabControl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tabControl.Controls.Add(this.general_tabPage);
			this.tabControl.Controls.Add(this.payments_tabPage);
			this.tabControl.Controls.Add(this.check_tabPage);
			this.tabControl.Controls.Add(this.misc_tabPage);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(776, 328);
			this.tabControl.TabIndex = 6;
			// 
			// general_tabPage
			// 
			this.general_tabPage.Controls.Add(this.groupBox_Provider);
			this.general_tabPage.Location = new System.Drawing.Point(4, 22);
			this.general_tabPage.Name = "general_tabPage";
			this.general_tabPage.Size = new System.Drawing.Size(768, 302);
			this.general_tabPage.TabIndex = 0;
			this.general_tabPage.Text = "Основные";
			// 
			// payments_tabPage
			// 
			this.payments_tabPage.Controls.Add(this.commission_groupBox);
			this.payments_tabPage.Location = new System.Drawing.Point(4, 22);
			this.payments_tabPage.Name = "payments_tabPage";
			this.payments_tabPage.Size = new System.Drawing.Size(768, 302);
			this.payments_tabPage.TabIndex = 1;
			this.payments_tabPage.Text = "Оплата";
			// 
			// check_tabPage
			// 
			this.check_tabPage.Controls.Add(this.payment_groupBox);
			this.check_tabPage.Location = new System.Drawing.Point(4, 22);
			this.check_tabPage.Name = "check_tabPage";
			this.check_tabPage.Size = new System.Drawing.Size(768, 302);
			this.check_tabPage.TabIndex = 2;
			this.check_tabPage.Text = "Платёж";
			// 
			// misc_tabPage
			// 
			this.misc_tabPage.Controls.Add(this.misc_groupBox);
			this.misc_tabPage.Location = new System.Drawing.Point(4, 22);
			this.misc_tabPage.Name = "misc_tabPage";
			this.misc_tabPage.Size = new System.Drawing.Size(768, 302);
			this.misc_tabPage.TabIndex = 3;
			this.misc_tabPage.Text = "Дополнительно";
			// 
			// ProviderPresenter
			// 
			this.Controls.Add(this.tabControl);
			this.Name = "ProviderPresenter";
			this.Size = new System.Drawing.Size(800, 352);
			this.groupBox_Provider.ResumeLayout(false);
			this.commission_groupBox.ResumeLayout(false);
			this.payment_groupBox.ResumeLayout(false);
			this.misc_groupBox.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.general_tabPage.ResumeLayout(false);
			this.payments_tabPage.ResumeLayout(false);
			this.check_tabPage.ResumeLayout(false);
			this.misc_tabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ProviderPresenter Events
		/// <summary>
		/// Обработчик нажатия на кнопку "Отобразить регулярное выражение"
		/// </summary>
		private void contractNumberRegex_button_Click(object sender, System.EventArgs e)
		{
			// The tester receives a copy of the current text. Nothing is read back after the modal
			// dialog closes, so changes made there do not reach the field or the provider.
			RegexTester rt = new RegexTester();
			rt.RegexString = contractNumberRegex_textBox.Text;
			rt.ShowDialog();
		}

		/// <summary>
		/// Показать изображение заголовка
		/// </summary>
		private void headerImage_button_Click(object sender, System.EventArgs e)
		{
			// The raw text from the header image box is passed on unchanged. Resolving that path
			// is left to the delegate.
			if (showResource != null) showResource(headerImage_textBox.Text);
		}

		/// <summary>
		/// Обработчик события изменения идентификатора провайдера
		/// </summary>
		private void providerID_textBox_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Обработчик события после проверки идентификатора провайдера
		/// </summary>
		private void providerID_textBox_Validated(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Обработчик события изменения имени провайдера
		/// </summary>
		private void providerName_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новое имя
				provider.Name = providerName_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения заголовка
		/// </summary>
		private void headerImage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый заголовок
				provider.HeaderImage = headerImage_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения регулярного выражения
		/// </summary>
		private void contractNumberRegex_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.ContractNumberRegex = contractNumberRegex_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения значения минимальной суммы платежа
		/// </summary>
		private void minSum_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// Parsing fails on text such as "" or "abc", and the exception is swallowed. The
				// provider then keeps the last value that parsed: clearing the box leaves MinSum
				// as it was.
				try
				{
					// установить его новый атрибут
					provider.MinSum = Decimal.Parse(minSum_textBox.Text);
				}
				catch (Exception exc) {}
			}
		}

		/// <summary>
		/// Обработчик события изменения значения комиссии
		/// </summary>
		private void commission_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// Same rule as for the minimum sum: text that does not parse leaves Commission
				// unchanged.
				try
				{
					// установить новый атрибут
					provider.Commission = Decimal.Parse(commission_textBox.Text);
				}
				catch (Exception exc) {}
			}
		}

		/// <summary>
		/// Обработчик события изменения суммы минимальной комиссии
		/// </summary>
		private void minimalCommissionSum_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// Unparsable text is ignored, so MinimalCommissionSum keeps its last parsed value.
				try
				{
					// установить новый атрибут
					provider.MinimalCommissionSum = Decimal.Parse(minimalCommissionSum_textBox.Text);
				}
				catch (Exception exc) {}
			}
		}

		/// <summary>
		/// Обработчик события изменения порога комиссии
		/// </summary>
		private void watermarkSum_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// Unparsable text is ignored, so WatermarkSum keeps its last parsed value.
				try
				{
					// установить новый атрибут
					provider.WatermarkSum = Decimal.Parse(watermarkSum_textBox.Text);
				}
				catch (Exception exc) {}
			}
		}

		/// <summary>
		/// Обработчик события изменения текста комиссии
		/// </summary>
		private void commissionText_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.CommissionText = commissionText_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения чек-бокса 'Отображать диалог предупреждения'
		/// </summary>
		private void isShowWarning_checkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// The message box and its button follow the check box even when no provider is shown.
			// Present and ClearPresentation therefore also set their enabled state.
			operatorWarningMessage_textBox.Enabled = isShowWarning_checkBox.Checked;
			// The write-back test below checks Enabled of the whole control, not of the message
			// box. Setting the disabled message box's Text in code still reaches the provider.
			operatorWarningMessage_button.Enabled = isShowWarning_checkBox.Checked;
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.IsShowWarning = isShowWarning_checkBox.Checked;
			}
		}

		/// <summary>
		/// Обработчик события изменения значения поля 'Описание платежа'
		/// </summary>
		private void paymentDescription_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.PaymentDescription = paymentDescription_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения значения поля 'Параметр платежа1'
		/// </summary>
		private void paymentParameter1_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.PaymentParameter1 = paymentParameter1_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения значения поля 'Параметр платежа2'
		/// </summary>
		private void paymentParameter_Desc_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.PaymentParameter_Desc = paymentParameter_Desc_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения значения поля 'Параметр чека1'
		/// </summary>
		private void checkParameter1_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.CheckParameter1 = checkParameter1_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения значения поля 'Параметр чека2'
		/// </summary>
		private void checkParameter2_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.CheckParameter2 = checkParameter2_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения сообщения оператору
		/// </summary>
		private void operatorWarningMessage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.OperatorWarningMessage = operatorWarningMessage_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения сообщения из левой части поля лицевого счета
		/// </summary>
		private void contractNumberLeftMessage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.ContractNumberLeftMessage = contractNumberLeftMessage_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения сообщения из правой части поля лицевого счета
		/// </summary>
		private void contractNumberRightMessage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.ContractNumberRightMessage = contractNumberRightMessage_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения Заголовка запроса платежа
		/// </summary>
		private void contractNumberLabel_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.ContractNumberLabel = contractNumberLabel_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик нажатия на кнопку 'operatorWarningMessage_button'
		/// </summary>
		private void operatorWarningMessage_button_Click(object sender, System.EventArgs e)
		{
			// One OpenFileDialog is shared by four buttons, so each handler sets up the dialog
			// again before showing it.
			openFileDialog.Filter = "All files (*.*)|*.*"; 
			openFileDialog.CheckFileExists = true;
			openFileDialog.FilterIndex = 1; 
			openFileDialog.RestoreDirectory = false; 
			// Запустить диалоговое окно
			if ((provider != null) && openFileDialog.ShowDialog() == DialogResult.OK)
			{	
				// The file path is saved relative to the BaseURI of the collection's owner;
				// setting Text then reaches the provider through the TextChanged handler.
				operatorWarningMessage_textBox.Text = Utils.GetRelativePath(openFileDialog.FileName, provider.OwnerCollection.Owner.BaseURI);
			}
		}

		/// <summary>
		/// Обработчик нажатия на кнопку 'contractNumberLeftMessage_button'
		/// </summary>
		private void contractNumberLeftMessage_button_Click(object sender, System.EventArgs e)
		{
			openFileDialog.Filter = "All files (*.*)|*.*"; 
			openFileDialog.CheckFileExists = true;
			openFileDialog.FilterIndex = 1; 
			openFileDialog.RestoreDirectory = false; 
			// Запустить диалоговое окно
			if ((provider != null) && openFileDialog.ShowDialog() == DialogResult.OK)
			{	
				// Same relative-path step as for the warning message. Here the left-message
				// handler stores the result in ContractNumberLeftMessage.
				contractNumberLeftMessage_textBox.Text = Utils.GetRelativePath(openFileDialog.FileName, provider.OwnerCollection.Owner.BaseURI);
			}
		}

		/// <summary>
		/// Обработчик нажатия на кнопку 'contractNumberRightMessage_button'
		/// </summary>
		private void contractNumberRightMessage_button_Click(object sender, System.EventArgs e)
		{
			openFileDialog.Filter = "All files (*.*)|*.*"; 
			openFileDialog.CheckFileExists = true;
			openFileDialog.FilterIndex = 1; 
			openFileDialog.RestoreDirectory = false; 
			// Запустить диалоговое окно
			if ((provider != null) && openFileDialog.ShowDialog() == DialogResult.OK)
			{	
				// The path relative to the owner's BaseURI reaches ContractNumberRightMessage
				// through this box's TextChanged handler.
				contractNumberRightMessage_textBox.Text = Utils.GetRelativePath(openFileDialog.FileName, provider.OwnerCollection.Owner.BaseURI);
			}
		}

		/// <summary>
		/// Обработчик нажатия на кнопку 'contractNumberLabel_button'
		/// </summary>
		private void contractNumberLabel_button_Click(object sender, System.EventArgs e)
		{
			openFileDialog.Filter = "All files (*.*)|*.*"; 
			openFileDialog.CheckFileExists = true;
			openFileDialog.FilterIndex = 1; 
			openFileDialog.RestoreDirectory = false; 
			// Запустить диалоговое окно
			if ((provider != null) && openFileDialog.ShowDialog() == DialogResult.OK)
			{	
				// The path relative to the owner's BaseURI reaches ContractNumberLabel through
				// this box's TextChanged handler.
				contractNumberLabel_textBox.Text = Utils.GetRelativePath(openFileDialog.FileName, provider.OwnerCollection.Owner.BaseURI);
			}
		}

		/// <summary>
		/// Обработчик события изменения формата номера лицевого счета
		/// </summary>
		private void contractNumberFormatPattern_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.ContractNumberFormatPattern = contractNumberFormatPattern_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения шаблона интервалов лицевого счета
		/// </summary>
		private void contractNumberIntervalPattern_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// The container is built before the provider is touched. If the pattern does not
				// parse, the constructor throws, and both the provider's pattern and the length
				// box stay as they were.
				try
				{
					// Создать контейнер интервалов по новому значению шаблона
					intervalsContainer = new IntervalsContainer(contractNumberIntervalPattern_textBox.Text);
					// установить новый атрибут
					provider.ContractNumberIntervalPattern = contractNumberIntervalPattern_textBox.Text;
					// К длине контейнера +1; Т.к. длина контейнера = количество интервалов
					Provider tmp = provider;
					// Nulling the provider stops the length box handler below from rebuilding the
					// container and rewriting this pattern box, which would start a loop between
					// the two handlers. For example, a pattern with 2 intervals shows length 3 and
					// nothing else runs.
					provider = null;
					// The length shown is the interval count plus one, matching how Present fills
					// this box.
					contractNumberLength_textBox.Text = (intervalsContainer.Count+1).ToString();
					// The provider is restored at once, so later edits write back again.
					provider = tmp;
				}
				catch (Exception exc) {}
			}
		}

		/// <summary>
		/// Обработчик события изменения длины лицевого счета
		/// </summary>
		private void contractNumberLength_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// The typed length minus one is passed to Create; for example, "5" calls
				// Create(4). Non-numeric text throws and is swallowed, leaving the pattern
				// unchanged. If no container was ever built, the call throws and is swallowed the
				// same way.
				try
				{
					// перестоить контейнер интервалов
					intervalsContainer.Create(Int32.Parse(contractNumberLength_textBox.Text)-1);
					// установить новый атрибут
					provider.ContractNumberIntervalPattern = intervalsContainer.Pattern;
					// поменять паттерн
					Provider tmp = provider;
					// Nulling the provider keeps the pattern box handler from re-parsing the
					// pattern it is being given and writing the length box back.
					provider = null;
					contractNumberIntervalPattern_textBox.Text = intervalsContainer.Pattern;
					provider = tmp;
				}
				catch (Exception exc) {}
			}
		}

		/// <summary>
		/// Обработчик события изменения значения 'Обработчика запроса'
		/// </summary>
		private void paymentCreateRequestHandlerName_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый обработчик
				provider.PaymentCreateRequestHandlerName = paymentCreateRequestHandlerName_textBox.Text;
			}
		}

		/// <summary>
		/// Обработчик события изменения минимально допустимой длины номера лиц.счета
		/// </summary>
		private void contractNumberMinimalLength_textBox_TextChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// Unlike the other numeric fields, this one does not keep the old value when
				// parsing fails.
				try
				{
					// установить новый атрибут
					provider.ContractNumberMinimalLength = Decimal.Parse(contractNumberMinimalLength_textBox.Text);
				}
				catch (Exception ex)
				{
					// Any text that does not parse stores -1. Clearing the box or typing "x" sets
					// ContractNumberMinimalLength to -1.
					provider.ContractNumberMinimalLength = -1;
				}
			}
		}

		/// <summary>
		/// Обработчик события изменения атрибута 'Тип комиссии'
		/// </summary>
		private void commisionType_comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// если провайдер существует и не идет NSD-операция 
			if ((provider != null) && Enabled)
			{
				// установить новый атрибут
				provider.CommisionType = commisionType_comboBox.SelectedIndex;
			}
		}
		#endregion
	}
}
