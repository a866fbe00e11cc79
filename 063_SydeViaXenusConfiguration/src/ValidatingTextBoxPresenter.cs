/*
 * Adapts a ValidatingTextBox, passing Text through unchanged and forwarding the option's pattern
 * to the box's Regex when Configurator attaches it.
 */
namespace SydeVia.Xenus.Configuration
{
	public class ValidatingTextBoxPresenter:IPresenter
	{
		ValidatingTextBox control;
		public ValidatingTextBoxPresenter(ValidatingTextBox control)
		{
		 this.control=control;	
		}
		
	public string Value
		{
		get{return control.Text;}
		set{control.Text=value;}
		}
		
		public string Regex
		{
		    set{control.Regex=value;}	
		}
		
	}
}
