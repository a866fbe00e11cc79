/*
 * Keeps the check templates from the configuration, indexed by their type attribute, and fills a
 * caller's check from the template matching a requested type. Each request passes the system
 * parameters (terminal parameters plus the current date and time) followed by the caller's own
 * parameters. Because later keys win, a caller key with the same name overrides a system one.
 */
namespace Quavovel
{
    using System;
    using System.Reflection;
    using System.Collections;
    using System.Xml;

    using log4net;

    using EldeLia;

    internal class CheckManager
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Maps check type to CheckDescriptor. A later template with a type already seen replaces
        /// the earlier one.
        /// </summary>
        Hashtable checks = new Hashtable();

        public CheckManager(XmlNode checksNode)
        {
            this.Load(checksNode);
        }

        public ICheck GetCheck(ICheck check, string checkType, string parameters)
        {
            if (this.checks.ContainsKey(checkType))
            {
                return ((CheckDescriptor) this.checks[checkType]).GetCheck(check, this.GetSystemParameters() +
                    parameters);
            }
            throw new CheckNotFoundException(checkType);
        }

        private void Load(XmlNode checksNode)
        {
            foreach (XmlNode checkNode in checksNode.SelectNodes(Constants.checkTagName))
            {
                this.LoadFromNode(checkNode);
            }
        }

        private void LoadFromNode(XmlNode checkNode)
        {
            try
            {
                CheckDescriptor checkDescriptor = new CheckDescriptor(checkNode);
                this.checks[checkDescriptor.Type] = checkDescriptor;
            }
            catch (IncorrectFormatException ie)
            {
                if (log.IsWarnEnabled)
                {
                    log.Warn("Ошибка загрузки описания чека.", ie);
                }
            }
        }

        private string GetSystemParameters()
        {
            return DomainEnvironment.Instance.TerminalParameters.ParametersString + GetDateTimeParameters();
        }

        /// <summary>
        /// Produces 'CurrentDate=&lt;short date&gt;;CurrentTime=&lt;long time&gt;;' in the current
        /// culture. The trailing separator lets the caller's parameters be appended directly.
        /// </summary>
        private string GetDateTimeParameters()
        {
            return Constants.tokenCurrentDate + "=" + DateTime.Now.ToString("d") + Constants.separator +
                Constants.tokenCurrentTime + "=" + DateTime.Now.ToString("T") + Constants.separator;
        }
    }
}
