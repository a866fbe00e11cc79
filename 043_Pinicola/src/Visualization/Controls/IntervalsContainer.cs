using System;
using System.Collections;

using log4net;

using Pinicola;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Класс контейнера для интервалов.
	/// </summary>
	internal class IntervalsContainer
	{
		#region Поля.

		private const char delimeter = ',';

		/// <summary>
		/// Строка шаблона разметки.
		/// </summary>
		private string pattern;

		/// <summary>
		/// Общая длина всех подстрок шаблона.
		/// </summary>
		private int totalLength;

		/// <summary>
		/// Коллекция интервалов. Включает в себя Int32 значения.
		/// </summary>
		private ArrayList intervals = new ArrayList();

		#endregion

		/// <summary>
		/// Конструктор контейнера.
		/// </summary>
		/// <param name="intervalsPattern">Строка описания интервалов.</param>
		public IntervalsContainer(string intervalsPattern)
		{
			// Parse runs before the total is computed, because GetTotalLength sums the list Parse
			// fills. An empty pattern leaves the list empty, so Count and TotalLength are both
			// zero.
			Parse(intervalsPattern);
			pattern = intervalsPattern;
			totalLength = GetTotalLength();
		}

		#region Методы.

		/// <summary>
		/// Получение длины подстроки до указанного номера включительно.
		/// </summary>
		/// <param name="index">Номер подстроки, длину которого нужно получить.</param>
		/// <returns>Длину подстроки до её конца.</returns>
		public int LengthTo(int index)
		{
			// The sum includes the interval at index itself. For intervals 3,4,5, LengthTo(1)
			// returns 7. An index at or past Count throws from the ArrayList.
			int delta = 0;

			for (int i = 0; i <= index; i++)
			{
				delta += (int)intervals[i];
			}

			return delta;
		}

		#endregion

		#region Свойства.

		/// <summary>
		/// Строка шаблона разметки.
		/// </summary>
		public string Pattern
		{
			get
			{
				return pattern;
			}
		}

		/// <summary>
		/// Суммарная длина всех подстрок шаблона.
		/// </summary>
		public int TotalLength
		{
			get
			{
				return totalLength;
			}
		}

		/// <summary>
		/// Количество интервалов/подстрок.
		/// </summary>
		public int Count
		{
			get
			{
				return intervals.Count;
			}
		}

		/// <summary>
		/// Индексатор для получения значения интервала
		/// по номеру.
		/// </summary>
		public int this[int index]
		{
			get
			{
				return ((int)intervals[index]);
			}
		}

		#endregion

		/// <summary>
		/// Разбор интервалов.
		/// </summary>
		/// <param name="intervalsPattern">Строка описания интервалов.</param>
		private void Parse(string intervalsPattern)
		{
			// Only the empty string is treated as "no intervals". A null pattern is not caught
			// here and fails at Split.
			if (intervalsPattern == string.Empty)
			{
				return;
			}

			// Получаем массив строк с интервалами.
			string[] tempIntervals = intervalsPattern.Split(delimeter);

			try
			{
				// Заполняем интервалы.
				for (int i = 0; i < tempIntervals.Length; i++)
				{
					// Convert.ToInt32 accepts surrounding spaces and a sign, so negative intervals
					// are kept as they are. A failure leaves the entries parsed so far in the list
					// before the exception is thrown.
					intervals.Add(Convert.ToInt32(tempIntervals[i]));
				}
			}
			catch (FormatException e)
			{
				// Format and overflow errors are rewrapped as ArgumentException naming the
				// pattern, so callers catch a single exception type.
				throw new ArgumentException("Неправильный формат строки описания интервалов.", "intervalsPattern", e);
			}
			catch (OverflowException e)
			{
				throw new ArgumentException("Неправильные значения в строке описания интервалов.", "intervalsPattern", e);
			}
		}

		/// <summary>
		/// Получение суммарной длины всех интервалов.
		/// </summary>
		/// <returns>Суммарная длина всех интервалов.</returns>
		private int GetTotalLength()
		{
			int length = 0;

			foreach (int interval in intervals)
			{
				length += interval;
			}

			return length;
		}
	}
}
