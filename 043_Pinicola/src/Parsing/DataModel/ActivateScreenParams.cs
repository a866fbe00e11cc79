/*
 * Holds the name of the screen to activate, which is collected during parsing and starts as an
 * empty string.
 */
using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Summary description for ActivateScreenParams.
	/// </summary>
	internal class ActivateScreenParams
	{
		private string name = String.Empty;

		public ActivateScreenParams()
		{
		}

		public string ScreenName
		{
			get { return name; }

			set { name = value; }
		}
	}
}
