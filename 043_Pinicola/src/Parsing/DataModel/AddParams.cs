/*
 * Holds the variable name and value text taken from an Add element's attributes, both empty
 * strings until set.
 */
using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия Add.
	/// </summary>
	internal class AddParams
	{
		private string variable = String.Empty;
		private string value = String.Empty;

		public AddParams()
		{
		}

		public string Variable
		{
			get { return variable; }
			set { variable = value; }
		}

		public string Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
	}
}
