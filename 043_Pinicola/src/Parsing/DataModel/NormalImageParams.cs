/*
 * Holds one name string for image parameters, which starts as the empty string.
 */
using Pinicola.Parsing;

namespace Pinicola.Parsing.DataModel
{
	internal class NormalImageParams
	{
		private string name = string.Empty;

		public NormalImageParams()
		{ }

		public string Name
		{
			get{ return name;}
			set{name = value;}
		}

	}
}
