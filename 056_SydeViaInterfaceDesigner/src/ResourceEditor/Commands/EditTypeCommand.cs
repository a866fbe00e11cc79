/*
 * Changes a resource's type as an undoable command by swapping the stored type with the current
 * one, so every call toggles the type and UnExecute is just Execute.
 */
using System;
using System.Windows.Forms;

namespace SydeVia.InterfaceDesigner.ResourceEditor.Commands
{
	public class EditTypeCommand : ICommand
	{
		private DataModel.Resource resource = null;
		private DataModel.Resource.ResourceType newType;

		public EditTypeCommand(DataModel.Resource resource, DataModel.Resource.ResourceType newType)
		{
			if(resource == null) throw new ArgumentNullException("Resource can't be null.");
			this.resource = resource;
			this.newType = newType;
		}

		public Boolean Execute(object document)
		{
			if(resource == null) throw new ArgumentException("Command execution exception! 'resource' is null.");

			DataModel.Resource.ResourceType oldType = resource.Type;
			
			resource.Type = newType;
			// Example: the type is A and newType is B; after the call the type is B and newType is
			// A, so the next call restores A.
			newType = oldType;

			return true;
		}

		public void UnExecute(object document)
		{
			Execute(document);
		}
	}
}
