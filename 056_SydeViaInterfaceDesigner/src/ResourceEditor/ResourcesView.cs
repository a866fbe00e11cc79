/*
 * Shows the resources of a loaded DataModel in a list, puts the selected one's name, type and file
 * into editable fields, and hosts a preview control chosen by resource type. Each edit becomes a
 * command object handed to the CommandProcessor, which also takes Ctrl+Z and Ctrl+Y as undo and
 * redo. When a resource raises OnResourceChanged, its list item refreshes its own columns and then
 * calls back into the form through the ListView's Tag, so the detail fields follow the change.
 * Each editor field keeps the presented resource in its Tag, and its handlers act only while the
 * field is Enabled; disabling a field or its group box is how the code sets text without issuing
 * new commands.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydeVia.InterfaceDesigner.ResourceEditor
{
	public class ResourcesView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView resource_listView;
		private System.Windows.Forms.ColumnHeader column_ID;
		private System.Windows.Forms.ColumnHeader column_Type;
		private System.Windows.Forms.Button button_Add;
		private System.Windows.Forms.Button button_Delete;
		private System.Windows.Forms.GroupBox groupBox_ResourceInfo;
		private System.Windows.Forms.Label label_ResourceName;
		private System.Windows.Forms.Label label_ResourceType;
		private System.Windows.Forms.Label label_ResourceFile;
		private System.Windows.Forms.TextBox textBox_ResourceName;
		private System.Windows.Forms.ComboBox comboBox_ResourceType;
		private System.Windows.Forms.TextBox textBox_ResourceFile;
		private System.Windows.Forms.Button button_ResourceFile;
		private System.Windows.Forms.Panel panel_List;
		private System.Windows.Forms.Panel panel_ReourceInfo;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Panel resourceViewPanel;
		private System.Windows.Forms.Panel detailsPanel;

		/// <summary>
		/// Fills the type combo box and lists the allowed values in the warnings for an unparsable
		/// type; only Image and Sound are offered.
		/// </summary>
		private static readonly string[] TypeNames = new string[] { DataModel.Resource.ResourceType.Image.ToString(), DataModel.Resource.ResourceType.Sound.ToString() };
		
		private System.Windows.Forms.ContextMenu resourceView_contextMenu;
		private System.Windows.Forms.MenuItem menuItem_Add;
		private System.Windows.Forms.MenuItem menuItem_Delete;

		private CommandProcessor commandProcessor;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private DataModel dataModel = null;
		/// <summary>
		/// Fallback preview, shown for any resource type that has no entry in resourceTypeViewes.
		/// </summary>
		private ResourceView unsupportedTypeView = new ResourceView();
		/// <summary>
		/// Maps a ResourceType to the ResourceView instance that previews it; the constructor
		/// registers only Image, so Sound resources get unsupportedTypeView.
		/// </summary>
		private Hashtable resourceTypeViewes = new Hashtable();

		private readonly string formName = "Редактор ресурсов";
		private readonly string nameSeparator = ": ";

		public ResourcesView(CommandProcessor commandProcessor)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.commandProcessor = commandProcessor;

			// Lets a ResourceListViewItem reach this form from its ListView and forward change
			// notifications to it.
			resource_listView.Tag = this;
			// The whole form stays disabled until PresentModel receives a loaded model.
			Enabled = false;

			comboBox_ResourceType.Items.AddRange(TypeNames);

			resourceTypeViewes[DataModel.Resource.ResourceType.Image] = new ImageResourceView();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.resource_listView = new System.Windows.Forms.ListView();
			this.column_ID = new System.Windows.Forms.ColumnHeader();
			this.column_Type = new System.Windows.Forms.ColumnHeader();
			this.resourceView_contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem_Add = new System.Windows.Forms.MenuItem();
			this.menuItem_Delete = new System.Windows.Forms.MenuItem();
			this.panel_List = new System.Windows.Forms.Panel();
			this.button_Delete = new System.Windows.Forms.Button();
			this.button_Add = new System.Windows.Forms.Button();
			this.panel_ReourceInfo = new System.Windows.Forms.Panel();
			this.groupBox_ResourceInfo = new System.Windows.Forms.GroupBox();
			this.button_ResourceFile = new System.Windows.Forms.Button();
			this.textBox_ResourceFile = new System.Windows.Forms.TextBox();
			this.comboBox_ResourceType = new System.Windows.Forms.ComboBox();
			this.textBox_ResourceName = new System.Windows.Forms.TextBox();
			this.label_ResourceFile = new System.Windows.Forms.Label();
			this.label_ResourceType = new System.Windows.Forms.Label();
			this.label_ResourceName = new System.Windows.Forms.Label();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.detailsPanel = new System.Windows.Forms.Panel();
			this.resourceViewPanel = new System.Windows.Forms.Panel();
			this.panel_List.SuspendLayout();
			this.panel_ReourceInfo.SuspendLayout();
			this.groupBox_ResourceInfo.SuspendLayout();
			this.detailsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// resource_listView
			// 
			this.resource_listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.resource_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.column_ID,
																							this.column_Type});
			this.resource_listView.ContextMenu = this.resourceView_contextMenu;
			this.resource_listView.FullRowSelect = true;
			this.resource_listView.GridLines = true;
			this.resource_listView.Location = new System.Drawing.Point(0, 0);
			this.resource_listView.MultiSelect = false;
			this.resource_listView.Name = "resource_listView";
			this.resource_listView.Size = new System.Drawing.Size(248, 414);
			this.resource_listView.TabIndex = 0;
			this.resource_listView.View = System.Windows.Forms.View.Details;
			this.resource_listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.resource_listView_KeyDown);
			this.resource_listView.SelectedIndexChanged += new System.EventHandler(this.resource_listView_SelectedIndexChanged);
			// 
			// column_ID
			// 
			this.column_ID.Text = "ID";
			this.column_ID.Width = 132;
			// 
			// column_Type
			// 
			this.column_Type.Text = "Тип";
			this.column_Type.Width = 93;
			// 
			// resourceView_contextMenu
			// 
			this.resourceView_contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.menuItem_Add,
																								  this.menuItem_Delete});
			// 
			// menuItem_Add
			// 
			this.menuItem_Add.Index = 0;
			this.menuItem_Add.Text = "Добавить...";
			this.menuItem_Add.Click += new System.EventHandler(this.menuItem_Add_Click);
			// 
			// menuItem_Delete
			// 
			this.menuItem_Delete.Index = 1;
			this.menuItem_Delete.Text = "Удалить";
			this.menuItem_Delete.Click += new System.EventHandler(this.menuItem_Delete_Click);
			// 
			// panel_List
			// 
			this.panel_List.Controls.Add(this.button_Delete);
			this.panel_List.Controls.Add(this.button_Add);
			this.panel_List.Controls.Add(this.resource_listView);
			this.panel_List.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel_List.Location = new System.Drawing.Point(0, 0);
			this.panel_List.Name = "panel_List";
			this.panel_List.Size = new System.Drawing.Size(248, 454);
			this.panel_List.TabIndex = 1;
			// 
			// button_Delete
			// 
			this.button_Delete.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.button_Delete.Enabled = false;
			this.button_Delete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Delete.Location = new System.Drawing.Point(128, 422);
			this.button_Delete.Name = "button_Delete";
			this.button_Delete.TabIndex = 2;
			this.button_Delete.Text = "Удалить";
			this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
			// 
			// button_Add
			// 
			this.button_Add.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.button_Add.Enabled = false;
			this.button_Add.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Add.Location = new System.Drawing.Point(16, 422);
			this.button_Add.Name = "button_Add";
			this.button_Add.TabIndex = 1;
			this.button_Add.Text = "Добавить..";
			this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
			// 
			// panel_ReourceInfo
			// 
			this.panel_ReourceInfo.Controls.Add(this.groupBox_ResourceInfo);
			this.panel_ReourceInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel_ReourceInfo.Location = new System.Drawing.Point(0, 358);
			this.panel_ReourceInfo.Name = "panel_ReourceInfo";
			this.panel_ReourceInfo.Size = new System.Drawing.Size(456, 96);
			this.panel_ReourceInfo.TabIndex = 2;
			// 
			// groupBox_ResourceInfo
			// 
			this.groupBox_ResourceInfo.Controls.Add(this.button_ResourceFile);
			this.groupBox_ResourceInfo.Controls.Add(this.textBox_ResourceFile);
			this.groupBox_ResourceInfo.Controls.Add(this.comboBox_ResourceType);
			this.groupBox_ResourceInfo.Controls.Add(this.textBox_ResourceName);
			this.groupBox_ResourceInfo.Controls.Add(this.label_ResourceFile);
			this.groupBox_ResourceInfo.Controls.Add(this.label_ResourceType);
			this.groupBox_ResourceInfo.Controls.Add(this.label_ResourceName);
			this.groupBox_ResourceInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox_ResourceInfo.Location = new System.Drawing.Point(0, 0);
			this.groupBox_ResourceInfo.Name = "groupBox_ResourceInfo";
			this.groupBox_ResourceInfo.Size = new System.Drawing.Size(456, 96);
			this.groupBox_ResourceInfo.TabIndex = 0;
			this.groupBox_ResourceInfo.TabStop = false;
			this.groupBox_ResourceInfo.Text = "Ресурс";
			// 
			// button_ResourceFile
			// 
			this.button_ResourceFile.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.button_ResourceFile.Location = new System.Drawing.Point(424, 64);
			this.button_ResourceFile.Name = "button_ResourceFile";
			this.button_ResourceFile.Size = new System.Drawing.Size(24, 23);
			this.button_ResourceFile.TabIndex = 6;
			this.button_ResourceFile.Text = "...";
			this.button_ResourceFile.Click += new System.EventHandler(this.button_ResourceFile_Click);
			// 
			// textBox_ResourceFile
			// 
			this.textBox_ResourceFile.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBox_ResourceFile.Location = new System.Drawing.Point(56, 64);
			this.textBox_ResourceFile.Name = "textBox_ResourceFile";
			this.textBox_ResourceFile.Size = new System.Drawing.Size(368, 20);
			this.textBox_ResourceFile.TabIndex = 5;
			this.textBox_ResourceFile.Text = "";
			this.textBox_ResourceFile.TextChanged += new System.EventHandler(this.textBox_ResourceFile_TextChanged);
			// 
			// comboBox_ResourceType
			// 
			this.comboBox_ResourceType.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.comboBox_ResourceType.Location = new System.Drawing.Point(56, 40);
			this.comboBox_ResourceType.Name = "comboBox_ResourceType";
			this.comboBox_ResourceType.Size = new System.Drawing.Size(392, 21);
			this.comboBox_ResourceType.TabIndex = 4;
			this.comboBox_ResourceType.Validated += new System.EventHandler(this.comboBox_ResourceType_Validated);
			this.comboBox_ResourceType.SelectedIndexChanged += new System.EventHandler(this.comboBox_ResourceType_SelectedIndexChanged);
			// 
			// textBox_ResourceName
			// 
			this.textBox_ResourceName.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBox_ResourceName.Location = new System.Drawing.Point(56, 16);
			this.textBox_ResourceName.Name = "textBox_ResourceName";
			this.textBox_ResourceName.Size = new System.Drawing.Size(392, 20);
			this.textBox_ResourceName.TabIndex = 3;
			this.textBox_ResourceName.Text = "";
			this.textBox_ResourceName.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_ResourceName_Validating);
			this.textBox_ResourceName.Validated += new System.EventHandler(this.textBox_ResourceName_Validated);
			// 
			// label_ResourceFile
			// 
			this.label_ResourceFile.Location = new System.Drawing.Point(8, 64);
			this.label_ResourceFile.Name = "label_ResourceFile";
			this.label_ResourceFile.Size = new System.Drawing.Size(48, 23);
			this.label_ResourceFile.TabIndex = 2;
			this.label_ResourceFile.Text = "Файл:";
			// 
			// label_ResourceType
			// 
			this.label_ResourceType.Location = new System.Drawing.Point(8, 40);
			this.label_ResourceType.Name = "label_ResourceType";
			this.label_ResourceType.Size = new System.Drawing.Size(48, 23);
			this.label_ResourceType.TabIndex = 1;
			this.label_ResourceType.Text = "Тип:";
			// 
			// label_ResourceName
			// 
			this.label_ResourceName.Location = new System.Drawing.Point(8, 16);
			this.label_ResourceName.Name = "label_ResourceName";
			this.label_ResourceName.Size = new System.Drawing.Size(48, 23);
			this.label_ResourceName.TabIndex = 0;
			this.label_ResourceName.Text = "Имя: ";
			// 
			// detailsPanel
			// 
			this.detailsPanel.Controls.Add(this.resourceViewPanel);
			this.detailsPanel.Controls.Add(this.panel_ReourceInfo);
			this.detailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.detailsPanel.Location = new System.Drawing.Point(248, 0);
			this.detailsPanel.Name = "detailsPanel";
			this.detailsPanel.Size = new System.Drawing.Size(456, 454);
			this.detailsPanel.TabIndex = 3;
			// 
			// resourceViewPanel
			// 
			this.resourceViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resourceViewPanel.Location = new System.Drawing.Point(0, 0);
			this.resourceViewPanel.Name = "resourceViewPanel";
			this.resourceViewPanel.Size = new System.Drawing.Size(456, 358);
			this.resourceViewPanel.TabIndex = 3;
			// 
			// ResourcesView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(704, 454);
			this.Controls.Add(this.detailsPanel);
			this.Controls.Add(this.panel_List);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.Name = "ResourcesView";
			this.ShowInTaskbar = false;
			this.Text = "ResourcesView";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ResourcesView_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ResourceEditor_Closing);
			this.Load += new System.EventHandler(this.ResourceEditor_Load);
			this.panel_List.ResumeLayout(false);
			this.panel_ReourceInfo.ResumeLayout(false);
			this.groupBox_ResourceInfo.ResumeLayout(false);
			this.detailsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clears first, so a null or unloaded model leaves an empty list, the bare title and
		/// dataModel set to null. Otherwise it adds one item per resource between BeginUpdate and
		/// EndUpdate, enables the form and buttons, and sets the title, for example formName
		/// followed by ": " and the model's BaseURI.
		/// </summary>
		public void PresentModel(DataModel dataModel)
		{
			ClearModelPresentation();
			if(dataModel == null || dataModel.IsLoaded == false)
				return;

			//
			// Сохраняем модель
			//
			this.dataModel = dataModel;
			resource_listView.BeginUpdate();
			foreach (DataModel.Resource resource in this.dataModel.resourceCollection)
			{
				ResourceListViewItem item = new ResourceListViewItem(resource);
				resource_listView.Items.Add(item);
			}
			resource_listView.EndUpdate();

			Enabled = true;
			button_Add.Enabled = true;
			button_Delete.Enabled = true;
			Text = formName + nameSeparator + this.dataModel.BaseURI;
		}

		/// <summary>
		/// The group box is disabled before the fields are cleared. A control whose parent is
		/// disabled reports Enabled as false, so the handlers for those fields skip the change
		/// instead of sending a command.
		/// </summary>
		public void ClearModelPresentation()
		{
			groupBox_ResourceInfo.Enabled = false;
			ClearResourceInfo();
			PresentResourceView(null);
			resource_listView.Items.Clear();
			Text = formName;
			dataModel = null;
		}


		/// <summary>
		/// Getter returns null when nothing is selected. Setter selects the first item whose
		/// resource is the same reference; with MultiSelect off this replaces the selection, and an
		/// unmatched value changes nothing.
		/// </summary>
		public DataModel.Resource SelectedResource
		{
			get
			{
				if(resource_listView.SelectedItems.Count == 0)
					return null;
				return (resource_listView.SelectedItems[0] as ResourceListViewItem).Resource;
			}
			set
			{
				foreach(ResourceListViewItem item in resource_listView.Items)
				{
					if(item.Resource == value)
					{
						item.Selected = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Matches by resource name rather than by reference, selects the first match, and returns
		/// false when no item has that name.
		/// </summary>
		public bool ShowResource(string name)
		{
			foreach(ListViewItem item in resource_listView.Items)
			{
				if((item.Tag as DataModel.Resource).Name == name)
				{
					resource_listView.SelectedItems.Clear();
					item.Selected = true;
					return true;
				}
			}
			return false;
		}

		#region public helper classes 
		/// <summary>
		/// List row whose Tag is its resource, with the name in the first column and the type in
		/// the second. It subscribes to the resource's change event when it is constructed.
		/// </summary>
		public class ResourceListViewItem : ListViewItem
		{
			public ResourceListViewItem(DataModel.Resource resource) : base(new string[] { resource.Name, resource.Type.ToString() })
				{
					Tag = resource;
					resource.OnResourceChanged += new DataModel.ResourceChangedEvent(resource_OnResourceChanged);
				}

			public DataModel.Resource Resource
			{
				get
				{
					return Tag as DataModel.Resource;
				}
			}

			/// <summary>
			/// Throws if the event comes from any resource other than its own, and rewrites only
			/// the columns whose text differs. The forward to the form happens only while the item
			/// still belongs to a ListView.
			/// </summary>
			private void resource_OnResourceChanged(DataModel.ResourceChangedEventArgs args)
			{
				if(args.sender != Tag)
					throw new ArgumentException("Unexpected sender!","args.sender");

				DataModel.Resource resource = args.sender as DataModel.Resource;
				if(Text != resource.Name)
				{
					Text = resource.Name;
				}
				if(SubItems[1].Text != resource.Type.ToString())
				{
					SubItems[1].Text = resource.Type.ToString();
				}
				if(ListView != null)
				{
					ResourcesView resourcesView = ListView.Tag as ResourcesView;
					resourcesView.resource_OnResourceChanged(args);
				}


			}

		}
		#endregion

		#region Панель дитейлов
		private void ClearResourceInfo()
		{
			// Null assigned to Text shows as empty in these controls; the chained assignment
			// clears all three fields.
			textBox_ResourceFile.Text = textBox_ResourceName.Text = comboBox_ResourceType.Text = null;
		}

		/// <summary>
		/// Runs with the group box disabled, so setting each field's text triggers no commands. The
		/// Tags are set next to the texts, and the box is enabled only at the end; a null resource
		/// leaves the fields empty and disabled.
		/// </summary>
		private void PresentResourceInfo(DataModel.Resource resource)
		{
			groupBox_ResourceInfo.Enabled = false;
			ClearResourceInfo();

			if(resource == null)
				return;
			//
			// Синхронизируем данные в текстобоксах с данными ресурса
			//
			textBox_ResourceName.Text = resource.Name;
			textBox_ResourceName.Tag = resource;
			textBox_ResourceFile.Text = resource.Path;
			textBox_ResourceFile.Tag = resource;
			comboBox_ResourceType.Text = resource.Type.ToString();
			comboBox_ResourceType.Tag = resource;
			PresentResourceView(resource);
			groupBox_ResourceInfo.Enabled = true;
		}

		/// <summary>
		/// Only the name box's Tag is read, because PresentResourceInfo always sets all three Tags
		/// to the same resource.
		/// </summary>
		private DataModel.Resource PresentedResource
		{
			get
			{
				return textBox_ResourceName.Tag as DataModel.Resource;
			}
		}

		/// <summary>
		/// Removes whatever preview is showing. A new control is added hidden, docked to fill the
		/// panel, and then made visible.
		/// </summary>
		private void SetCurrentResourceViewControl(Control newControl)
		{
			resourceViewPanel.Controls.Clear();
			if(newControl != null)
			{
				newControl.Visible = false;
				resourceViewPanel.Controls.Add( newControl );
				newControl.Dock = DockStyle.Fill;
				newControl.Visible = true;
			}
		}

		private Control GetCurrentResourceViewControl()
		{
			if(resourceViewPanel.Controls.Count>0)
				return resourceViewPanel.Controls[0];
			return null;
		}


		/// <summary>
		/// A null resource empties the preview area. Otherwise it picks the registered view for the
		/// type or the fallback, swaps the hosted control only when that differs from the current
		/// one so a view is reused across resources, and then passes the model's BaseURI with the
		/// resource. dataModel must be set here.
		/// </summary>
		private void PresentResourceView(DataModel.Resource resource)
		{
			if(resource == null)
			{
				SetCurrentResourceViewControl(null);
				return;
			}
			
			ResourceView resourceView = resourceTypeViewes[resource.Type] == null ? unsupportedTypeView : resourceTypeViewes[resource.Type] as ResourceView;
			ResourceView currentResourceView = GetCurrentResourceViewControl() as ResourceView;
			if(resourceView != currentResourceView)
				SetCurrentResourceViewControl( resourceView );
			resourceView.PresentResource(dataModel.BaseURI, resource);
		}

		#endregion

		#region Панель детейлов - перенос информации в модель при синхронизации
		/// <summary>
		/// Rejects only null and the empty string; a name of spaces passes.
		/// </summary>
		private bool IsValidValue(string str)
		{
			return str != null && str != String.Empty;
		}

		private void HarvestResourceInfo_Name(DataModel.Resource resource)
		{
			if(resource == null)
				return;

			//
			// Перенос имени ресурса
			//
			if(IsValidValue( textBox_ResourceName.Text ) && resource.Name != textBox_ResourceName.Text)
			{
				resource.Name = textBox_ResourceName.Text;

			}
		}

		private void HarvestResourceInfo_File(DataModel.Resource resource)
		{
			if(resource == null)
				return;

			//
			// Перенос имени файла
			//
			if(IsValidValue( textBox_ResourceFile.Text ) && resource.Path != textBox_ResourceFile.Text)
			{
				string path = textBox_ResourceFile.Text;
				resource.Path = path;
			}
		}

		private void HarvestResourceInfo_Type(DataModel.Resource resource)
		{
			if(resource == null)
				return;

			//
			// Перенос типа
			//
			if(IsValidValue( comboBox_ResourceType.Text ) )
			{
				try
				{
					DataModel.Resource.ResourceType newType = (DataModel.Resource.ResourceType)Enum.Parse( typeof(DataModel.Resource.ResourceType), comboBox_ResourceType.Text );
					if(resource.Type != newType)
					{
						resource.Type = newType;
						if(resource_listView.SelectedItems.Count != 0 && SelectedResource == resource)
						{
							resource_listView.SelectedItems[0].SubItems[1].Text = resource.Type.ToString();
						}
					}
				}
				catch(Exception e)
				{
					MessageBox.Show(this, "Не поддерживаемый тип ресурса '"+comboBox_ResourceType.Text+"'. Допустимые значения:" + Environment.NewLine + String.Join(", ", TypeNames)+Environment.NewLine+e.Message, "Unexpected type", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
			}
		}


		private void HarvestResourceInfo(DataModel.Resource resource)
		{
			HarvestResourceInfo_Name(resource);
			HarvestResourceInfo_File(resource);
			HarvestResourceInfo_Type(resource);
		}


		#endregion

		#region Обработка событий

		private void ResourceEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Under Mono, Application.Exit closes the owner first, and the editor then has no owner.
			if( Owner != null )
				Owner.RemoveOwnedForm( this );
		}




		#region разные командные обработчики
		/// <summary>
		/// Deletes only when Utils.IsItemNeedToDelete accepts the selected resource. The command
		/// receives the selected list item itself, and afterwards the fields and preview are
		/// cleared.
		/// </summary>
		private void DoDeleteItem()
		{
			if(Utils.IsItemNeedToDelete(SelectedResource))
			{
				commandProcessor.Process( new SydeVia.InterfaceDesigner.ResourceEditor.Commands.DeleteCommand(dataModel, resource_listView.SelectedItems[0] as ResourceListViewItem ));
				ClearResourceInfo();
				PresentResourceView(  null );
			}
		}

		private void DoAddItem()
		{
			// AddCommand gets the list view as well as the model.
			commandProcessor.Process( new SydeVia.InterfaceDesigner.ResourceEditor.Commands.AddCommand(dataModel, resource_listView ));
		}



		private void button_Delete_Click(object sender, System.EventArgs e)
		{
			DoDeleteItem();
		}

		private void menuItem_Delete_Click(object sender, System.EventArgs e)
		{
			DoDeleteItem();
		}

		private void button_Add_Click(object sender, System.EventArgs e)
		{
			DoAddItem();
		}

		private void menuItem_Add_Click(object sender, System.EventArgs e)
		{
			DoAddItem();
		}

		/// <summary>
		/// With nothing selected, SelectedResource is null, so the fields are cleared and stay
		/// disabled.
		/// </summary>
		private void resource_listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PresentResourceInfo( SelectedResource );
		}

		/// <summary>
		/// Only fills the text box; textBox_ResourceFile_TextChanged turns the chosen file into a
		/// path relative to the model and issues the command.
		/// </summary>
		private void button_ResourceFile_Click(object sender, System.EventArgs e)
		{
			openFileDialog.Filter = "All files (*.*)|*.*";
			openFileDialog.CheckFileExists = true;
			openFileDialog.FilterIndex = 1 ;
			openFileDialog.RestoreDirectory = false ;
			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				textBox_ResourceFile.Text = openFileDialog.FileName;
			}
		}

		/// <summary>
		/// Runs on every text change while a resource is presented. If Utils.GetRelativePath gives
		/// a different string, for example when an absolute path is picked, the box is rewritten,
		/// which raises TextChanged again. An EditPathCommand is sent only when the text already
		/// equals what GetRelativePath returns.
		/// </summary>
		private void textBox_ResourceFile_TextChanged(object sender, System.EventArgs e)
		{
			Control control = sender as Control;
			DataModel.Resource resource = control.Tag as DataModel.Resource;
			if(control.Enabled && resource != null)
			{
				string path = textBox_ResourceFile.Text;
				string newPath = Utils.GetRelativePath(path, dataModel.BaseURI);
				if(newPath != path)
				{
					textBox_ResourceFile.Text = newPath;
				}
				else
				{
					commandProcessor.Process( new SydeVia.InterfaceDesigner.ResourceEditor.Commands.EditPathCommand(resource, path) );
				}
			}
		}

		private void textBox_ResourceName_Validated(object sender, System.EventArgs e)
		{

		}

		private void comboBox_ResourceType_Validated(object sender, System.EventArgs e)
		{
		
		}


		/// <summary>
		/// Enum.Parse accepts only a name of ResourceType and throws otherwise, which is caught and
		/// reported. A command is sent only when the parsed type differs. The preview is refreshed
		/// in every case so it matches the resource's current type.
		/// </summary>
		private void comboBox_ResourceType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Control control = sender as Control;
			if(control.Enabled)
			{
				DataModel.Resource resource = control.Tag as DataModel.Resource;
				//
				// Перенос типа
				//
				try
				{
					DataModel.Resource.ResourceType newType = (DataModel.Resource.ResourceType)Enum.Parse( typeof(DataModel.Resource.ResourceType), comboBox_ResourceType.Text );
					if(resource.Type != newType)
        				commandProcessor.Process( new SydeVia.InterfaceDesigner.ResourceEditor.Commands.EditTypeCommand(resource, newType) );
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, "Не поддерживаемый тип ресурса '"+comboBox_ResourceType.Text+"'. Допустимые значения:" + Environment.NewLine + String.Join(", ", TypeNames)+Environment.NewLine+ex.Message, "Unexpected type", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
				PresentResourceView(  resource  );
			}
		
		}



		private void ResourceEditor_Load(object sender, System.EventArgs e)
		{
	
		}

		/// <summary>
		/// An unchanged name passes with no command. An empty name, or one that resourceCollection
		/// already contains, sets e.Cancel so focus stays in the box and a warning is shown. Any
		/// other name is sent as an EditNameCommand.
		/// </summary>
		private void textBox_ResourceName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Control control = sender as Control;
			DataModel.Resource resource = control.Tag as DataModel.Resource;
			if(control.Enabled && resource != null)
			{
				string name = textBox_ResourceName.Text;
				if(resource.Name == name)
					return;

				if(!IsValidValue(name))
				{
					e.Cancel = true;
					MessageBox.Show(this, "Не приемлемое имя.", "Не приемлемое имя", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
				else if(dataModel.resourceCollection.Contains(name))
				{
					e.Cancel = true;
					MessageBox.Show(this, "Ресурс с именем: '"+name+"' уже определен.", "Не приемлемое имя", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
				else
				{
					commandProcessor.Process( new SydeVia.InterfaceDesigner.ResourceEditor.Commands.EditNameCommand(resource, textBox_ResourceName.Text) );
				}
			}
		}

		#endregion

		#region Клавиатурные команды
		/// <summary>
		/// The Delete key in the list does the same as the Delete button and menu item.
		/// </summary>
		private void resource_listView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
			{
				DoDeleteItem();
			}
		}

		/// <summary>
		/// Receives keys before child controls because KeyPreview is set. Ctrl+Z undoes and Ctrl+Y
		/// redoes through the command processor, and Handled stops the key from going further.
		/// </summary>
		private void ResourcesView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Control)
				switch(e.KeyCode)
				{
					case Keys.Z:
						commandProcessor.Undo();
						e.Handled = true;
						break;
					case Keys.Y:
						commandProcessor.Redo();
						e.Handled = true;
						break;
					default:
						break;
				}
		}
		#endregion




		#region Обновление информации при изменении, вызванной из командной обработки
		/// <summary>
		/// Called by list items after a command changes a resource; it does nothing unless that
		/// resource is the one in the fields. Each field that differs is disabled while its text is
		/// rewritten, so its own handler skips the change instead of sending another command.
		/// </summary>
		public void resource_OnResourceChanged(DataModel.ResourceChangedEventArgs args)
		{
			DataModel.Resource resource = args.sender as DataModel.Resource;
			if(resource == PresentedResource)
			{
				if(textBox_ResourceName.Text != resource.Name)
				{
					textBox_ResourceName.Enabled = false;
					textBox_ResourceName.Text = resource.Name;
					textBox_ResourceName.Enabled = true;
				}
				if(textBox_ResourceFile.Text != resource.Path)
				{
					textBox_ResourceFile.Enabled = false;
					textBox_ResourceFile.Text = resource.Path;
					textBox_ResourceFile.Enabled = true;
				}
				if(comboBox_ResourceType.Text != resource.Type.ToString())
				{
					comboBox_ResourceType.Enabled = false;
					comboBox_ResourceType.Text = resource.Type.ToString();
					comboBox_ResourceType.Enabled = true;
				}
			}

		}
		#endregion

		#endregion
	}
}
