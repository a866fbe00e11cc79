using System;
using System.Collections;
using System.Text.RegularExpressions;

using log4net;

using Pinicola.Activity.Variables;
using Pinicola.Activity.Variables.Infrastructure;

namespace Pinicola.Activity
{
	/// <summary>
	/// Менеджер переменных
	/// </summary>
	internal class VariableManager
	{
		#region Объявления переменных

		/// <summary>
		/// Logger for this class.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Регулярное выражение для распознавания имен переменных (${имя})
		/// </summary>
		private readonly Regex tokenRegex = new Regex(@"(\$\{([^${}]+)\})");

		/// <summary>
		/// Хэш переменных
		/// </summary>
		private Hashtable variables = new Hashtable();

		#endregion // Объявления переменных

		#region Конструкторы

		/// <summary>
		/// Registers the built-in sys_ variables; only sys_PrinterAvailable starts with a
		/// non-default value, "1".
		/// </summary>
		public VariableManager()
		{
			// Создать стандартные переменные
			
			IntegerVariable billNominal = new IntegerVariable("sys_BillNominal");
			StringVariable errorDescription = new StringVariable("sys_ErrorDescription");
			// Принтер по умолчанию доступен
			IntegerVariable printerAvailable = new IntegerVariable("sys_PrinterAvailable", "1");
			StringVariable requestType = new StringVariable("sys_RequestType");
			StringVariable requestResponse = new StringVariable("sys_RequestResponse");
			StringVariable simpleDeviceName = new StringVariable("sys_SimpleDeviceName");
			StringVariable simpleDeviceResponse = new StringVariable("sys_SimpleDeviceResponse");
			StringVariable cardId = new StringVariable("sys_CardId");
			StringVariable cardOperationId = new StringVariable("sys_CardOperationId");
			IntegerVariable cardBalance = new IntegerVariable("sys_CardBalance");

			// Добавить их в менеджер
			variables.Add(billNominal.Name, billNominal);
			variables.Add(errorDescription.Name, errorDescription);
			variables.Add(printerAvailable.Name, printerAvailable);
			variables.Add(requestType.Name, requestType);
			variables.Add(requestResponse.Name, requestResponse);
			variables.Add(simpleDeviceName.Name, simpleDeviceName);
			variables.Add(simpleDeviceResponse.Name, simpleDeviceResponse);
			variables.Add(cardId.Name, cardId);
			variables.Add(cardOperationId.Name, cardOperationId);
			variables.Add(cardBalance.Name, cardBalance);
		}

		#endregion // Конструкторы

		#region Открытые методы

		/// <summary>
		/// Добавляет переменную в хэш
		/// </summary>
		/// <param name="variable"></param>
		public void Add(Variable variable)
		{
			// A name that is already registered is silently ignored, so the first registration
			// wins and is not replaced.
			if (!variables.Contains(variable.Name))
			{
				variables.Add(variable.Name, variable);
			}
		}

		/// <summary>
		/// Очищает объект от содержимого и подготавливает его для приема новой информации
		/// </summary>
		public void Clear()
		{
			// Removes the built-in sys_ variables as well; they are not re-created afterwards.
			variables.Clear();
		}

		/// <summary>
		/// Throws MissingVariableException instead of returning null when the name is unknown.
		/// </summary>
		public Variable GetVariable(string variableName)
		{
			Variable variable = (Variable)variables[variableName];
			if (variable == null)
			{
				throw new MissingVariableException("Нет переменной с именем " + variableName + ".");
			}
			return variable;
		}

		public string GetValue(string variableName)
		{
			Variable variable = (Variable)variables[variableName];
			if (variable == null)
			{
				throw new MissingVariableException("Нет переменной с именем " + variableName + ".");
			}
			return variable.ToString();
		}

		/// <summary>
		/// Обновляет переменную в хэше
		/// не меняя значение её свойства ReadOnly
		/// </summary>
		/// <param name="variable"></param>
		public void UpdateVariable(Variable variable)
		{
			// Unknown names are ignored; only the value of the stored instance is copied, never
			// the instance itself.
			if (!variables.Contains(variable.Name))
			{
				return;
			}
			
			((Variable)variables[variable.Name]).Value = variable.Value;
		}

		/// <summary>
		/// Возвращает значение, указывающее, имеет ли переменная указанное имя
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool Exists(string name)
		{
			return variables.Contains(name);
		}

		/// <summary>
		/// Заменяет все имена переменных вида ${имя} в строке source
		/// их значениями
		/// </summary>
		/// <param name="source"></param>
		/// <returns>Строку с замененными именами переменных</returns>
		public string ReplaceTokens(string source)
		{
			// Tokens are replaced one after another with string.Replace, so every occurrence of a
			// token is replaced on its first match, and a value that itself contains ${...} is not
			// expanded again.
			if (tokenRegex.IsMatch(source))
			{
				// Получаем список всех имен переменных в строке
				MatchCollection matches = tokenRegex.Matches(source);
		
				string wholeName;
				string varName;
				string varValue;
				foreach(Match match in matches)
				{
					wholeName = match.Groups[1].Value;
					varName = match.Groups[2].Value;
					varValue = "";
					try
					{
						// Looks the value up through Manager.Instance rather than this instance,
						// so it reads whichever manager the Manager currently holds.
						varValue = Manager.Instance.VariableManager.GetValue(varName);
					}
					catch (MissingVariableException e)
					{
						// A missing variable fails the whole substitution instead of leaving the
						// token in place.
						throw new ExecutionException("Не найдена переменная с именем '" + varName + "'.", e);
					}

					source = source.Replace(wholeName, varValue);
				}
			}
			return source;
		}

		/// <summary>
		/// Registers with the watcher every variable referenced by a ${name} token in source; a
		/// name that appears twice is added twice.
		/// </summary>
		public void Watch(string source, VariablesWatcher watcher)
		{
			if (tokenRegex.IsMatch(source))
			{
				// Получаем список всех имен переменных в строке
				MatchCollection matches = tokenRegex.Matches(source);
		
				string varName;
				Variable var;
				foreach(Match match in matches)
				{
					varName = match.Groups[2].Value;

					try
					{
						var = Manager.Instance.VariableManager.GetVariable(varName);
						watcher.Add(var);
					}
					catch (MissingVariableException e)
					{
						throw new ExecutionException("Не найдена переменная с именем '" + varName + "'.", e);
					}
				}
			}
		}

		#endregion // Открытые методы

	}
}
