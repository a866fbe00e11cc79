using System;
using System.Reflection;

using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие умножения одного значения на другое.
	/// </summary>
	internal class MultiplyAction : Action
	{
		#region Поля

		/// <summary>
		/// Отладочный логгер.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Имя переменной.
		/// </summary>
		private string variableName;

		/// <summary>
		/// Значение для умножения.
		/// </summary>
		private string val;

		#endregion Поля

		/// <summary>
		/// Конструктор действия MultiplyAction, которое умножает одно значение
		/// на другое.
		/// </summary>
		/// <param name="variableName">Имя переменной.</param>
		/// <param name="val">Значение для умножения.</param>
		public MultiplyAction(string variableName, string val)
		{
			// ArgumentNullException(string, string) takes the parameter name first, so here the
			// message text ends up as the parameter name.
			if (variableName == null || variableName == string.Empty)
			{
				throw new ArgumentNullException("Имя переменной не может быть пустым.", "variableName");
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
				log.Debug("Выполняется действие MultiplyAction.");
			}

			// The variable name itself may contain tokens, so the variable that gets multiplied is
			// chosen at run time.
			string variableName = Manager.Instance.VariableManager.ReplaceTokens(this.variableName);
			Variables.Variable variable = Manager.Instance.VariableManager.GetVariable(variableName);
			string val = Manager.Instance.VariableManager.ReplaceTokens(this.val);
			// The multiplication goes through the Variable operator with the raw replaced string,
			// and the result reaches the manager only through UpdateVariable.
			variable *= val;
			Manager.Instance.VariableManager.UpdateVariable(variable);
		}

		#endregion Методы
	}
}
