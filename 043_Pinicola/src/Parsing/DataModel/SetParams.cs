namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия Set.
	/// </summary>
	internal class SetParams
	{
		/// <summary>
		/// Имя переменной.
		/// </summary>
		private string variableName = string.Empty;

		/// <summary>
		/// Присваиваемое значение.
		/// </summary>
		private string val = string.Empty;

		/// <summary>
		/// Инициализирует экземпляр класса SetParams.
		/// </summary>
		public SetParams()
		{
		}

		/// <summary>
		/// Возвращает или устанавливает имя переменной.
		/// </summary>
		public string VariableName
		{
			// Both fields start as empty strings, so a freshly built instance returns empty text
			// rather than null until a value is assigned.
			get { return variableName; }
			set { variableName = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает присваиваемое значение.
		/// </summary>
		public string Value
		{
			get { return val; }
			set { val = value; }
		}
	}
}
