namespace Quavovel.Automata
{
	/// <summary>
	/// Класс - событие. 
	/// Поскольку автомат является "потребителем" событий, то все они
	/// хранятся внутри автомата.
	/// </summary>
	internal class MachineEvent
	{
		/// <summary>
		/// Имя события - строка.
		/// </summary>
		private string name;

		/// <summary>
		/// The name is stored as given; null and empty are not checked.
		/// </summary>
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
