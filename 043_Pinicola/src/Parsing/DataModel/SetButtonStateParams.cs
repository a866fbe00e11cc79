/*
 * Holds the control name and enabled flag read for a SetButtonState action. Both start empty or
 * false until set.
 */
using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Summary description for SetButtonStateParams.
	/// </summary>
	internal class SetButtonStateParams
	{
		string	name	= String.Empty;
		bool	enabled	= false;

		public SetButtonStateParams()
		{
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name	= value;
			}
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled	= value;
			}
		}
	}
}
