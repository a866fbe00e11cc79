/*
 * Removes a provider from the data model and from its list view as an undoable command. The list
 * view is taken from the item when the command is built, so the item must already be shown by
 * then. UnExecute adds the same provider and item back to both places.
 */
using System;
using System.Windows.Forms;

namespace SydeVia.InterfaceDesigner.ProviderEditor.Commands
{
	public class DeleteCommand : ICommand
	{
		private DataModel dataModel = null;
		private System.Windows.Forms.ListView listView = null;
		private ProvidersView.ProviderListViewItem providerListViewItem = null;

		public DeleteCommand(DataModel dataModel, ProvidersView.ProviderListViewItem providerListViewItem)
		{
			this.dataModel = dataModel;
			this.providerListViewItem = providerListViewItem;
			// Captured here because once Execute removes the item, its ListView property returns
			// null, and UnExecute still needs the list to re-add the item.
			listView = this.providerListViewItem.ListView;
			if(listView == null) throw new ArgumentException("ListViewItem is not in any list.");
		}

		public Boolean Execute(object document)
		{
			if(providerListViewItem == null)  throw new ArgumentException("Command execution exception! 'listViewItem' is null.");

			DataModel.Provider provider = providerListViewItem.Provider;
			if(provider == null)  throw new ArgumentException("Command execution exception! 'resource' is null.");

			dataModel.providersCollection.Remove(provider);

			listView.Items.Remove(providerListViewItem);

			return true;
		}

		public void UnExecute(object document)
		{
			// Reuses the existing item when there is one, so redo after undo deletes the same
			// object again.
			if(providerListViewItem == null){
				DataModel.Provider provider = dataModel.providersCollection.AddNewUniqueItem();
				providerListViewItem =  new ProvidersView.ProviderListViewItem(provider);
			}
			else {
				dataModel.providersCollection.Add(providerListViewItem.Provider);
			}

			listView.Items.Add(providerListViewItem);
			// Index is valid only after the Add above.
			listView.EnsureVisible(providerListViewItem.Index);
		}
	}
}
