/*
 * Adds a provider to the data model and to a list view as an undoable command. The first Execute
 * gets a provider from AddNewUniqueItem and wraps it in a list item. Later runs re-add that same
 * cached item, and UnExecute removes the provider and the item again.
 */
using System;
using System.Windows.Forms;

namespace SydeVia.InterfaceDesigner.ProviderEditor.Commands
{
	public class AddCommand : ICommand
	{
		private DataModel dataModel = null;
		private System.Windows.Forms.ListView listView = null;
		private ProvidersView.ProviderListViewItem providerListViewItem = null;

		public AddCommand(DataModel dataModel, System.Windows.Forms.ListView listView)
		{
			this.dataModel = dataModel;
			this.listView = listView;
			this.providerListViewItem = null;
		}

		public Boolean Execute(object document)
		{
			// Null only before the first Execute, so redo puts back the very object that undo
			// removed instead of making another provider.
			if(providerListViewItem == null) 
			{
				DataModel.Provider provider = dataModel.providersCollection.AddNewUniqueItem();
				providerListViewItem =  new ProvidersView.ProviderListViewItem(provider);
			}
			else 
			{
				dataModel.providersCollection.Add(providerListViewItem.Provider);
			}

			listView.Items.Add(providerListViewItem);
			// Index is read only after the Add above, so this line must follow it.
			listView.EnsureVisible(providerListViewItem.Index);

			return true;
		}

		public void UnExecute(object document)
		{
			if(providerListViewItem == null)  throw new ArgumentException("Command execution exception! 'listViewItem' is null.");

			DataModel.Provider provider = providerListViewItem.Provider;
			if(provider == null)  throw new ArgumentException("Command execution exception! 'provider' is null.");

			dataModel.providersCollection.Remove(provider);

			listView.Items.Remove(providerListViewItem);
		}
	}
}
