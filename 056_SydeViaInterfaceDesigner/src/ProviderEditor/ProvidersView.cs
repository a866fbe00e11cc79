/*
 * Shows the providers of a loaded DataModel as a list on a right-docked panel and shows the
 * selected provider in a ProviderPresenter that fills the rest of the window. Adding and deleting
 * are wrapped in AddCommand and DeleteCommand objects and run through the shared CommandProcessor,
 * and Ctrl+Z and Ctrl+Y on the form call its Undo and Redo. PresentModel fills the list only for a
 * loaded model that has a providers collection; in every other case the form stays cleared and
 * disabled. Each list item wraps one provider and listens to its change event, so the item's
 * caption stays in sync with the provider's name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SydeVia.InterfaceDesigner.ProviderEditor.Commands;

namespace SydeVia.InterfaceDesigner.ProviderEditor
{
	public class ProvidersView : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Panel providers_panel;
        private System.Windows.Forms.ListView providers_listView;
        private System.Windows.Forms.ColumnHeader Providers;
        private System.Windows.Forms.Button button_Add;
        private System.Windows.Forms.Button button_Delete;
        private ProviderPresenter providerPresenter;
        private ContextMenu contextMenu;
        private MenuItem menuItem_add;
        private MenuItem menuItem_Delete;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set only by PresentModel after its checks pass, and reset to null by
        /// ClearModelPresentation; the add and delete commands receive whatever value it holds at
        /// that moment.
        /// </summary>
        private DataModel dataModel = null;

        /// <summary>
        /// Title prefix; PresentModel appends nameSeparator and the providers file name to it, and
        /// ClearModelPresentation restores it alone.
        /// </summary>
        private readonly string formName = "Редактор провайдеров";
        private readonly string nameSeparator = ": ";

        private CommandProcessor commandProcessor;

        public ProvidersView(CommandProcessor commandProcessor)
        {
			InitializeComponent();
            this.commandProcessor = commandProcessor;
            // ProviderListViewItem reaches this form through its ListView's Tag to forward
            // provider changes, so this assignment must stay.
            providers_listView.Tag = this;
        }

        /// <summary>
        /// Call this after construction, because the presenter that receives the delegate is
        /// created in InitializeComponent.
        /// </summary>
        public void SetResourcePresenter(MainForm.ShowResourceDelegate resourceShowDelegate)
        {
            this.providerPresenter.showResource = resourceShowDelegate;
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
            this.providers_listView = new System.Windows.Forms.ListView();
            this.Providers = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItem_add = new System.Windows.Forms.MenuItem();
            this.menuItem_Delete = new System.Windows.Forms.MenuItem();
            this.providers_panel = new System.Windows.Forms.Panel();
            this.button_Delete = new System.Windows.Forms.Button();
            this.button_Add = new System.Windows.Forms.Button();
            this.providerPresenter = new ProviderPresenter();
            providers_panel.SuspendLayout();
            SuspendLayout();
            // 
            // providers_listView
            // 
            this.providers_listView.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.providers_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Providers});
            this.providers_listView.ContextMenu = this.contextMenu;
            this.providers_listView.FullRowSelect = true;
            this.providers_listView.GridLines = true;
            this.providers_listView.Location = new System.Drawing.Point(0, 0);
            this.providers_listView.MultiSelect = false;
            this.providers_listView.Name = "providers_listView";
            this.providers_listView.Size = new System.Drawing.Size(232, 496);
            this.providers_listView.TabIndex = 0;
            this.providers_listView.View = System.Windows.Forms.View.Details;
            this.providers_listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.providers_listView_KeyDown);
            this.providers_listView.SelectedIndexChanged += new System.EventHandler(this.providers_listView_SelectedIndexChanged);
            // 
            // Providers
            // 
            this.Providers.Text = "Поставщики услуг";
            this.Providers.Width = 216;
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_add,
            this.menuItem_Delete});
            // 
            // menuItem_add
            // 
            this.menuItem_add.Index = 0;
            this.menuItem_add.Text = "Добавить";
            this.menuItem_add.Click += new System.EventHandler(this.menuItem_add_Click);
            // 
            // menuItem_Delete
            // 
            this.menuItem_Delete.Index = 1;
            this.menuItem_Delete.Text = "Удалить";
            this.menuItem_Delete.Click += new System.EventHandler(this.menuItem_Delete_Click);
            // 
            // providers_panel
            // 
            this.providers_panel.Controls.Add(this.button_Delete);
            this.providers_panel.Controls.Add(this.button_Add);
            this.providers_panel.Controls.Add(this.providers_listView);
            this.providers_panel.Dock = System.Windows.Forms.DockStyle.Right;
            this.providers_panel.Location = new System.Drawing.Point(584, 0);
            this.providers_panel.Name = "providers_panel";
            this.providers_panel.Size = new System.Drawing.Size(232, 534);
            this.providers_panel.TabIndex = 1;
            // 
            // button_Delete
            // 
            this.button_Delete.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Delete.Location = new System.Drawing.Point(128, 504);
            this.button_Delete.Name = "button_Delete";
            this.button_Delete.TabIndex = 2;
            this.button_Delete.Text = "Удалить";
            this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
            // 
            // button_Add
            // 
            this.button_Add.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Add.Location = new System.Drawing.Point(24, 504);
            this.button_Add.Name = "button_Add";
            this.button_Add.TabIndex = 1;
            this.button_Add.Text = "Добавить";
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // providerPresenter
            // 
            this.providerPresenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.providerPresenter.Location = new System.Drawing.Point(0, 0);
            this.providerPresenter.Name = "providerPresenter";
            this.providerPresenter.Size = new System.Drawing.Size(584, 534);
            this.providerPresenter.TabIndex = 2;
            // 
            // ProvidersView
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(816, 534);
            Controls.Add(this.providerPresenter);
            Controls.Add(this.providers_panel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            KeyPreview = true;
            Name = "ProvidersView";
            ShowInTaskbar = false;
            Text = "ProvidersView";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProvidersView_KeyDown);
            providers_panel.ResumeLayout(false);
            ResumeLayout(false);

        }
		#endregion

        public void PresentModel(DataModel dataModel)
        {
            // Clearing first means a rejected model (null, not loaded, or without providers)
            // leaves the form empty and disabled instead of still showing the previous model.
            ClearModelPresentation();

            if (dataModel == null)
                return;
            if (!dataModel.IsLoaded)
                return;

            if (dataModel.providersCollection == null)
                return;

            this.dataModel = dataModel;

            // BeginUpdate and EndUpdate stop the list from repainting once per added item.
            providers_listView.BeginUpdate();

            foreach (DataModel.Provider provider in this.dataModel.providersCollection)
            {
                ProviderListViewItem panelListViewItem = new ProviderListViewItem(provider);
                providers_listView.Items.Add(panelListViewItem);
            }
            providers_listView.EndUpdate();

            button_Add.Enabled = true;
            button_Delete.Enabled = true;
            this.Text = formName + nameSeparator + this.dataModel.providersFileName;

            // Re-enables the form, which ClearModelPresentation disabled.
            this.Enabled = true;
        }

        public void ClearModelPresentation()
        {
            // Passing null to PresentProvider empties the details pane.
            PresentProvider(null);

            providers_listView.Items.Clear();
            this.Text = formName;

            this.Enabled = false;

            dataModel = null;
        }

        /// <summary>
        /// Searches the items one by one for a matching provider ID. On a match it clears the
        /// current selection and selects that item, and the resulting SelectedIndexChanged event
        /// presents the provider. If nothing matches, the selection stays unchanged and the method
        /// returns false.
        /// </summary>
        public bool ShowProvider(string providerID)
        {
            foreach (ListViewItem item in providers_listView.Items)
            {
                DataModel.Provider provider = item.Tag as DataModel.Provider;
                if (provider.ID == providerID)
                {   // Provider found

                    providers_listView.SelectedItems.Clear();
                    item.Selected = true;

                    return true;
                }
            }

            return false; // there is no provider, that has such id
        }

        #region Processing of controll objects functions

        public DataModel.Provider SelectedProvider
        {
            get 
            {
                // Returns null when nothing is selected; because MultiSelect is false, index 0 is
                // the only possible selection.
                return providers_listView.SelectedItems.Count == 0 ? null
                    : (providers_listView.SelectedItems[0] as ProviderListViewItem).Provider;
            }
        }
        #endregion

        public void PresentProvider(DataModel.Provider provider)
        {
            providerPresenter.Present(provider);
         }


        #region Processing UI events
        private void DoDeleteItem()
        {
            // The delete runs only when Utils.IsItemNeedToDelete approves the selected provider.
            // It goes through the command processor so that Ctrl+Z can undo it, and the details
            // pane is then cleared because it may still be showing the removed provider.
            if (Utils.IsItemNeedToDelete(SelectedProvider))
            {
                commandProcessor.Process(new DeleteCommand(dataModel, providers_listView.SelectedItems[0] as ProviderListViewItem));

                PresentProvider(null);
            }
        }
        private void DoAddItem()
        {
            // The list view itself is passed in so the command can change its items as well as the
            // model.
            commandProcessor.Process(new AddCommand(dataModel, providers_listView));
        }

        private void providers_listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            PresentProvider(SelectedProvider);
        }

        private void button_Add_Click(object sender, System.EventArgs e)
        {
            DoAddItem();
        }

        private void button_Delete_Click(object sender, System.EventArgs e)
        {
            DoDeleteItem();
        }

        private void menuItem_add_Click(object sender, System.EventArgs e)
        {
            DoAddItem();
        }

        private void menuItem_Delete_Click(object sender, System.EventArgs e)
        {
            DoDeleteItem();
        }

        /// <summary>
        /// The Delete key follows the same path as the Delete button and the context menu item.
        /// </summary>
        private void providers_listView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Delete)
            {
                DoDeleteItem();
            }
        }

        /// <summary>
        /// KeyPreview is set, so this handler sees keys before the focused control does; setting
        /// Handled stops that control from processing Ctrl+Z or Ctrl+Y as well.
        /// </summary>
        private void ProvidersView_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Control == true)
            {
               if(e.KeyCode == Keys.Z)
                {
                    commandProcessor.Undo();
                    e.Handled = true;

                }
                else if(e.KeyCode == Keys.Y)
                {
                    commandProcessor.Redo();
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Processing of resource and their attributes changes

        /// <summary>
        /// The caption is set from the provider's name and Tag holds the provider; the constructor
        /// subscribes the item to that provider's change event.
        /// </summary>
        public class ProviderListViewItem: ListViewItem
        {
            public ProviderListViewItem(DataModel.Provider provider) : base(provider.Name)
            {
                Tag = provider;
                provider.OnResourceChanged 
                    += new DataModel.ResourceChangedEvent(resource_OnResourceChanged);
            }

            public DataModel.Provider Provider
            {
                get { return Tag as DataModel.Provider; }
            }

            private void resource_OnResourceChanged(DataModel.ResourceChangedEventArgs args)
            {
                // Changes from any object other than this item's own provider are rejected with an
                // exception.
                if(args.sender != this.Provider)
                {
                    throw new ArgumentException("Unexpected sender!", "args.sender");
                }

                DataModel.Provider changedProvider = args.sender as DataModel.Provider;
                if(Text != changedProvider.Name)
                {
                    // While the caption is renamed, the list is disabled and then set back to its
                    // earlier Enabled state. An item that is not in a list only updates its text.
                    ListView listView = this.ListView;
                    bool enabled = listView != null && listView.Enabled; 
                    if(listView != null) listView.Enabled = false;
                    Text = changedProvider.Name;
                    if(listView != null) listView.Enabled = enabled;
                }

                // The change is forwarded to the owning form through the Tag that the
                // ProvidersView constructor sets.
                if(ListView != null)
                {
                    ProvidersView parentForm = ListView.Tag as ProvidersView;
                    parentForm.resource_OnResourceChanged(args);
                }
            }
        }

        /// <summary>
        /// Receives the provider changes that ProviderListViewItem forwards.
        /// </summary>
        public void resource_OnResourceChanged(DataModel.ResourceChangedEventArgs args)
        {
            DataModel.Provider sender = args.sender as DataModel.Provider;
        }
        #endregion
    }
}
