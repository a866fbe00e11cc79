/*
 * Holds an immutable event name; constructing with an empty string throws ArgumentNullException.
 */
using System;

namespace DraroVan.Automata
{
	class MachineEvent
	{
		public readonly string name;

		public MachineEvent(string name)
		{
			if (name == "")
			{
				throw new ArgumentNullException("name");
			}

			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}
	}
}
