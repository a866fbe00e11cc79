using System;
using System.ComponentModel;

namespace SydeVia.InterfaceDesigner.ProviderEditor.Commands
{
	/// <summary>
	/// Класс EditCommand представляет команду редактирования
	/// свойства объекта.
	/// </summary>
	public class EditCommand : ICommand
	{
		private object subject = null;
		private PropertyDescriptor propertyDesc;
		private Object newValue;
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public EditCommand(Object subject, PropertyDescriptor pd, Object newValue)
		{
			if (subject == null) {
				throw new ArgumentNullException("Subject can't be null.");
			}
			if (pd == null) {
				throw new ArgumentNullException("PropertyDescriptor can't be null.");
			}

			this.subject = subject;
			this.propertyDesc = pd;
			// Null is allowed here and will be written to the property by SetValue.
			this.newValue = newValue;
		}
		
		/// <summary>
		/// Метод выполняет и отменяет команду. При выполнении,
		/// переменная newValue содержит новое значение и старое - при
		/// отмене.
		/// </summary>
		public bool Execute(Object document)
		{
			if (subject == null) {
				throw new ArgumentException("Command execution exception! 'subject' is null.");
			}
			if (propertyDesc == null) {
				throw new ArgumentException("Command execution exception! 'propertyDesc' is null.");
			}
			
			// The old value is read before SetValue; reversing these two steps would store the new
			// value and make undo a no-op.
			Object oldValue = propertyDesc.GetValue(subject);
			
			propertyDesc.SetValue(subject, newValue);
			
			// Keeps the value read before the set, so the next call writes it back. For example,
			// setting Width from 10 to 20 leaves 10 here, and undo restores 10.
			newValue = oldValue;	
			return true;
		}
		
		/// <summary>
		/// Метод отменяет команду.
		/// </summary>
		public void UnExecute(Object document)
		{
			// Undo repeats Execute, since every call swaps the stored value with the current one.
			this.Execute(document);
		}
	}
}
