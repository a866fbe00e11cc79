/*
 * Changes a resource's path as an undoable command by swapping the resource's path with the one
 * the command stores.
 */
using System;
using static SydeVia.InterfaceDesigner.DataModel;

namespace SydeVia.InterfaceDesigner.ResourceEditor.Commands
{
	public class EditPathCommand : ICommand
	{
		#region Ресурс, содержащий изменяемый путь

		private Resource resource = null;

		#endregion

		#region Новый путь

		private string newPath = string.Empty;

		#endregion

		#region Конструктор

		public EditPathCommand(Resource resource, string newPath)
		{
			if(resource == null)
			{
				throw new ArgumentNullException("Resource can't be null.");
			}
			if(newPath == null)
			{
				throw new ArgumentNullException("NewName can't be null.");
			}

			this.resource = resource;
			this.newPath  = newPath;

		}

		#endregion

		#region ICommand Members

		public bool Execute(object document)
		{
			if(resource == null)
			{
				throw new ArgumentException("Command execution exception! 'resource' is null.");
			}

			// Swaps rather than overwrites: the old path is kept in newPath, so each call toggles
			// between the two paths.
			string currentPath = resource.Path;
			resource.Path = newPath;
			newPath = currentPath;

			return true;
		}

		public void UnExecute(object document)
		{
			// Repeating the swap restores the path from before Execute; the document argument is
			// not used.
			Execute(document);
		}

		#endregion
	}
}
