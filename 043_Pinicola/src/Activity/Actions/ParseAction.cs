using System;
using System.Text.RegularExpressions;

using log4net;

using Pinicola.Activity.Variables;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Выполняет разбор строки переданной в качестве второго параметра согласно
	/// шаблона, переданному в качестве первого. Результаты сохраняются в переменных.
	/// </summary>
	internal class ParseAction : Action
	{
		#region Данные

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private string template;
		private string val;

		#endregion // Данные

		#region Конструкторы

		/// <summary>
		/// A null or empty template throws here; val may be null and is only used when the action
		/// runs.
		/// </summary>
		public ParseAction(string template, string val)
		{
			if (template == null || template == string.Empty)
			{
				throw new ArgumentNullException("template", "Шаблон не может быть пустым.");
			}

			this.template = template;
			this.val = val;
		}

		#endregion // Конструкторы

		#region Методы

		public override void DoAction()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие ParseAction.");
			}
			// Заменяем в шаблоне все имена переменных вида ${имя} их значениями
			string localTemplate = Manager.Instance.VariableManager.ReplaceTokens(template);
			// Заменяем в значении все имена переменных вида ${имя} их значениями
			string localVal = Manager.Instance.VariableManager.ReplaceTokens(val);

			// Инициализируем регулярное выражение шаблоном
			Regex sourceRegex = null;
			try
			{
				// The template is compiled after token substitution, so substituted values become
				// part of the pattern and are not escaped.
				sourceRegex = new Regex(localTemplate);
			}
			catch(ArgumentException e)
			{
				throw new ExecutionException("Ошибка выполнения действия Parse.", e);
			}

			// Выполняем парсинг
			Match match = sourceRegex.Match(localVal);

			GroupCollection groups = match.Groups;

			// В шаблоне имена переменных в именах групп
			for (int i = 1; i < groups.Count; i++)
			{
				// Only named groups are written back; a group's name must be the name of an
				// existing variable, e.g. (?<sys_CardId>\d+) fills sys_CardId.
				string groupName = sourceRegex.GroupNameFromNumber(i);
				if (groupName != i.ToString())
				{
					// Получаем подстроку, попавшую в группу
					string value = groups[i].Value;
					// Ищем переменную по её имени
					try
					{
						Variable variable = Manager.Instance.VariableManager.GetVariable(groupName);
						// Сохраняем значение в переменной
						variable.FromString(value);
					}
					catch (MissingVariableException e)
					{
						// An unknown group name stops the loop, so variables from the earlier
						// groups keep their new values.
						throw new ExecutionException("Ошибка выполнения действия Parse.", e);
					}
				}
			}
		}

		#endregion // Методы
	}
}
