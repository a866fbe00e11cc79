using System;
using static SydeVia.InterfaceDesigner.DataModel;

namespace SydeVia.InterfaceDesigner.ResourceEditor.Commands
{
	/// <summary>
	/// Класс для переименования ресурсов в Design-окружении.
	/// </summary>
	public class EditNameCommand : ICommand
	{
		private Resource resource = null;
		private string newName = string.Empty;

		public EditNameCommand(Resource resource, string newName)
		{
			if (resource == null) {
				throw new ArgumentNullException("Resource can't be null.");
			}
			
			// A null name is rejected; an empty string is accepted and becomes the resource's
			// name.
			if (newName == null) {
				throw new ArgumentNullException("NewName can't be null.");
			}
			
			this.resource = resource;
			this.newName = newName;
		}
		
		
		/// <summary>
		/// Метод выполняет и отменяет переименования. При выполнении,
		/// переменная newName содержит новое имя и старое имя - при
		/// отмене.
		/// </summary>
		public bool Execute(Object document)
		{
			if (resource == null) {
				throw new ArgumentException("Command execution exception! 'resource' is null.");
			}
			
			string currentName = resource.Name;
			
			resource.Name = newName;
			
			// Keeps the pre-rename name so the next Execute or UnExecute restores it, e.g. "A"
			// renamed to "B" leaves "A" here. Dropping this swap would make undo re-apply the new
			// name.
			newName = currentName;
			return true;
		}
		
		/// <summary>
		/// Отмена команды.
		/// </summary>
		public void UnExecute(Object document)
		{
			// Undo is Execute again, because the stored name was swapped during the previous call.
			this.Execute(document);
		}
	}
}
