/*
 * Displays an image resource from disk and lets a context menu choose how the picture box lays the
 * image out. PresentResource resolves the resource path against baseUrl and loads a Bitmap. It
 * stores the loaded path in pictureBox.Text so that presenting the same file again does no work.
 * label_Message shows either the resource name with its path or the load error. The menu handlers
 * switch between a box docked to fill the panel and a box at the top-left sized to the image,
 * which the auto-scrolling panel can scroll.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using static SydeVia.InterfaceDesigner.DataModel;

namespace SydeVia.InterfaceDesigner.ResourceEditor
{
	public class ImageResourceView : ResourceView
	{
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.ContextMenu image_contextMenu;
		private System.Windows.Forms.MenuItem menuItem_Normal;
		private System.Windows.Forms.MenuItem menuItem_Stretch;
		private System.Windows.Forms.MenuItem menuItem_Center;
		private System.Windows.Forms.MenuItem menuItem_Auto;
		private System.Windows.Forms.GroupBox image_groupBox;
		private System.Windows.Forms.Panel image_panel;
		private System.ComponentModel.IContainer components = null;

		public ImageResourceView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		public override void PresentResource(string baseUrl, Resource resource)
		{
			if (resource == null)
			{
				pictureBox.Image = null;
				return;
			}
			
			string fullPath = resource.Path;
			// Rooted paths are used as they are; a relative path such as "img\a.png" is joined
			// onto baseUrl.
			if (!Path.IsPathRooted(fullPath))
				fullPath = Path.Combine(baseUrl, fullPath);

			// pictureBox.Text holds the path of the image now shown, so a repeat call with that
			// path skips reloading the file.
			if (pictureBox.Text == fullPath)
				return;

			// Image and cached path are cleared before loading, so a failed load leaves no stale
			// picture and a later call can retry the same file.
			pictureBox.Image = null;
			pictureBox.Text = String.Empty;

			try
			{
				pictureBox.Image = null;
				// new Bitmap throws ArgumentException for a missing or unreadable file; the path
				// is cached only after it succeeds.
				pictureBox.Image = new Bitmap(fullPath);
				pictureBox.Text = fullPath;
				// Outside stretch mode the box is placed at the top-left and sized to the image so
				// the panel can scroll it; stretch mode docks it instead.
				if (pictureBox.SizeMode != PictureBoxSizeMode.StretchImage)
				{
					pictureBox.Location = new Point(0, 0);
					pictureBox.Size = pictureBox.Image.Size;
				}
				else
					pictureBox.Dock = DockStyle.Fill;
				
				label_Message.Visible = true;
				label_Message.Text = resource.Name + ": " + fullPath;
			}
			catch (ArgumentException ex)
			{
				// On failure the label shows the path and the exception text, and the picture
				// stays empty.
				label_Message.Text = "Не возможно отобразить изображение: " + fullPath
					+ Environment.NewLine + ex.Message;
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.image_contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem_Normal = new System.Windows.Forms.MenuItem();
			this.menuItem_Stretch = new System.Windows.Forms.MenuItem();
			this.menuItem_Center = new System.Windows.Forms.MenuItem();
			this.menuItem_Auto = new System.Windows.Forms.MenuItem();
			this.image_groupBox = new System.Windows.Forms.GroupBox();
			this.image_panel = new System.Windows.Forms.Panel();
			this.image_groupBox.SuspendLayout();
			this.image_panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_Message
			// 
			this.label_Message.Dock = System.Windows.Forms.DockStyle.Top;
			this.label_Message.Name = "label_Message";
			this.label_Message.Size = new System.Drawing.Size(784, 40);
			this.label_Message.Text = "Изображение: ";
			// 
			// pictureBox
			// 
			this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox.ContextMenu = this.image_contextMenu;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(680, 472);
			this.pictureBox.TabIndex = 1;
			this.pictureBox.TabStop = false;
			// 
			// image_contextMenu
			// 
			this.image_contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItem_Normal,
																							  this.menuItem_Stretch,
																							  this.menuItem_Center,
																							  this.menuItem_Auto});
			// 
			// menuItem_Normal
			// 
			this.menuItem_Normal.Index = 0;
			this.menuItem_Normal.Text = "Нормально";
			this.menuItem_Normal.Click += new System.EventHandler(this.menuItem_Normal_Click);
			// 
			// menuItem_Stretch
			// 
			this.menuItem_Stretch.Index = 1;
			this.menuItem_Stretch.Text = "Заполнить";
			this.menuItem_Stretch.Click += new System.EventHandler(this.menuItem_Stretch_Click);
			// 
			// menuItem_Center
			// 
			this.menuItem_Center.Index = 2;
			this.menuItem_Center.Text = "По центру";
			this.menuItem_Center.Click += new System.EventHandler(this.menuItem_Center_Click);
			// 
			// menuItem_Auto
			// 
			this.menuItem_Auto.Index = 3;
			this.menuItem_Auto.Text = "Авто";
			this.menuItem_Auto.Click += new System.EventHandler(this.menuItem_Auto_Click);
			// 
			// image_groupBox
			// 
			this.image_groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.image_groupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.image_panel});
			this.image_groupBox.Location = new System.Drawing.Point(0, 40);
			this.image_groupBox.Name = "image_groupBox";
			this.image_groupBox.Size = new System.Drawing.Size(784, 592);
			this.image_groupBox.TabIndex = 2;
			this.image_groupBox.TabStop = false;
			this.image_groupBox.Text = "Изображение";
			// 
			// image_panel
			// 
			this.image_panel.AutoScroll = true;
			this.image_panel.AutoScrollMargin = new System.Drawing.Size(1, 1);
			this.image_panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.pictureBox});
			this.image_panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.image_panel.Location = new System.Drawing.Point(3, 16);
			this.image_panel.Name = "image_panel";
			this.image_panel.Size = new System.Drawing.Size(778, 573);
			this.image_panel.TabIndex = 2;
			// 
			// ImageResourceView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.image_groupBox});
			this.Name = "ImageResourceView";
			this.Size = new System.Drawing.Size(784, 632);
			this.Controls.SetChildIndex(this.image_groupBox, 0);
			this.Controls.SetChildIndex(this.label_Message, 0);
			this.image_groupBox.ResumeLayout(false);
			this.image_panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void menuItem_Normal_Click(object sender, System.EventArgs e)
		{
			// Normal, center and auto modes all undock the box, move it to the top-left and size
			// it to a loaded image; they differ only in SizeMode.
			pictureBox.Dock = DockStyle.None;
			pictureBox.Location = new Point(0, 0);
			if (pictureBox.Image != null)
				pictureBox.Size = pictureBox.Image.Size;
			pictureBox.SizeMode = PictureBoxSizeMode.Normal;
		}

		private void menuItem_Stretch_Click(object sender, System.EventArgs e)
		{
			// Filling the panel scales the image to the visible area, so the panel has nothing to
			// scroll.
			pictureBox.Dock = DockStyle.Fill;
			pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
		}

		private void menuItem_Center_Click(object sender, System.EventArgs e)
		{
			pictureBox.Dock = DockStyle.None;
			pictureBox.Location = new Point(0, 0);
			if (pictureBox.Image != null)
				pictureBox.Size = pictureBox.Image.Size;
			pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
		}

		private void menuItem_Auto_Click(object sender, System.EventArgs e)
		{
			pictureBox.Dock = DockStyle.None;
			pictureBox.Location = new Point(0, 0);
			if (pictureBox.Image != null)
				pictureBox.Size = pictureBox.Image.Size;
			pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		}
	}
}
