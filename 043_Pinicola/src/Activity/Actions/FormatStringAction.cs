/*
 * Formats the value of one variable by a format specifier and writes the resulting text into
 * another variable. The constructor takes the target name, the template and the source name, and
 * rejects null or empty names. DoAction resolves tokens in all three strings, reads both variables
 * from the variable manager, formats the source value with StringFormatter, stores the text in the
 * target and passes it back through UpdateVariable.
 */
using System;
using System.Reflection;
using Pinicola.Activity.Variables;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие, форматирующее строку заданной переменной.
	/// </summary>
	internal class FormatStringAction : Action
	{
		/// <summary>
		/// Объект, предоставляющий информацию для конфигурирования и журналирования.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Имя переменной.
		/// </summary>
		private string variableName;

		/// <summary>
		/// Шаблон форматирования.
		/// </summary>
		private string template;

		/// <summary>
		/// Имя переменной-источника.
		/// </summary>
		private string valueName;

		/// <summary>
		/// Инициализирует экземпляр класса FormatStringAction.
		/// </summary>
		/// <param name="variableName">Имя переменной.</param>
		/// <param name="template">Шаблон форматирования.</param>
		/// <param name="valueName">Имя переменной-источника.</param>
		public FormatStringAction(string variableName, string template, string valueName)
		{
			if(variableName == null || variableName == string.Empty)
				throw new ArgumentNullException("variableName", "Имя переменной не может быть пустым.");

			if(valueName == null || valueName == string.Empty)
				throw new ArgumentNullException("valueName", "Имя переменной-источника не может быть пустым.");

			this.variableName = variableName;
			this.template = template;
			this.valueName = valueName;
		}

		/// <summary>
		/// Выполняет действие.
		/// </summary>
		public override void DoAction()
		{
			// Tokens are replaced on each run rather than in the constructor, so names and
			// template can depend on the variable values current at execution time.
			string resolvedVariableName = Manager.Instance.VariableManager.ReplaceTokens(variableName);
			string resolvedTemplate = Manager.Instance.VariableManager.ReplaceTokens(template);
			string resolvedValueName = Manager.Instance.VariableManager.ReplaceTokens(valueName);

			if(log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие FormatStringAction(" + resolvedVariableName + ", " + resolvedTemplate + ", " + resolvedValueName + ").");
			}

			// Missing-variable, format and null-argument errors are rethrown as ExecutionException
			// with the original as the inner exception, so callers handle a single type.
			try
			{
				Variable variable = Manager.Instance.VariableManager.GetVariable(resolvedVariableName);
				Variable valueVariable = Manager.Instance.VariableManager.GetVariable(resolvedValueName);
				// Doubled braces are literal braces: a template "dd.MM" gives "{0:dd.MM}", a
				// placeholder for argument 0 with that format specifier.
				string formatTemplate = string.Format("{{0:{0}}}", resolvedTemplate);
				string formattedString = string.Format(new StringFormatter(), formatTemplate, valueVariable.Value);
				variable.FromString(formattedString);

				// The changed target variable is handed back to the manager here, after its text
				// has been set.
				Manager.Instance.VariableManager.UpdateVariable(variable);
			}
			catch(MissingVariableException e)
			{
				throw new ExecutionException("Ошибка выполнения действия FormatString.", e);
			}
			catch(FormatException e)
			{
				throw new ExecutionException("Ошибка выполнения действия FormatString.", e);
			}
			catch(ArgumentNullException e)
			{
				throw new ExecutionException("Ошибка выполнения действия FormatString.", e);
			}
		}
	}
}
