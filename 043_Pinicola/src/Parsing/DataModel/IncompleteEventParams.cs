namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс параметров создания события окончании действий.
	/// </summary>
	internal class IncompleteEventParams
	{
		/// <summary>
		/// Имя оброботчика.
		/// </summary>
		private string name;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public IncompleteEventParams()
		{
		}

		#region Свойства.

		/// <summary>
		/// Имя оброботчика.
		/// </summary>
		public string Name
		{
			// Plain holder of the handler name set by the parser, with no validation.
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		#endregion
	}
}
