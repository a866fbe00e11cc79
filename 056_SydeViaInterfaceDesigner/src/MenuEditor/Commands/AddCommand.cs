/*
 * Implements the command interface with no effect: Execute returns false and UnExecute does
 * nothing.
 */
namespace SydeVia.InterfaceDesigner.MenuEditor.Commands
{
	public class AddCommand : ICommand
	{
		public AddCommand()
		{
		}

		#region ICommand Members

		public bool Execute(object document)
		{
			return false;
		}

		public void UnExecute(object document)
		{

		}

		#endregion
	}
}
