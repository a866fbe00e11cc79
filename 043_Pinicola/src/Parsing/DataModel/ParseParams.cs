namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия Parse.
	/// </summary>
	internal class ParseParams
	{
		/// <summary>
		/// Шаблон разбора.
		/// </summary>
		private string template = string.Empty;

		/// <summary>
		/// Разбираемая строка.
		/// </summary>
		private string val = string.Empty;

		/// <summary>
		/// Инициализирует экземпляр класса ParseParams.
		/// </summary>
		public ParseParams()
		{
		}

		/// <summary>
		/// Возвращает или устанавливает шаблон разбора.
		/// </summary>
		public string Template
		{
			// Both fields start as empty strings, so an unfilled instance returns empty text
			// rather than null.
			get { return template; }
			set { template = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает разбираемую строку.
		/// </summary>
		public string Value
		{
			get { return val; }
			set { val = value; }
		}
	}
}
