namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс параметров созайния оброботчика события.
	/// </summary>
	internal class ClickEventParams
	{
		/// <summary>
		/// Имя оброботчика.
		/// </summary>
		private string name;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public ClickEventParams()
		{
		}

		#region Свойства.

		/// <summary>
		/// Имя оброботчика события.
		/// </summary>
		public string Name
		{
			// Plain holder of the handler name filled in during parsing, with no validation.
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
