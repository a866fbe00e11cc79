/*
 * Reads the application settings: the front-end executable path, the cash box capacity and the
 * terminal parameters. All three child elements are required. A missing element or an unreadable
 * capacity is reported as DeploymentException, so bad configuration fails while it is being
 * loaded.
 */
namespace Quavovel
{
    using System;
    using System.Xml;

    internal class Settings
    {
        private TerminalParameters terminalParameters;

        private string frontEndExecutable;

        private int cashBoxCapacity;

        public Settings(XmlNode node)
        {
            // TerminalParameters is checked first but built last, after the other values have been
            // read successfully.
            XmlNode terminalParametersNode = node.SelectSingleNode(Constants.terminalParametersTagName);
            
            if (terminalParametersNode == null)
            {
                throw new DeploymentException(
                    "Ошибка чтения конфигурационного файла приложения Quavovel. Не найден раздел " +
                    Constants.terminalParametersTagName + ".");
            }

            TagValueReader tagReader = new TagValueReader();

            XmlNode frontEndExecutableNode = GetNode(node, Constants.frontEndExecutableTagName);
            this.frontEndExecutable = tagReader.GetStringValue(frontEndExecutableNode);
            
            XmlNode cashBoxCapacityNode = GetNode(node, Constants.cashBoxCapacityTagName);
            try
            {
                // Any int that the conversion accepts is taken. Non-numeric text, or a value
                // outside the int range, becomes DeploymentException naming the parameter.
                this.cashBoxCapacity = Convert.ToInt32(tagReader.GetStringValue(cashBoxCapacityNode));
            }
            catch (FormatException fe)
            {
                throw new DeploymentException("Неправильный формат параметра '" + Constants.cashBoxCapacityTagName + "'.", fe);
            }
            catch(OverflowException oe)
            {
                throw new DeploymentException("Переполнение значения параметра '" + Constants.cashBoxCapacityTagName + "'.", oe);
            }

            this.terminalParameters = new TerminalParameters(terminalParametersNode);
        }
        
        public TerminalParameters TerminalParameters
        {
            get
            {
                return this.terminalParameters;
            }
        }
        
        public string FrontEndExecutable
        {
            get
            {
                return this.frontEndExecutable;
            }
        }

        public int CashBoxCapacity
        {
            get
            {
                return this.cashBoxCapacity;
            }
        }

        /// <summary>
        /// Returns the named child element, or throws DeploymentException naming the missing
        /// section.
        /// </summary>
        private XmlNode GetNode(XmlNode rootNode, string tagName)
        {
            XmlNode node = rootNode.SelectSingleNode(tagName);
            if (node != null)
            {
                return node;
            }
            else
            {
                throw new DeploymentException(
                    "Ошибка чтения конфигурационного файла приложения Quavovel. Не найден раздел " +
                    tagName + ".");
            }
        }
    }
}
