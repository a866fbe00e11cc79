using System;

namespace Pinicola.Activity
{
	/// <summary>
	/// Активизируемое событие.
	/// </summary>
	public class Event
	{
		/// <summary>
		/// Имя события.
		/// </summary>
		private string name;

		public Event(string name)
		{
			// Only the empty string is refused here; a null name is accepted and stored.
			if (name == string.Empty)
				throw new ArgumentException("Имя переменной не может быть пустым.", "name");

			this.name = name;
		}

		#region Свойства.

		/// <summary>
		/// Имя события.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		#endregion
	}
}
