/*
 * Plain holder for a variable name and a value string; both start empty, and setters store
 * whatever they are given.
 */
namespace Pinicola.Parsing.DataModel {
	/// <summary>
	/// Параметры голографического процентника.
	/// </summary>
	class PercentParams {
		string variable = string.Empty;
		string val = string.Empty;
		
		public PercentParams() {}

		public string Variable {
			get { return this.variable; }
			set { this.variable = value; }
		}
		
		public string Value {
			get { return this.val; }
			set { this.val = value; }
		}
	}
}
