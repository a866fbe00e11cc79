using System;

namespace SydeVia.InterfaceDesigner
{
	/// <summary>
	/// Implementations may make UnExecute a second Execute when Execute swaps the old and new
	/// state.
	/// </summary>
	public interface ICommand
	{
		/// <summary>
		/// Содержит главную логику команды: перемещение элемента,
		/// добавление элемента на форму и т.д.
		/// </summary>
		bool Execute(Object document);
		
		/// <summary>
		/// Отмена команды
		/// </summary>
		void UnExecute(Object document);
	}
}
