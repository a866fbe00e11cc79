using System;
using System.Globalization;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Класс представляет базовый класс для всех действий.
	/// </summary>
	public abstract class Action
	{
		/// <summary>
		/// Read once, from the culture of the thread that first touches Action. Later culture
		/// changes are not picked up.
		/// </summary>
		protected static string decimalSeparator =
			CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

		protected Action()
		{
		}

		/// <summary>
		/// Выполняет действие.
		/// </summary>
		public abstract void DoAction();
	}
}
