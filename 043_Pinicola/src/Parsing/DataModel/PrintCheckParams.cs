using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Класс, описывающий параметры действия печати чека.
	/// </summary>
	internal class PrintCheckParams
	{
		/// <summary>
		/// Переменные, содержащие свойства объекта.
		/// </summary>
		private string type = String.Empty;
		/// <summary>
		/// Both fields start as empty strings, so an attribute that is never set reads as empty,
		/// not null.
		/// </summary>
		private string parameters = String.Empty;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public PrintCheckParams()
		{
		}

		/// <summary>
		/// Свойства объекта.
		/// </summary>
		public string Type
		{
			get{ return type; }
			set{ type = value; }
		}

		public string Parameters
		{
			get{ return parameters; }
			set{ parameters = value; }
		}
	}
}
