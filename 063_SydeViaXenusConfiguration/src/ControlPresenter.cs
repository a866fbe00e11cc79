/*
 * Adapts any Windows Forms control to IPresenter through its Text. The pattern is ignored, so
 * nothing is validated.
 */
using System.Windows.Forms;

namespace SydeVia.Xenus.Configuration
{
	public class ControlPresenter:IPresenter
	{
		Control control;
		public ControlPresenter(Control control)
		{
		  this.control=control;
		}

		public string Value
		{
			set{control.Text=value;}
			get{return control.Text;}
		}

		public string Regex
		{
			set{
				//do nothing
			}
		}
	}
}
