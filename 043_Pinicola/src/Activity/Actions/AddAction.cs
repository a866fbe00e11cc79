/*
 * Adds a value to a named variable. On each run, the shared variable manager replaces tokens in
 * both the variable name and the value. The Variable + operator then combines them, and the result
 * is stored back.
 */
using log4net;
using System.Reflection;
using System;

namespace Pinicola.Activity.Actions
{
    /// <summary>
    /// Действие добавления (к переменным).
    /// </summary>
    internal class AddAction : Action
    {
        #region Поля

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Имя переменной.
        /// </summary>
        private string variableName;

        /// <summary>
        /// Значение.
        /// </summary>
        private string val;

        #endregion Поля
		
        /// <summary>Конструктор действия AddAction, которое добавляет одно значение к другому.
        /// </summary>
        /// <param name="variableName">Имя переменной.</param>
        /// <param name="val">Значение.</param>
        public AddAction(string variableName, string val)
        {
            // Null and empty names are both rejected here, so DoAction never looks up a blank
            // name.
            if (variableName == null || variableName == string.Empty)
            {
                throw new ArgumentNullException("variableName", "Имя переменной не может быть пустым.");
            }

            this.variableName = variableName;
            this.val = val;
        }

        #region Методы

        /// <summary>
        /// Выполнение действия.
        /// </summary>
        public override void DoAction() 
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Выполняется действие AddAction.");
            }

            VariableManager manager = Manager.Instance.VariableManager;
            // Tokens in the name are expanded before lookup, so the target variable can be picked
            // at run time.
            Variables.Variable variable = manager.GetVariable(manager.ReplaceTokens(variableName));
            string val = manager.ReplaceTokens(this.val);
            variable += val;
            // += rebinds the local to the operator's result, so that result is handed back to the
            // manager to be stored.
            manager.UpdateVariable(variable);
        }

        #endregion Методы
    }
}
