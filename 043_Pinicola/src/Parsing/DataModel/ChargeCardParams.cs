using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия ChargeCard: списываемая сумма.
	/// </summary>
	internal class ChargeCardParams
	{
		private string value = String.Empty;

		public ChargeCardParams()
		{
		}

		public string Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
	}
}
