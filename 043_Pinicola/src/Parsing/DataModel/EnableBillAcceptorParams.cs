using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры события включения купюроприемника.
	/// </summary>
	internal class EnableBillAcceptorParams
	{
		#region Конструкторы

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public EnableBillAcceptorParams()
		{
			// A new instance and a cleared one both hold an empty string rather than null. The
			// setter stores any value as given.
			this.Clear();
		}

		#endregion

		#region Открытые методы

		/// <summary>
		/// Очистка параметров.
		/// </summary>
		public void Clear()
		{
			forbiddenNominals = String.Empty;
		}

		#endregion

		#region Открытые свойства

		/// <summary>
		/// Строка, содержащая список запрещенных номиналов.
		/// </summary>
		public string ForbiddenNominals
		{
			get { return this.forbiddenNominals; }
			set { this.forbiddenNominals = value;}
		}

		#endregion

		#region Закрытые переменные

		private string forbiddenNominals;

		#endregion
	}
}
