using System;
using System.Collections;
using System.Windows.Forms;
namespace SydeVia.InterfaceDesigner
{
	//CommandProcessor is argument for ICommands
	public class CommandProcessor
	{
		private ArrayList commands = new ArrayList();
		//index of the last command in commands
		private int lastCommandIndex = -1;

		public CommandProcessor()
		{
		}

		/// <summary>
		/// Only commands whose Execute returns true are recorded for undo.
		/// </summary>
		public void Process(ICommand command)
		{
			// Call Execute and if it returns true...
			if(command.Execute(this)) 
			{
				int currentIndex = lastCommandIndex + 1;
				// A new command discards every redoable command after the current position.
				if(CanRedo)
				{
					commands.RemoveRange(currentIndex, commands.Count - currentIndex);
				}
				commands.Insert(currentIndex, command);
				// The new command sits at the slot it was inserted into, even if the same
				// instance appears earlier in the list.
				lastCommandIndex = currentIndex;
			}
		}

		/// <summary>
		/// Commands receive the processor itself as the document argument.
		/// </summary>
		public Boolean Undo ()
		{
			if (!CanUndo) return false;

			ICommand command = commands[lastCommandIndex] as ICommand;
			if (command == null) 
				throw new ArgumentNullException("Top command is NULL!!!");

			command.UnExecute (this);
			lastCommandIndex --;
			return true;
		}

		public Boolean Redo ()
		{
			if (!CanRedo) return false;

			ICommand command = commands[lastCommandIndex + 1] as ICommand;
			if (command == null) 
				throw new ArgumentNullException("Top command is NULL!!!");

			command.Execute (this);
			lastCommandIndex ++;
			return true;
		}

		public Boolean CanUndo
		{
			get
			{
				return lastCommandIndex >= 0;
			}
		}
		public Boolean CanRedo
		{
			get
			{
				// True when commands exist beyond the current position, i.e. some were undone.
				return lastCommandIndex < (commands.Count - 1);
			}
		}
	}
}
