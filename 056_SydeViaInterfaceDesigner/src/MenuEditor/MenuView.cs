/*
 * A tool window that shows the menu tree of a loaded DataModel in a TreeView and keeps that tree
 * and the model's Menu objects in step as the user adds, deletes, renames and drags items. Every
 * TreeNode carries its DataModel.Menu in Tag, so each edit changes both the node and the Menu.
 * PresentModel rebuilds the tree from the model's root items, and selecting a node passes its Menu
 * to the MenuPresenter panel; MainForm supplies that panel's show delegates through
 * SetResourcePresenter and SetProviderPresenter. A drag starts only after a left-button press has
 * been followed by the pointer leaving a small box around the press point.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SydeVia.InterfaceDesigner;

namespace SydeVia.InterfaceDesigner.MenuEditor
{
	/// <summary>
	/// Представление Меню.
	/// </summary>
	public class MenuView : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each node's Tag holds its DataModel.Menu; event handlers read the Menu back from Tag.
		/// </summary>
		private System.Windows.Forms.TreeView menues_treeView;
		
		private System.Windows.Forms.ContextMenu menues_contextMenu;
		private System.Windows.Forms.MenuItem edit_menuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem create_provider_menuItem;
		private System.Windows.Forms.MenuItem create_group_menuItem;
		private System.Windows.Forms.MenuItem remove_menuItem;
		private System.Windows.Forms.MenuItem rename_menuItem;
		private System.Windows.Forms.MenuItem refresh_menuItem;
		private System.Windows.Forms.MenuItem create_screen_menuItem;

		/// <summary>
		/// Box of SystemInformation.DragSize centred on the last left-button press; Rectangle.Empty
		/// means no drag is armed. MouseDown sets it, MouseUp clears it and MouseMove reads it.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;
		private readonly string formName = "Редактор меню";
		private readonly string nameSeparator = ": ";
		/// <summary>
		/// Created in InitializeComponent, so the Set...Presenter methods and PresentMenu need a
		/// constructed form.
		/// </summary>
		private MenuPresenter menuPresenter;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The model now shown, or null after ClearModelPresentation; RePresentModel on a cleared
		/// view passes null and leaves the form empty and disabled.
		/// </summary>
		private DataModel dataModel = null;

		public MenuView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Задает функцию отображения выделенного ресурса.
		/// </summary>
		public void SetResourcePresenter(MainForm.ShowResourceDelegate resourceShowDelegate) 
		{
			// The view never calls this delegate itself; it only hands it to the presenter panel.
			menuPresenter.showResource = resourceShowDelegate;
		}

		/// <summary>
		/// Задает функцию отображения выделенного провайдера.
		/// </summary>
		public void SetProviderPresenter(MainForm.ShowProviderDelegate providerShowDelegate) 
		{
			menuPresenter.showProvider = providerShowDelegate;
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
			this.menues_treeView = new System.Windows.Forms.TreeView();
			this.menues_contextMenu = new System.Windows.Forms.ContextMenu();
			this.edit_menuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.create_screen_menuItem = new System.Windows.Forms.MenuItem();
			this.create_provider_menuItem = new System.Windows.Forms.MenuItem();
			this.create_group_menuItem = new System.Windows.Forms.MenuItem();
			this.remove_menuItem = new System.Windows.Forms.MenuItem();
			this.rename_menuItem = new System.Windows.Forms.MenuItem();
			this.refresh_menuItem = new System.Windows.Forms.MenuItem();
			this.menuPresenter = new MenuPresenter();
			this.SuspendLayout();
			// 
			// menues_treeView
			// 
			this.menues_treeView.AllowDrop = true;
			this.menues_treeView.ContextMenu = this.menues_contextMenu;
			this.menues_treeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.menues_treeView.ImageIndex = -1;
			this.menues_treeView.LabelEdit = true;
			this.menues_treeView.Location = new System.Drawing.Point(0, 0);
			this.menues_treeView.Name = "menues_treeView";
			this.menues_treeView.PathSeparator = "/";
			this.menues_treeView.SelectedImageIndex = -1;
			this.menues_treeView.Size = new System.Drawing.Size(176, 486);
			this.menues_treeView.TabIndex = 2;
			this.menues_treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.menues_treeView_KeyDown);
			this.menues_treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menues_treeView_MouseDown);
			this.menues_treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menues_treeView_MouseUp);
			this.menues_treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.menues_treeView_DragOver);
			this.menues_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.menues_treeView_AfterSelect);
			this.menues_treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.menues_treeView_AfterLabelEdit);
			this.menues_treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.menues_treeView_MouseMove);
			this.menues_treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.menues_treeView_DragDrop);
			// 
			// menues_contextMenu
			// 
			this.menues_contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.edit_menuItem,
																								this.menuItem1,
																								this.remove_menuItem,
																								this.rename_menuItem,
																								this.refresh_menuItem});
			// 
			// edit_menuItem
			// 
			this.edit_menuItem.Index = 0;
			this.edit_menuItem.Text = "Редактировать";
			this.edit_menuItem.Click += new System.EventHandler(this.edit_menuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.create_screen_menuItem,
																					  this.create_provider_menuItem,
																					  this.create_group_menuItem});
			this.menuItem1.Text = "Создать";
			// 
			// create_screen_menuItem
			// 
			this.create_screen_menuItem.Index = 0;
			this.create_screen_menuItem.Text = "Экран";
			this.create_screen_menuItem.Click += new System.EventHandler(this.create_screen_menuItem_Click);
			// 
			// create_provider_menuItem
			// 
			this.create_provider_menuItem.Index = 1;
			this.create_provider_menuItem.Text = "Провайдер";
			this.create_provider_menuItem.Click += new System.EventHandler(this.create_provider_menuItem_Click);
			// 
			// create_group_menuItem
			// 
			this.create_group_menuItem.Index = 2;
			this.create_group_menuItem.Text = "Группа";
			this.create_group_menuItem.Click += new System.EventHandler(this.create_group_menuItem_Click);
			// 
			// remove_menuItem
			// 
			this.remove_menuItem.Index = 2;
			this.remove_menuItem.Text = "Удалить";
			this.remove_menuItem.Click += new System.EventHandler(this.remove_menuItem_Click);
			// 
			// rename_menuItem
			// 
			this.rename_menuItem.Index = 3;
			this.rename_menuItem.Text = "Переименовать";
			this.rename_menuItem.Click += new System.EventHandler(this.rename_menuItem_Click);
			// 
			// refresh_menuItem
			// 
			this.refresh_menuItem.Index = 4;
			this.refresh_menuItem.Text = "Обновить";
			this.refresh_menuItem.Click += new System.EventHandler(this.refresh_menuItem_Click);
			// 
			// menuPresenter
			// 
			this.menuPresenter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.menuPresenter.Location = new System.Drawing.Point(176, 0);
			this.menuPresenter.Name = "menuPresenter";
			this.menuPresenter.Size = new System.Drawing.Size(520, 486);
			this.menuPresenter.TabIndex = 1;
			this.menuPresenter.Load += new System.EventHandler(this.menuPresenter_Load);
			// 
			// MenuView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 486);
			this.Controls.Add(this.menuPresenter);
			this.Controls.Add(this.menues_treeView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "MenuView";
			this.ShowInTaskbar = false;
			this.Text = "Редактор Меню";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Обновляет информацию о текущей модели.
		/// </summary>
		public void RePresentModel()
		{
			// ClearModelPresentation inside PresentModel nulls this field, but the argument still
			// holds the reference, so the same model is stored again.
			PresentModel( dataModel );
		}
	
		/// <summary>
		/// Выводит модель данных на экран.
		/// </summary>
		/// <param name="dataModel">модель данных</param>
		public void PresentModel(DataModel dataModel) 
		{
			// Clearing first empties the tree, resets the title and disables the form, so a null,
			// unloaded or menu-less model leaves the window empty and disabled.
			ClearModelPresentation();

			if (dataModel == null || !dataModel.IsLoaded || dataModel.menues == null)
				return;

			this.dataModel = dataModel;

			// BeginUpdate and EndUpdate keep the tree from repainting on each added node.
			menues_treeView.BeginUpdate();
			foreach(DataModel.Menu menu in this.dataModel.menues.Root.Items) 
			{
				AddItemRecursive(menu, menues_treeView.Nodes);
			}
			menues_treeView.EndUpdate();


			Text = formName + nameSeparator + this.dataModel.menuFileName;

			// Only a model that was actually shown enables the form again.
			Enabled = true;
		}

		/// <summary>
		/// рекурсивно добавляет элементы Меню в treeView.
		/// </summary>
		private void AddItemRecursive(DataModel.Menu menu, TreeNodeCollection treeNodeCollection) 
		{
			if( menu == null ) 
				return;

			TreeNode treeNode = new TreeNode(menu.Name);
			treeNode.Tag = menu;
			treeNodeCollection.Add(treeNode);

			// Only Group items have their children walked; an item of any other type becomes a
			// leaf node.
			if( menu.Type == DataModel.Menu.MenuType.Group)
			{
				foreach(DataModel.Menu submenu in menu.Items) 
				{
					AddItemRecursive(submenu, treeNode.Nodes);
				}
			}
		}

		/// <summary>
		/// Очищает интерфейс.
		/// </summary>
		public void ClearModelPresentation() 
		{
			// Passing null clears the presenter panel before the tree is emptied.
			PresentMenu(null);

			menues_treeView.Nodes.Clear();

			Text = formName;
			Enabled = false;

			dataModel = null;
		}


		/// <summary>
		/// Выделенный элемент.
		/// </summary>
		public DataModel.Menu SelectedMenu 
		{
			get 
			{
				// Returns null when nothing is selected or the node's Tag is not a Menu.
				if( menues_treeView.SelectedNode == null ) 
					return null;

				return menues_treeView.SelectedNode.Tag as DataModel.Menu;
			}
		}

		/// <summary>
		/// Показывает информацию о Меню.
		/// </summary>
		public void PresentMenu(DataModel.Menu menu) 
		{
			menuPresenter.Present(menu);
		}

		/// <summary>
		/// Обработчик события смены имени элемента Меню.
		/// </summary>
		/// <param name="menu">Измененный элемент Меню</param>
		private void OnMenuNameChanged(DataModel.Menu menu) 
		{
			if( SelectedMenu == null ) 
				return;
		}

		/// <summary>
		/// Удаляет выделенный в данный момент элемент Меню.
		/// </summary>
		private void DoDeleteItem() 
		{
			// Deletion needs a selection and OK in the confirmation box; Cancel leaves both the
			// model and the tree unchanged.
			if( SelectedMenu != null ) 
			{
				if( MessageBox.Show(
					this,
					"Вы уверены, что хотите удалить данный элемент?", 
					"Вы уверены?", 
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Question ) == DialogResult.OK) 
				{
					// SelectedMenu is read through the selected node, so the Menu is removed while
					// its node is still in the tree; removing the node first could change the
					// selection.
					SelectedMenu.Remove();
					menues_treeView.SelectedNode.Remove();
					PresentMenu(null);
				}
			}
		}

		/// <summary>
		/// Создает элемент в Меню и представление для него в treeView.
		/// </summary>
		/// <param name="itemType">Тип создаваемого элемента Меню</param>
		private void DoAddItem(DataModel.Menu.MenuType itemType) 
		{
			// The new item's name starts as its type name, for example MenuType.Screen gives
			// "Screen".
			DataModel.Menu itemElement = new DataModel.Menu(itemType);
			itemElement.Name = itemType.ToString();

			TreeNode itemNode = new TreeNode(itemElement.Name);
			itemNode.Tag = itemElement;

			// Коллекция Меню для добавления
			DataModel.Menu.MenuNodeCollection menuNodes = null;
			
			// Коллекция TreeView для добавления
			TreeNodeCollection treeNodes = null;

			// Если нет элементов в treeView, добавляем их в корень
			if( menues_treeView.Nodes.Count == 0 ) 
			{
				// With an empty tree the item goes straight into the model's root items, and no
				// name uniqueness check is made.
				treeNodes	= menues_treeView.Nodes;
				menuNodes	= dataModel.menues.Root.Items;
			} 
			// иначе добавляем в 
			else 
			{
				TreeNode nodeToAdd;

				// Если ничего не выбрано, то идем в корень
				if( menues_treeView.SelectedNode == null) 
					nodeToAdd = menues_treeView.Nodes[0];
				else
					nodeToAdd = menues_treeView.SelectedNode;

				// A non-group target takes the new item as a sibling: both the node and the Menu
				// step up to their parents. For a top-level node the parent node is null, so the
				// tree's own root collection is used.
				DataModel.Menu menu = nodeToAdd.Tag as DataModel.Menu;

				// Если добавляемый элемент не группа, 
				if( menu.Type != DataModel.Menu.MenuType.Group) 
				{
					// то добавляем его на уровень выделенного объекта
					nodeToAdd = nodeToAdd.Parent;
					menu = menu.Parent;
				}

				treeNodes = nodeToAdd != null ? nodeToAdd.Nodes : menues_treeView.Nodes;
				menuNodes = menu.Items;

				// Подбираем уникальное имя в этой группе
				while( menuNodes.Contains(itemElement.Name) ) 
					itemElement.Name = Utils.MakeUniqueName(itemElement.Name);

				// The node text follows the name that was finally chosen.
				itemNode.Text = itemElement.Name;
			}

			// Добавляем объекты, пока нет событий
			menuNodes.Add(itemElement);
			treeNodes.Add(itemNode);
			
			// Смещаем treeView
			itemNode.EnsureVisible();
			itemNode.Expand();
			// Selecting the node raises AfterSelect, which shows the new item in the presenter
			// panel.
			menues_treeView.SelectedNode = itemNode;
		}

		#region Event Handlers

		private void menues_treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// A Tag that is not a Menu sends null, which clears the panel.
			PresentMenu( e.Node.Tag as DataModel.Menu );
		}

		private void menues_treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			DataModel.Menu menu = e.Node.Tag as DataModel.Menu;

			// Label is null when the edit was cancelled or the text was left unchanged, so there
			// is nothing to apply.
			if( e.Label == null) 
				return;

			// Пустое имя недопустимо
			if( e.Label.Length > 0 ) 
			{
				// Само в себя переименовывать нет смысла
				if( menu.Name == e.Label) 
				{
					// Renaming to the same name is cancelled so that nothing changes.
					e.CancelEdit = true;
					return;
				}

				// The new name must not already be used by an item in the parent's Items. A
				// duplicate cancels the edit, shows a message and reopens editing so the user can
				// try another name.
				if( ! menu.Parent.Items.Contains(e.Label) ) 
				{
					// Принимаем новое имя
					e.Node.EndEdit(false);

					// Если имя корректно, продолжаем обработку
					menu.Name = e.Label;
					// Refreshes the panel so it shows the new name.
					PresentMenu(menu);
				} 
				else 
				{
					e.CancelEdit = true;

					MessageBox.Show( "Invalid tree node label." + Environment.NewLine + "Name already exist.",
						"Node Label Edit" );
					// перевести элемент в состояние редактирования
					e.Node.BeginEdit();
				}
			}
			else
			{
				// действия как и в предыдущем случае

				// отменить редактирование пустого имени
				e.CancelEdit = true;

				// An empty name is handled the same way: the edit is cancelled, a message is shown
				// and editing is reopened.
				MessageBox.Show( "Invalid tree node label." + Environment.NewLine + "The label cannot be empty",
					"Node Label Edit" );
				// снова выделить элемент для редактирования
				e.Node.BeginEdit();
			}
		}

		private void menues_treeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			dragBoxFromMouseDown = Rectangle.Empty;
		}

		private void menues_treeView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( (e.Button & MouseButtons.Left) == MouseButtons.Left ) 
			{
				// A drag starts only while the left button is held, a box is armed, the pointer
				// has left that box and some node is selected; the selected node is the one
				// dragged.
				if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y) && menues_treeView.SelectedNode != null)
				{															 
					menues_treeView.DoDragDrop(menues_treeView.SelectedNode, DragDropEffects.Move); 															 
				}
			}
		}

		private void menues_treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeView tree = (TreeView)sender;
			// The effect stays None unless the pointer is over a node other than the dragged node,
			// its parent or its direct child. The hovered node is selected so the user sees the
			// drop target.
			e.Effect = DragDropEffects.None;
			TreeNode dragNode =	(TreeNode)e.Data.GetData(typeof(TreeNode));
			if(dragNode != null) 
			{
				Point point = new Point(e.X, e.Y);
				// DragEventArgs coordinates are in screen space and must be converted before
				// GetNodeAt.
				point = tree.PointToClient(point);
				TreeNode hoverNode = tree.GetNodeAt( point );

				// В ситуациях, когда перетаскивание действия запрещается
				// устанавливаем эффект курсора на "запрещено"
				if( hoverNode != null && hoverNode != dragNode && hoverNode != dragNode.Parent && hoverNode.Parent != dragNode ) 
				{					
					e.Effect = DragDropEffects.Move;
					tree.SelectedNode = hoverNode;
				}
			}
		}

		private void menues_treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Объекты для вставки
			TreeView tree			= (TreeView)sender;
			Point	point			= new Point(e.X, e.Y);
			point					= tree.PointToClient(point);
			TreeNode hoverTreeNode	= tree.GetNodeAt( point );
			TreeNode dragTreeNode	= (TreeNode)e.Data.GetData(typeof(TreeNode));
			// A drop on empty space has no node to insert at.
			if( hoverTreeNode == null )
				return;
			
			DataModel.Menu hoverMenu = hoverTreeNode.Tag as DataModel.Menu;
			DataModel.Menu dragMenu = dragTreeNode.Tag as DataModel.Menu;

			// Проверяем выполнение условий перемещения
			// A top-level screen or provider has no group to take the item: the menu file holds one root element.
			if( dragTreeNode == hoverTreeNode || dragTreeNode.Parent == hoverTreeNode || IsAncestorOf(dragTreeNode, hoverTreeNode) ||
				( hoverTreeNode.Parent == null && hoverMenu.Type != DataModel.Menu.MenuType.Group ) )
				return;

			// Отрываем перемещаемые элементы
			dragTreeNode.Remove();
			// The node and its Menu are both detached before insertion, so neither structure holds
			// the item twice.
			dragMenu.Remove();

			// Вставляем перемещаемые на новое место.
			if( hoverTreeNode.Parent != null && hoverMenu.Type != DataModel.Menu.MenuType.Group) 
			{
				// A non-group target takes the dragged item just before it. Index is read after
				// the removal, so the tree and the model use the same position: dropping on a
				// target at index 1 puts the item at 1 and moves the target to 2.
				hoverTreeNode.Parent.Nodes.Insert( hoverTreeNode.Index, dragTreeNode );
				hoverMenu.Parent.Items.Insert(hoverMenu.Index, dragMenu);
			} 
			else 
			{
				// A group target at any level takes the dragged item as its last child.
				hoverTreeNode.Nodes.Add( dragTreeNode );
				hoverMenu.Items.Add( dragMenu );
			}

			// Разворачиваем вставленные элементы
			hoverTreeNode.Expand();
		}

		private static bool IsAncestorOf(TreeNode ancestor, TreeNode node)
		{
			// Walks up from node itself, so a node counts as its own ancestor.
			for( TreeNode current = node; current != null; current = current.Parent )
			{
				if( current == ancestor )
					return true;
			}
			return false;
		}

		#endregion

		#region Context Menu Handlers

		private void edit_menuItem_Click(object sender, System.EventArgs e)
		{
			
		}

		private void create_provider_menuItem_Click(object sender, System.EventArgs e)
		{
			DoAddItem(DataModel.Menu.MenuType.Provider);
		}

		private void create_group_menuItem_Click(object sender, System.EventArgs e)
		{
			DoAddItem(DataModel.Menu.MenuType.Group);
			if( menues_treeView.Nodes.Count != 0 ) 
			{
				// Creating a group re-enables provider creation once the tree has nodes; removal
				// disables it again when the tree is empty.
				create_provider_menuItem.Enabled = true;
			}
		}

		private void create_screen_menuItem_Click(object sender, System.EventArgs e)
		{
			DoAddItem(DataModel.Menu.MenuType.Screen);
		}

		private void remove_menuItem_Click(object sender, System.EventArgs e)
		{
			DoDeleteItem();
			if( menues_treeView.Nodes.Count == 0 ) 
			{
				create_provider_menuItem.Enabled = false;
			}

		}

		private void refresh_menuItem_Click(object sender, System.EventArgs e)
		{
			RePresentModel();
		}

		private void rename_menuItem_Click(object sender, System.EventArgs e)
		{
			if( menues_treeView.SelectedNode != null ) 
			{
				// Starts in-place label editing; the result is applied in
				// menues_treeView_AfterLabelEdit.
				menues_treeView.SelectedNode.BeginEdit();
			}
		}

		private void menues_treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left ) 
			{
				// If DragSize is 4 by 4 and the press is at (100, 50), the box spans (98, 48) to
				// (102, 52).
				dragBoxFromMouseDown = new Rectangle(
					new Point(e.X - (SystemInformation.DragSize.Width/2),
					e.Y - (SystemInformation.DragSize.Height/2)), SystemInformation.DragSize);
			} 
			else 
			{
				// Any other button disarms dragging.
				dragBoxFromMouseDown = Rectangle.Empty;
			}
		}

		private void menuPresenter_Load(object sender, System.EventArgs e)
		{
		
		}

		private void menues_treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Delete ) 
			{
				// The Delete key goes through the same confirmation as the context menu's delete
				// item.
				DoDeleteItem();
			}
		}

		#endregion

	}
}
