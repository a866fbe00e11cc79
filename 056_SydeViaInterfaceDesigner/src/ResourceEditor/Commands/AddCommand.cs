/*
 * Implements adding a resource as an undoable command that keeps the data model and the list view
 * in step. The first Execute creates a resource with AddNewUniqueItem and wraps it in a list item.
 * Later Execute calls put that same item and resource back, so a redo restores the same object.
 * UnExecute takes it out of both the collection and the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SydeVia.InterfaceDesigner.ResourceEditor.Commands
{
    public class AddCommand : ICommand
    {
        private DataModel dataModel = null;

        private ListView listView = null;

        /// <summary>
        /// Stays null until the first Execute, then holds the item created there for every later
        /// redo.
        /// </summary>
        private ResourcesView.ResourceListViewItem resourceListViewItem = null;



        public AddCommand(DataModel dataModel, ListView listView)
        {
            this.dataModel = dataModel;
            this.listView = listView;
            this.resourceListViewItem = null;
        }

        public bool Execute(object document)
        {
            if (this.resourceListViewItem == null)
            {
                DataModel.Resource resource = this.dataModel.resourceCollection.AddNewUniqueItem();
                this.resourceListViewItem = new ResourcesView.ResourceListViewItem(resource);
            }
            else
            {
                this.dataModel.resourceCollection.Add(this.resourceListViewItem.Resource);
            }
            listView.Items.Add(this.resourceListViewItem);
            // EnsureVisible needs the item's Index, which is only valid after the Add just above.
            listView.EnsureVisible(resourceListViewItem.Index);

            return true;
        }

        public void UnExecute(object document)
        {
            // Calling UnExecute before any Execute throws, because no item exists yet.
            if (this.resourceListViewItem == null)
            {
                throw new ArgumentException("Command execution exception! 'listViewItem' is null.");
            }

            DataModel.Resource resource = this.resourceListViewItem.Resource;
            if (resource == null)
            {
                throw new ArgumentException("Command execution exception! 'resource' is null.");
            }

            // The item field is kept after removal so that a later Execute can re-add it.
            this.dataModel.resourceCollection.Remove(resource);
            listView.Items.Remove(this.resourceListViewItem);
        }
    }
}
