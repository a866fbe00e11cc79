namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия AcceptCard.
	/// </summary>
	internal class AcceptCardParams
	{
		/// <summary>
		/// Значение, возвращаемое действием.
		/// </summary>
		private string val;

		/// <summary>
		/// Инициализирует экземпляр класса AcceptCardParams.
		/// </summary>
		public AcceptCardParams()
		{
			// The value starts as an empty string, so it is never null unless null is assigned.
			val = string.Empty;
		}

		/// <summary>
		/// Возвращает или устанавливает значение, возвращаемое действием.
		/// </summary>
		public string Value
		{
			get { return val; }
			set { val=value; }
		}
	}
}
