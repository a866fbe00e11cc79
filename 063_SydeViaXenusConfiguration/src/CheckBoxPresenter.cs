/*
 * Adapts a check box to IPresenter, so that Configurator can load an option's text into it and
 * read the choice back as a boolean string.
 */
using System;
using System.Windows.Forms;


namespace SydeVia.Xenus.Configuration

{
  	public class CheckBoxPresenter:IPresenter
  {
     CheckBox checkBox_control;
     public CheckBoxPresenter(CheckBox control)
     {
       checkBox_control=control;
     }

     public string Value
     {
     	// A disabled box returns null, and SetValue then skips an optional option rather than
     	// writing it.
     	get{if(checkBox_control.Enabled)
     	      return Convert.ToString(checkBox_control.Checked);
     		else return null;}
     		
     	set{
     		try
     		{
     		  // Text that is not a boolean disables the box instead of throwing. This includes the
     		  // empty string that FeedPresenter sends for a missing option.
     		  checkBox_control.Checked=Convert.ToBoolean(value);
     		}
     		catch(FormatException)
     		{
     		  checkBox_control.Enabled=false;
     		}
     	    
     		}
     }

     public string Regex
     {
     	set{//do nothing
     	}
     }
}}
