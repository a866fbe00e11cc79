using System;
using System.Collections;
using System.IO;
using System.Text;

namespace GprsConnector
{
	/// <summary>
	/// Файл телефонной книги RAS (.pbk) в формате INI: [секция] и строки ключ=значение. Open читает
	/// файл (если он есть), WriteValue меняет или добавляет значение, Close записывает файл.
	/// </summary>
	internal class PhonebookFile
	{
		private readonly string path;
		private ArrayList lines;

		public PhonebookFile(string path)
		{
			this.path = path;
		}

		public void Open()
		{
			lines = new ArrayList();
			if (File.Exists(path))
			{
				lines.AddRange(File.ReadAllLines(path, Encoding.Default));
			}
		}

		public void WriteValue(string section, string key, string value)
		{
			int index = lines.IndexOf("[" + section + "]");
			if (index < 0)
			{
				lines.Add("[" + section + "]");
				lines.Add(key + "=" + value);
				return;
			}
			// The section ends at the next [section] line; the key is replaced there or added at its end.
			int end = index + 1;
			for (; end < lines.Count && !((string)lines[end]).StartsWith("["); end++)
			{
				if (((string)lines[end]).StartsWith(key + "=", StringComparison.OrdinalIgnoreCase))
				{
					lines[end] = key + "=" + value;
					return;
				}
			}
			lines.Insert(end, key + "=" + value);
		}

		public void Close()
		{
			File.WriteAllLines(path, (string[])lines.ToArray(typeof(string)), Encoding.Default);
		}
	}
}
