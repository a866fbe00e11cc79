/*
 * Plain data holder with three settable string properties: a variable name, a template and a
 * value. All three start as null.
 */
namespace Pinicola.Parsing.DataModel
{
	internal class FormatStringParams
	{
		private string variableName;
		private string template;
		private string val;

		public FormatStringParams()
		{
		}

		public string VariableName
		{
			get { return variableName; }
			set { variableName = value; }
		}

		public string Template
		{
			get { return template; }
			set { template = value; }
		}

		public string Value
		{
			get { return val; }
			set { val = value; }
		}
	}
}
