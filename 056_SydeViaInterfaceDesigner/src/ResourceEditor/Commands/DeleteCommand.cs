/*
 * Deletes a resource from the data model and from its list view as an undoable command. The owning
 * list is read from the item at construction, so the item has to be in a list by then. UnExecute
 * restores the same resource and list item to both.
 */
using System;
using System.Windows.Forms;

namespace SydeVia.InterfaceDesigner.ResourceEditor.Commands
{
	public class DeleteCommand : ICommand
	{
		private DataModel dataModel = null;
		private System.Windows.Forms.ListView listView = null;
		private ResourcesView.ResourceListViewItem resourceListViewItem = null;

		public DeleteCommand(DataModel dataModel, ResourcesView.ResourceListViewItem resourceListViewItem)
		{
			this.dataModel = dataModel;
			this.resourceListViewItem = resourceListViewItem;
			// Saved now because the item's ListView property becomes null after Execute removes
			// it, and UnExecute needs the list to add the item back.
			listView = this.resourceListViewItem.ListView;
			if(listView == null) throw new ArgumentException("ListViewItem is not in any list.");
		}

		public Boolean Execute(object document)
		{
			if(resourceListViewItem == null)  throw new ArgumentException("Command execution exception! 'listViewItem' is null.");

			DataModel.Resource resource = resourceListViewItem.Resource;
			if(resource == null)  throw new ArgumentException("Command execution exception! 'resource' is null.");

			dataModel.resourceCollection.Remove(resource);

			listView.Items.Remove(resourceListViewItem);

			return true;
		}

		public void UnExecute(object document)
		{
			// Reusing the stored item keeps redo and undo working on one object.
			if(resourceListViewItem == null){
				DataModel.Resource resource = dataModel.resourceCollection.AddNewUniqueItem();
				resourceListViewItem =  new ResourcesView.ResourceListViewItem(resource);
			}
			else {
				dataModel.resourceCollection.Add(resourceListViewItem.Resource);
			}

			listView.Items.Add(resourceListViewItem);
			// Must come after the Add, since the item has no valid Index before it.
			listView.EnsureVisible(resourceListViewItem.Index);
		}
	}
}
