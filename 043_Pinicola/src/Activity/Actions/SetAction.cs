/*
 * Assigns a value to a variable when the action runs: the variable name and the value text both
 * have their tokens replaced, the variable is fetched by the resolved name and parses the text
 * itself through FromString.
 */
using System;
using System.Reflection;
using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие Set: присваивает переменной значение.
	/// </summary>
	internal class SetAction : Action
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private string variableName;

		private string val;

		public SetAction(string variableName, string val)
		{
			if(variableName == null || variableName == string.Empty)
			{
				throw new ArgumentNullException("variableName", "Имя переменной не может быть пустым.");
			}

			this.variableName = variableName;
			this.val = val;
		}

		public override void DoAction()
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие SetAction.");
			}

			VariableManager manager = Manager.Instance.VariableManager;
			Variables.Variable variable = manager.GetVariable(manager.ReplaceTokens(variableName));
			variable.FromString(manager.ReplaceTokens(val));
			// UpdateVariable comes after FromString, so the manager receives the variable already
			// holding its new value.
			manager.UpdateVariable(variable);
		}
	}
}
