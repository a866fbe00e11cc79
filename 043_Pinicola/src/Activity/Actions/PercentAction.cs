using System;
using System.Reflection;

using Pinicola.Activity.Variables;
using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Класс, описывающий действие вычисления процента от числа
	/// и помещения результата в переменную.
	/// </summary>
	internal class PercentAction : Action
	{
		/// <summary>
		/// Объект для ведения логгирования.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Переменные для хранения свойств.
		/// </summary>
		private string variableName;
		private string val;


		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="variableName">Имя переменной.</param>
		public PercentAction(string variableName, string val)
		{
			// Unlike the other actions, null is rejected here as well as empty. The value itself
			// may be null.
			if( variableName == null || variableName == String.Empty )
			{
				throw new ArgumentNullException("variableName", "Имя переменной не может быть пустым.");
			}

			this.variableName = variableName;
			// Both strings may hold variable tokens, which are replaced each time the action runs.
			this.val = val;
		}

		/// <summary>
		/// Выполнение действия.
		/// </summary>
		public override void DoAction()
		{
			// The result is variable × value × 0.01. For a variable of 200 and a value of 15, that
			// gives 30.
			if( log.IsDebugEnabled )
			{
				log.Debug("Выполняется действие PercentAction.");
			}
			
			// Получаем ссылку на менеджер переменных.
			VariableManager variableManager = Manager.Instance.VariableManager;

			// Заменяем переменные в имени переменной
			string _variableName = variableManager.ReplaceTokens(variableName);

			// Получаем переменную по имени
			Variable variable = variableManager.GetVariable(_variableName);

			// Заменяем переменные в передаваемом параметре			
			string _val = variableManager.ReplaceTokens(val);			

			// Вычисляем результат и записываем в переменную 
			variable = variable * _val * ( "0" + decimalSeparator + "01" );

			// Обновляем значение переменной
			variableManager.UpdateVariable(variable);
		}

	}
}
