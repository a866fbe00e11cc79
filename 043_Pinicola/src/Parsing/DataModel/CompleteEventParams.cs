namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс, хранящий параметры события завершения.
	/// </summary>
	internal class CompleteEventParams
	{
		/// <summary>
		/// Свойства объекта.
		/// </summary>
		private string		name;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public CompleteEventParams()
		{
		}

		/// <summary>
		/// Свойства объекта.
		/// </summary>
		public string Name
		{
			// Stays null until it is set, since the field has no default.
			get{ return name; }
			set{ name = value; }
		}
	}
}
