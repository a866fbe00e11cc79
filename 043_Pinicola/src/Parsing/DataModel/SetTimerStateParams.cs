namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс, описывающий параметры действия SetTimerState.
	/// </summary>
	internal class SetTimerStateParams
	{
		/// <summary>
		/// Переменная для хранния свойства.
		/// </summary>
		private string name;
		/// <summary>
		/// Defaults to false until it is set.
		/// </summary>
		private bool isEnabled;


		/// <summary>
		/// Конструктор.
		/// </summary>
		public SetTimerStateParams()
		{
		}

		/// <summary>
		/// Свойства объекта.
		/// </summary>
		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}
		
		public bool IsEnabled
		{
			get{ return isEnabled; }
			set{ isEnabled = value; }
		}
	}
}
