/*
 * Holds integer interval lengths parsed from a comma-separated pattern such as "8,8,8,8", together
 * with that pattern and the sum of the lengths. The constructor parses the string and computes the
 * total. Create replaces the contents with default-length intervals and rebuilds both the pattern
 * and the total.
 */
using System;
using System.Collections;

namespace SydeVia.InterfaceDesigner
{
	/// <summary>
	/// Разбирает строку вида "8,8,8,8" с длинами интервалов.
	/// </summary>
	public class IntervalsContainer
	{
		#region Разделитель интервалов

		private static readonly char		Delimeter = ',';

		#endregion

		#region Длина интервала по умолчанию

		private static readonly int DefaultLenght = 8;

		#endregion

		#region Текущий вид строки с интервалами

		private string						pattern;

		#endregion

		#region Полная длина строки

		private int							totalLength;

		#endregion

		#region Интервалы

		private System.Collections.ArrayList	intervals = new System.Collections.ArrayList();
		
		#endregion


		#region Конструктор

		public IntervalsContainer(string intervalsPattern)
		{
			// Parsing runs before pattern and totalLength are set, so a malformed string throws
			// before either field is assigned; an empty string yields no intervals and a total of
			// 0.
			Parse(intervalsPattern);

			pattern			= intervalsPattern;

			totalLength		= GetTotalLength();
		}

		#endregion

		#region Длина от 0 до интервала по индексу

		#region Длина от 0 до интервала <явл/>LengthTo

		/// <summary>
		/// Sums intervals 0 through index inclusive, so with "8,4,8" LengthTo(1) returns 12; index
		/// -1 returns 0, and an index at or past Count throws.
		/// </summary>
		public int LengthTo(int index)
		{
			int result = 0;

			for(int i = 0; i <= index; i++)
			{
				result += (int)(intervals[i]);
			}

			return result;
		}

		#endregion

		#endregion

		#region Текущий вид строки с интервалами Pattern <явл/>

		public string Pattern
		{
			get
			{
				return pattern;
			}
		}

		#endregion
		
		#region Полная длина строки TotalLength <явл/>

		public int TotalLength
		{
			get
			{
				return totalLength;
			}
		}

		#endregion

		#region Кол-во компонентов  Count <явл/>

		public int Count
		{
			get
			{
				return intervals.Count;
			}
		}
		#endregion

		#region Индексатор компонентов контейнера

		public int this[int index]
		{
			get
			{
				return (int)intervals[index];
			}
		}

		#endregion

		#region Создание нового набора интервалов

		/// <summary>
		/// Discards the current intervals and builds lenght entries of the default length; for
		/// example, Create(3) gives pattern "8,8,8" and TotalLength 24.
		/// </summary>
		public void Create(int lenght)
		{
			pattern = String.Empty;

			intervals.Clear();

			intervals.Capacity = lenght;

			for(int i = 0; i < lenght; i++)
			{
				intervals.Add(DefaultLenght);
				pattern += DefaultLenght.ToString();

				// Adds no delimiter after the last entry, so the pattern has no trailing comma.
				if(i != lenght - 1)
				{
					pattern += Delimeter;
				}
			}

			totalLength = GetTotalLength();
		}
		#endregion

		#region Разбор строки intervalsPattern, получение длин составляющих ее интервалов

		private void Parse(string intervalsPattern)
		{
			if(intervalsPattern == String.Empty)
			{
				return;
			}

			// An empty piece, as in "8,,8", or non-numeric text makes Convert.ToInt32 throw
			// FormatException, which is rethrown below as ArgumentException.
			string[]	arr	= intervalsPattern.Split(new char[] {Delimeter});

			try
			{
                foreach(string stringInterval in arr)
				{
					intervals.Add(System.Convert.ToInt32(stringInterval));
				}
			}
			catch(FormatException fe)
			{
				throw new ArgumentException("Неправильный формат строки описания интервалов.", "intervalsPattern", fe);
			}
			catch(OverflowException oe)
			{
				throw new ArgumentException("Неправильные значения в строке описания интервалов.", "intervalsPattern", oe);
			}
		}

		#endregion

		#region Длина строки

		private int GetTotalLength()
		{
			int result = 0;

			foreach(int interval in intervals)
			{
				result += interval;
			}

			return result;
		}

		#endregion
	}
}
