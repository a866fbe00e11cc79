namespace Pinicola.Parsing
{
	/// <summary>
	/// Событие автомата разбора: начало или конец тэга.
	/// </summary>
	internal class MachineEvent
	{
		private string name;

		public MachineEvent(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}
	}
}
