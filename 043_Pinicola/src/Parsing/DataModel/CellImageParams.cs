using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры изображения ячейки Numbox.
	/// </summary>
	internal class CellImageParams
	{
		private string name = String.Empty;

		public CellImageParams()
		{
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
