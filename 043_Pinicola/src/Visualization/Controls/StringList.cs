/*
 * Keeps a growing list of strings and raises Change after each Add, so subscribers can read the
 * whole list again through Count and the indexer.
 */
using System.Collections;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Список строк, сообщающий о своём изменении.
	/// </summary>
	public class StringList
	{
		public delegate void ChangeHandler(StringList strings);

		private ArrayList strings = new ArrayList();

		public event ChangeHandler Change;

		public void Add(string[] values)
		{
			strings.AddRange(values);
			// Change is raised even when values is empty.
			if(Change != null)
				Change(this);
		}

		public int Count
		{
			get { return strings.Count; }
		}

		public string this[int index]
		{
			get { return (string)strings[index]; }
		}
	}
}
