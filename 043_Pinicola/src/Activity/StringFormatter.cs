using System;
using System.Globalization;
using System.Text;

namespace Pinicola.Activity
{
	/// <summary>
	/// Форматирование значений переменных по шаблону. Числа и даты форматируются обычными
	/// шаблонами .NET; строка - по маске, в которой каждый символ '#' заменяется очередным
	/// символом строки, а остальные символы переносятся как есть: "9161234567" по маске
	/// "(###) ###-##-##" даёт "(916) 123-45-67". Маска обрывается, когда символы строки кончились.
	/// </summary>
	public class StringFormatter : IFormatProvider, ICustomFormatter
	{
		public object GetFormat(Type formatType)
		{
			return formatType == typeof(ICustomFormatter) ? this : null;
		}

		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			string text = arg as string;
			if(text != null && format != null && format != string.Empty)
				return ApplyMask(format, text);

			IFormattable formattable = arg as IFormattable;
			if(formattable != null)
				return formattable.ToString(format, CultureInfo.CurrentCulture);

			return arg == null ? string.Empty : arg.ToString();
		}

		private static string ApplyMask(string mask, string text)
		{
			StringBuilder result = new StringBuilder();
			int position = 0;
			foreach(char symbol in mask)
			{
				if(symbol != '#')
				{
					result.Append(symbol);
					continue;
				}
				if(position == text.Length)
					break;
				result.Append(text[position++]);
			}
			return result.ToString();
		}
	}
}
