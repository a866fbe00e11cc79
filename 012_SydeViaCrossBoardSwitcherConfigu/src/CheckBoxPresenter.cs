/*
 * Adapts a Windows Forms check box to the string-valued IPresenter contract by converting its
 * checked state to and from text.
 */
using System;
using System.Windows.Forms;
using SydeVia.Xenus.Configuration;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
    public class CheckBoxPresenter : IPresenter
    {
        CheckBox checkBox_control;

        public CheckBoxPresenter(CheckBox control)
        {
            checkBox_control = control;
        }
        #region IPresenter Members

        public string Value
        {
            get
            {
                return Convert.ToString(checkBox_control.Checked);
            }
            set
            {
                // Convert.ToBoolean accepts "True" or "False" in any case, returns false for null
                // and throws FormatException for other text.
                checkBox_control.Checked = Convert.ToBoolean(value);
            }
        }

        public string Regex
        {
            // Any assigned pattern is discarded.
            set
            {
            }
        }

        #endregion
    }
}
