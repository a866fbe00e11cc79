/*
 * Holds the template, value and variable strings read from the less-greater comparison tag. Both
 * the constructor and Clear leave all three as empty strings rather than null.
 */
using System;

namespace Pinicola.Parsing.DataModel
{
    /// <summary>
    /// Параметры для тэга МЕНЬШЕ-БОЛЬШЕ
    /// </summary>
    class CompareParams
    {
        #region Constructor

        public CompareParams()
        {
            Clear();
        }

        /// <summary>
        /// Sets every field to empty so that the same object can collect the attributes of the next
        /// tag.
        /// </summary>
        public void Clear()
        {
            template = String.Empty;
            val = String.Empty;
            variable = String.Empty;
        }
        #endregion
        #region Private Members

        private string template;

        private string val;

        private string variable;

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

        public string Variable
        {
            get { return variable; }
            set { variable = value; }
        }

        #endregion
    }
}
