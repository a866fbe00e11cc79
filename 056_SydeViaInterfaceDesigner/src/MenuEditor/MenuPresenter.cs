/*
 * A Windows Forms control that shows one menu from the data model and lets the user edit it.
 * Present fills the text boxes from a menu and, only after that, keeps the menu as the current
 * one. From then on, each TextChanged handler copies its box's text straight back into that menu.
 * The arrow buttons don't edit anything; they pass a box's text to the showResource or
 * showProvider callbacks that the host form assigns. Calling ClearPresentation, or Present with
 * null, detaches the menu, so later edits to the boxes no longer reach the model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using static SydeVia.InterfaceDesigner.DataModel;

namespace SydeVia.InterfaceDesigner.MenuEditor
{
	public class MenuPresenter : System.Windows.Forms.UserControl
	{
		#region Types

		public delegate void MenuNameChangedDelegate(DataModel.Menu menu);

		#endregion //Types

		#region Components
		
		private System.Windows.Forms.Label name_label;
		private System.Windows.Forms.TextBox name_textBox;
		private System.Windows.Forms.Label normalImage_label;
		private System.Windows.Forms.TextBox normalImage_textBox;
		private System.Windows.Forms.Button normalImage_button;
		private System.Windows.Forms.Label pressedImage_label;
		private System.Windows.Forms.TextBox pressedImage_textBox;
		private System.Windows.Forms.Button pressedImage_button;
		private System.Windows.Forms.Label disabledImage_label;
		private System.Windows.Forms.TextBox disabledImage_textBox;
		private System.Windows.Forms.Button disabledImage_button;
		private System.Windows.Forms.Button name_button;
		private System.Windows.Forms.GroupBox misc_groupBox;
		private System.Windows.Forms.Label bannerImages_label;
		private System.Windows.Forms.TextBox bannerImages_textBox;
		private System.Windows.Forms.Label headerImages_label;
		private System.Windows.Forms.TextBox headerImages_textBox;
		private System.Windows.Forms.Label backgroundImage_label;
		private System.Windows.Forms.TextBox backgroundImage_textBox;
		private System.Windows.Forms.Label textFile_label;
		private System.Windows.Forms.TextBox textFile_textBox;
		private System.Windows.Forms.Button backgroundImage_button;
		private System.Windows.Forms.Button textFile_button;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.TextBox id_textBox;
		private System.Windows.Forms.Label id_label;
		private System.Windows.Forms.TextBox entryActionName_textBox;
		private System.Windows.Forms.Label entryActionName_label;
		private System.Windows.Forms.TextBox exitActionName_textBox;
		private System.Windows.Forms.Label exitActionName_label;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox image_groupBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		#endregion //Components

		#region Members
		
		/// <summary>
		/// The menu that edits are written into; null while nothing is presented and while Present
		/// is still filling the boxes.
		/// </summary>
		private DataModel.Menu menu = null;
		/// <summary>
		/// Assigned by the host form; the image buttons call it with the path typed in their box,
		/// and a null value makes those buttons do nothing.
		/// </summary>
		public MainForm.ShowResourceDelegate showResource = null;
		/// <summary>
		/// Assigned by the host form; name_button calls it with the ID text, not the name.
		/// </summary>
		public MainForm.ShowProviderDelegate showProvider = null;
		public MenuNameChangedDelegate menuNameChanged = null;

		#endregion //Members

		public MenuPresenter()
		{
			InitializeComponent();
		}

		#region	Public

		/// <summary>
		/// The fields are filled before this.menu is set on purpose: each Text assignment raises
		/// TextChanged, and with menu still null those handlers skip the write-back, so the model
		/// isn't rewritten with the same values. Group menus show the extra fields and hide the
		/// button images when they are the root. Screen menus disable name_button, and other types
		/// change neither.
		/// </summary>
		public virtual void Present(DataModel.Menu menu)
		{		
			ClearPresentation();

			// A null menu leaves the control cleared, with the boxes still holding their previous
			// text.
			if(menu == null)
			{
				return;
			}
		
			name_textBox.Text = menu.Name;
			id_textBox.Text = menu.ID;
			normalImage_textBox.Text = menu.NormalImage;
			pressedImage_textBox.Text = menu.PressedImage;
			disabledImage_textBox.Text = menu.DisabledImage;
			entryActionName_textBox.Text = menu.EntryActionName;
			exitActionName_textBox.Text = menu.ExitActionName;		
			image_groupBox.Visible = true;

			switch(menu.Type)
			{
				case DataModel.Menu.MenuType.Group:
					image_groupBox.Visible = !menu.IsRoot;
					misc_groupBox.Visible = true;
					bannerImages_textBox.Text = menu.BannerImages;
					headerImages_textBox.Text = menu.HeaderImages;
					backgroundImage_textBox.Text = menu.BackgroundImage;
					textFile_textBox.Text = menu.TextFile;
					break;
				case DataModel.Menu.MenuType.Screen:
					name_button.Enabled = false;
					break;
			}
			
			this.menu = menu;
		}

		/// <summary>
		/// Hides the Group-only fields and re-enables the controls that Present may have disabled.
		/// Setting menu to null stops all write-back until the next Present call.
		/// </summary>
		public virtual void ClearPresentation()
		{
			misc_groupBox.Visible = false;
			name_button.Enabled = true;
			id_textBox.Enabled = true;
			menu = null;
		}

		#endregion //Public

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}		

		/// <summary>
		/// The host adds misc, image, then panel1, all docked at the top; in docking the last one
		/// added goes highest, so panel1 sits at y=0, image_groupBox at 104 and misc_groupBox at
		/// 200.
		/// </summary>
		private void InitializeComponent()
		{
			this.name_label = new System.Windows.Forms.Label();
			this.normalImage_label = new System.Windows.Forms.Label();
			this.name_textBox = new System.Windows.Forms.TextBox();
			this.normalImage_textBox = new System.Windows.Forms.TextBox();
			this.normalImage_button = new System.Windows.Forms.Button();
			this.pressedImage_label = new System.Windows.Forms.Label();
			this.pressedImage_textBox = new System.Windows.Forms.TextBox();
			this.pressedImage_button = new System.Windows.Forms.Button();
			this.disabledImage_label = new System.Windows.Forms.Label();
			this.disabledImage_textBox = new System.Windows.Forms.TextBox();
			this.disabledImage_button = new System.Windows.Forms.Button();
			this.image_groupBox = new System.Windows.Forms.GroupBox();
			this.name_button = new System.Windows.Forms.Button();
			this.misc_groupBox = new System.Windows.Forms.GroupBox();
			this.textFile_button = new System.Windows.Forms.Button();
			this.textFile_textBox = new System.Windows.Forms.TextBox();
			this.textFile_label = new System.Windows.Forms.Label();
			this.backgroundImage_textBox = new System.Windows.Forms.TextBox();
			this.backgroundImage_label = new System.Windows.Forms.Label();
			this.headerImages_textBox = new System.Windows.Forms.TextBox();
			this.headerImages_label = new System.Windows.Forms.Label();
			this.bannerImages_textBox = new System.Windows.Forms.TextBox();
			this.bannerImages_label = new System.Windows.Forms.Label();
			this.backgroundImage_button = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.id_textBox = new System.Windows.Forms.TextBox();
			this.id_label = new System.Windows.Forms.Label();
			this.entryActionName_textBox = new System.Windows.Forms.TextBox();
			this.entryActionName_label = new System.Windows.Forms.Label();
			this.exitActionName_textBox = new System.Windows.Forms.TextBox();
			this.exitActionName_label = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.image_groupBox.SuspendLayout();
			this.misc_groupBox.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// name_label
			// 
			this.name_label.Location = new System.Drawing.Point(16, 8);
			this.name_label.Name = "name_label";
			this.name_label.Size = new System.Drawing.Size(120, 23);
			this.name_label.TabIndex = 0;
			this.name_label.Text = "Имя: ";
			// 
			// normalImage_label
			// 
			this.normalImage_label.Location = new System.Drawing.Point(8, 16);
			this.normalImage_label.Name = "normalImage_label";
			this.normalImage_label.Size = new System.Drawing.Size(152, 23);
			this.normalImage_label.TabIndex = 1;
			this.normalImage_label.Text = "Нормальное изображение: ";
			// 
			// name_textBox
			// 
			this.name_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.name_textBox.Location = new System.Drawing.Point(144, 8);
			this.name_textBox.Name = "name_textBox";
			this.name_textBox.ReadOnly = true;
			this.name_textBox.Size = new System.Drawing.Size(592, 20);
			this.name_textBox.TabIndex = 2;
			this.name_textBox.Text = "";
			// 
			// normalImage_textBox
			// 
			this.normalImage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.normalImage_textBox.Location = new System.Drawing.Point(160, 16);
			this.normalImage_textBox.Name = "normalImage_textBox";
			this.normalImage_textBox.Size = new System.Drawing.Size(576, 20);
			this.normalImage_textBox.TabIndex = 3;
			this.normalImage_textBox.Text = "";
			this.normalImage_textBox.TextChanged += new System.EventHandler(this.normalImage_textBox_TextChanged);
			// 
			// normalImage_button
			// 
			this.normalImage_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.normalImage_button.Location = new System.Drawing.Point(744, 16);
			this.normalImage_button.Name = "normalImage_button";
			this.normalImage_button.Size = new System.Drawing.Size(24, 23);
			this.normalImage_button.TabIndex = 4;
			this.normalImage_button.Text = ">";
			this.normalImage_button.Click += new System.EventHandler(this.normalImage_button_Click);
			// 
			// pressedImage_label
			// 
			this.pressedImage_label.Location = new System.Drawing.Point(8, 40);
			this.pressedImage_label.Name = "pressedImage_label";
			this.pressedImage_label.Size = new System.Drawing.Size(152, 23);
			this.pressedImage_label.TabIndex = 5;
			this.pressedImage_label.Text = "Нажатое изображение: ";
			// 
			// pressedImage_textBox
			// 
			this.pressedImage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.pressedImage_textBox.Location = new System.Drawing.Point(160, 40);
			this.pressedImage_textBox.Name = "pressedImage_textBox";
			this.pressedImage_textBox.Size = new System.Drawing.Size(576, 20);
			this.pressedImage_textBox.TabIndex = 6;
			this.pressedImage_textBox.Text = "";
			this.pressedImage_textBox.TextChanged += new System.EventHandler(this.pressedImage_textBox_TextChanged);
			// 
			// pressedImage_button
			// 
			this.pressedImage_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pressedImage_button.Location = new System.Drawing.Point(744, 40);
			this.pressedImage_button.Name = "pressedImage_button";
			this.pressedImage_button.Size = new System.Drawing.Size(24, 23);
			this.pressedImage_button.TabIndex = 7;
			this.pressedImage_button.Text = ">";
			this.pressedImage_button.Click += new System.EventHandler(this.pressedImage_button_Click);
			// 
			// disabledImage_label
			// 
			this.disabledImage_label.Location = new System.Drawing.Point(8, 64);
			this.disabledImage_label.Name = "disabledImage_label";
			this.disabledImage_label.Size = new System.Drawing.Size(152, 23);
			this.disabledImage_label.TabIndex = 8;
			this.disabledImage_label.Text = "Не активное изображение: ";
			// 
			// disabledImage_textBox
			// 
			this.disabledImage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.disabledImage_textBox.Location = new System.Drawing.Point(160, 64);
			this.disabledImage_textBox.Name = "disabledImage_textBox";
			this.disabledImage_textBox.Size = new System.Drawing.Size(576, 20);
			this.disabledImage_textBox.TabIndex = 9;
			this.disabledImage_textBox.Text = "";
			this.disabledImage_textBox.TextChanged += new System.EventHandler(this.disabledImage_textBox_TextChanged);
			// 
			// disabledImage_button
			// 
			this.disabledImage_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.disabledImage_button.Location = new System.Drawing.Point(744, 64);
			this.disabledImage_button.Name = "disabledImage_button";
			this.disabledImage_button.Size = new System.Drawing.Size(24, 23);
			this.disabledImage_button.TabIndex = 10;
			this.disabledImage_button.Text = ">";
			this.disabledImage_button.Click += new System.EventHandler(this.disabledImage_button_Click);
			// 
			// image_groupBox
			// 
			this.image_groupBox.Controls.Add(this.pressedImage_textBox);
			this.image_groupBox.Controls.Add(this.pressedImage_button);
			this.image_groupBox.Controls.Add(this.normalImage_button);
			this.image_groupBox.Controls.Add(this.disabledImage_button);
			this.image_groupBox.Controls.Add(this.normalImage_label);
			this.image_groupBox.Controls.Add(this.disabledImage_label);
			this.image_groupBox.Controls.Add(this.disabledImage_textBox);
			this.image_groupBox.Controls.Add(this.pressedImage_label);
			this.image_groupBox.Controls.Add(this.normalImage_textBox);
			this.image_groupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.image_groupBox.Location = new System.Drawing.Point(0, 104);
			this.image_groupBox.Name = "image_groupBox";
			this.image_groupBox.Size = new System.Drawing.Size(776, 96);
			this.image_groupBox.TabIndex = 13;
			this.image_groupBox.TabStop = false;
			this.image_groupBox.Text = "Кнопка: ";
			// 
			// name_button
			// 
			this.name_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.name_button.Location = new System.Drawing.Point(744, 32);
			this.name_button.Name = "name_button";
			this.name_button.Size = new System.Drawing.Size(24, 23);
			this.name_button.TabIndex = 12;
			this.name_button.Text = ">";
			this.name_button.Click += new System.EventHandler(this.name_button_Click);
			// 
			// misc_groupBox
			// 
			this.misc_groupBox.Controls.Add(this.textFile_button);
			this.misc_groupBox.Controls.Add(this.textFile_textBox);
			this.misc_groupBox.Controls.Add(this.textFile_label);
			this.misc_groupBox.Controls.Add(this.backgroundImage_textBox);
			this.misc_groupBox.Controls.Add(this.backgroundImage_label);
			this.misc_groupBox.Controls.Add(this.headerImages_textBox);
			this.misc_groupBox.Controls.Add(this.headerImages_label);
			this.misc_groupBox.Controls.Add(this.bannerImages_textBox);
			this.misc_groupBox.Controls.Add(this.bannerImages_label);
			this.misc_groupBox.Controls.Add(this.backgroundImage_button);
			this.misc_groupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.misc_groupBox.Location = new System.Drawing.Point(0, 200);
			this.misc_groupBox.Name = "misc_groupBox";
			this.misc_groupBox.Size = new System.Drawing.Size(776, 120);
			this.misc_groupBox.TabIndex = 11;
			this.misc_groupBox.TabStop = false;
			this.misc_groupBox.Text = "Дополнительно: ";
			// 
			// textFile_button
			// 
			this.textFile_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textFile_button.Location = new System.Drawing.Point(744, 88);
			this.textFile_button.Name = "textFile_button";
			this.textFile_button.Size = new System.Drawing.Size(24, 23);
			this.textFile_button.TabIndex = 15;
			this.textFile_button.Text = "...";
			this.textFile_button.Click += new System.EventHandler(this.textFile_button_Click);
			// 
			// textFile_textBox
			// 
			this.textFile_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.textFile_textBox.Location = new System.Drawing.Point(160, 88);
			this.textFile_textBox.Name = "textFile_textBox";
			this.textFile_textBox.Size = new System.Drawing.Size(576, 20);
			this.textFile_textBox.TabIndex = 7;
			this.textFile_textBox.Text = "";
			this.textFile_textBox.TextChanged += new System.EventHandler(this.textFile_textBox_TextChanged);
			// 
			// textFile_label
			// 
			this.textFile_label.Location = new System.Drawing.Point(8, 88);
			this.textFile_label.Name = "textFile_label";
			this.textFile_label.Size = new System.Drawing.Size(152, 23);
			this.textFile_label.TabIndex = 6;
			this.textFile_label.Text = "Текст: ";
			// 
			// backgroundImage_textBox
			// 
			this.backgroundImage_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.backgroundImage_textBox.Location = new System.Drawing.Point(160, 64);
			this.backgroundImage_textBox.Name = "backgroundImage_textBox";
			this.backgroundImage_textBox.Size = new System.Drawing.Size(576, 20);
			this.backgroundImage_textBox.TabIndex = 5;
			this.backgroundImage_textBox.Text = "";
			this.backgroundImage_textBox.TextChanged += new System.EventHandler(this.backgroundImage_textBox_TextChanged);
			// 
			// backgroundImage_label
			// 
			this.backgroundImage_label.Location = new System.Drawing.Point(8, 64);
			this.backgroundImage_label.Name = "backgroundImage_label";
			this.backgroundImage_label.Size = new System.Drawing.Size(152, 23);
			this.backgroundImage_label.TabIndex = 4;
			this.backgroundImage_label.Text = "Фон: ";
			// 
			// headerImages_textBox
			// 
			this.headerImages_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.headerImages_textBox.Location = new System.Drawing.Point(160, 40);
			this.headerImages_textBox.Name = "headerImages_textBox";
			this.headerImages_textBox.Size = new System.Drawing.Size(576, 20);
			this.headerImages_textBox.TabIndex = 3;
			this.headerImages_textBox.Text = "";
			this.headerImages_textBox.TextChanged += new System.EventHandler(this.headerImages_textBox_TextChanged);
			// 
			// headerImages_label
			// 
			this.headerImages_label.Location = new System.Drawing.Point(8, 40);
			this.headerImages_label.Name = "headerImages_label";
			this.headerImages_label.Size = new System.Drawing.Size(152, 23);
			this.headerImages_label.TabIndex = 2;
			this.headerImages_label.Text = "Изображения в заголовке:";
			// 
			// bannerImages_textBox
			// 
			this.bannerImages_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.bannerImages_textBox.Location = new System.Drawing.Point(160, 16);
			this.bannerImages_textBox.Name = "bannerImages_textBox";
			this.bannerImages_textBox.Size = new System.Drawing.Size(576, 20);
			this.bannerImages_textBox.TabIndex = 1;
			this.bannerImages_textBox.Text = "";
			this.bannerImages_textBox.TextChanged += new System.EventHandler(this.bannerImages_textBox_TextChanged);
			// 
			// bannerImages_label
			// 
			this.bannerImages_label.Location = new System.Drawing.Point(8, 16);
			this.bannerImages_label.Name = "bannerImages_label";
			this.bannerImages_label.Size = new System.Drawing.Size(152, 23);
			this.bannerImages_label.TabIndex = 0;
			this.bannerImages_label.Text = "Баннер:";
			// 
			// backgroundImage_button
			// 
			this.backgroundImage_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.backgroundImage_button.Location = new System.Drawing.Point(744, 64);
			this.backgroundImage_button.Name = "backgroundImage_button";
			this.backgroundImage_button.Size = new System.Drawing.Size(24, 23);
			this.backgroundImage_button.TabIndex = 14;
			this.backgroundImage_button.Text = ">";
			this.backgroundImage_button.Click += new System.EventHandler(this.backgroundImage_button_Click);
			// 
			// id_textBox
			// 
			this.id_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.id_textBox.Location = new System.Drawing.Point(144, 32);
			this.id_textBox.Name = "id_textBox";
			this.id_textBox.Size = new System.Drawing.Size(592, 20);
			this.id_textBox.TabIndex = 1;
			this.id_textBox.Text = "";
			this.id_textBox.TextChanged += new System.EventHandler(this.screenName_textBox_TextChanged);
			// 
			// id_label
			// 
			this.id_label.Location = new System.Drawing.Point(16, 32);
			this.id_label.Name = "id_label";
			this.id_label.Size = new System.Drawing.Size(120, 23);
			this.id_label.TabIndex = 0;
			this.id_label.Text = "Идентификатор:";
			// 
			// entryActionName_textBox
			// 
			this.entryActionName_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.entryActionName_textBox.Location = new System.Drawing.Point(144, 56);
			this.entryActionName_textBox.Name = "entryActionName_textBox";
			this.entryActionName_textBox.Size = new System.Drawing.Size(592, 20);
			this.entryActionName_textBox.TabIndex = 15;
			this.entryActionName_textBox.Text = "";
			this.entryActionName_textBox.TextChanged += new System.EventHandler(this.entryActionName_textBox_TextChanged);
			// 
			// entryActionName_label
			// 
			this.entryActionName_label.Location = new System.Drawing.Point(16, 56);
			this.entryActionName_label.Name = "entryActionName_label";
			this.entryActionName_label.Size = new System.Drawing.Size(120, 23);
			this.entryActionName_label.TabIndex = 14;
			this.entryActionName_label.Text = "Входное событие:";
			// 
			// exitActionName_textBox
			// 
			this.exitActionName_textBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.exitActionName_textBox.Location = new System.Drawing.Point(144, 80);
			this.exitActionName_textBox.Name = "exitActionName_textBox";
			this.exitActionName_textBox.Size = new System.Drawing.Size(592, 20);
			this.exitActionName_textBox.TabIndex = 17;
			this.exitActionName_textBox.Text = "";
			this.exitActionName_textBox.TextChanged += new System.EventHandler(this.exitActionName_textBox_TextChanged);
			// 
			// exitActionName_label
			// 
			this.exitActionName_label.Location = new System.Drawing.Point(16, 80);
			this.exitActionName_label.Name = "exitActionName_label";
			this.exitActionName_label.Size = new System.Drawing.Size(120, 23);
			this.exitActionName_label.TabIndex = 16;
			this.exitActionName_label.Text = "Выходное событие:";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.id_textBox,
																				 this.id_label,
																				 this.entryActionName_textBox,
																				 this.entryActionName_label,
																				 this.exitActionName_textBox,
																				 this.exitActionName_label,
																				 this.name_label,
																				 this.name_textBox,
																				 this.name_button});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(776, 104);
			this.panel1.TabIndex = 0;
			// 
			// MenuPresenter
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.misc_groupBox,
																		  this.image_groupBox,
																		  this.panel1});
			this.Name = "MenuPresenter";
			this.Size = new System.Drawing.Size(776, 320);
			this.image_groupBox.ResumeLayout(false);
			this.misc_groupBox.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void normalImage_button_Click(object sender, System.EventArgs e)
		{
			if(showResource != null)
			{
				showResource(normalImage_textBox.Text);
			}
		}

		private void pressedImage_button_Click(object sender, System.EventArgs e)
		{
			if(showResource != null)
			{
				showResource(pressedImage_textBox.Text);
			}
		}

		private void disabledImage_button_Click(object sender, System.EventArgs e)
		{
			if(showResource != null)
			{
				showResource(disabledImage_textBox.Text);
			}		
		}

		private void backgroundImage_button_Click(object sender, System.EventArgs e)
		{
			if(showResource != null)
			{
				showResource(backgroundImage_textBox.Text);
			}		
		}

		/// <summary>
		/// Every TextChanged handler follows the same rule: copy into the model only while a menu
		/// is attached and the control is Enabled, so a disabled presenter never changes the model.
		/// </summary>
		private void normalImage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.NormalImage = normalImage_textBox.Text;
			}
		}

		private void pressedImage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.PressedImage = pressedImage_textBox.Text;
			}
		}

		private void disabledImage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.DisabledImage = disabledImage_textBox.Text;
			}
		}

		private void name_button_Click(object sender, System.EventArgs e)
		{
			if(showProvider  != null)
			{
				showProvider(id_textBox.Text);
			}	
		}

		private void bannerImages_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.BannerImages = bannerImages_textBox.Text;
			}
		}

		private void headerImages_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.HeaderImages = headerImages_textBox.Text;
			}
		}

		private void backgroundImage_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.BackgroundImage = backgroundImage_textBox.Text;
			}
		}

		private void textFile_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.TextFile = textFile_textBox.Text;
			}
		}

		/// <summary>
		/// Wired to id_textBox, so this writes the menu's ID.
		/// </summary>
		private void screenName_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.ID = id_textBox.Text;
			}
		}

		/// <summary>
		/// The chosen path is stored relative to the owner's BaseURI. Setting the box's text then
		/// raises textFile_textBox_TextChanged, which saves it into menu.TextFile.
		/// </summary>
		private void textFile_button_Click(object sender, System.EventArgs e)
		{
			openFileDialog.Filter = "All files (*.*)|*.*" ;
			openFileDialog.CheckFileExists = true;
			openFileDialog.FilterIndex = 1 ;
			openFileDialog.RestoreDirectory=false; 

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				textFile_textBox.Text = 
					Utils.GetRelativePath(openFileDialog.FileName, menu.Menues.Owner.BaseURI);				
			}
		}

		private void entryActionName_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.EntryActionName = entryActionName_textBox.Text;
			}
		}

		private void exitActionName_textBox_TextChanged(object sender, System.EventArgs e)
		{
			if(menu != null && Enabled)
			{
				menu.ExitActionName = exitActionName_textBox.Text;
			}		
		}
	}
}
