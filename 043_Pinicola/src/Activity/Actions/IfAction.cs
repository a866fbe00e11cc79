using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using Pinicola;

using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие ветвления на логическом уровне, которое определяет какую из последовательностей
	/// действий выполнить в зависимости от условия.
	/// </summary>
	internal class IfAction : Action
	{
		#region Поля

		/// <summary>
		/// Отладочный логгер.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Строка "=".
		/// </summary>
		private const string equal = "=";
		
		/// <summary>
		/// Строка "!=".
		/// </summary>
		private const string notEqual =	"!=";

		/// <summary>
		/// Строка "&lt;".
		/// </summary>
		private const string less =	"<";

		/// <summary>
		/// Строка "&lt;=".
		/// </summary>
		private const string lessEqual =	"<=";

		/// <summary>
		/// Строка "&gt;".
		/// </summary>
		private const string more =	">";

		/// <summary>
		/// Строка "&gt;=".
		/// </summary>
		private const string moreEqual =	">=";

		/// <summary>
		/// Регулярное выражение для строковых выражений.
		/// </summary>
		private readonly Regex stringExpressionRegex = new Regex(@"\s*'([^']*)'\s*(=|!=|>|>=|<|<=)\s*'([^']*)'\s*");
		
		/// <summary>
		/// Регулярное выражение для численных выражений.
		/// </summary>
		private readonly Regex numericalExpressionRegex = new Regex(@"\s*([0-9]+\.{0,1},{0,1}[0-9]*)\s*(=|!=|>|>=|<|<=)\s*([0-9]+\.{0,1},{0,1}[0-9]*)\s*");
		
		/// <summary>
		/// Таблица делегатов функций, вычисляющих различные условия.
		/// </summary>
		private Hashtable conditionInspectors;

		/// <summary>
		/// Условие ветвления.
		/// </summary>
		private string condition;
		
		/// <summary>
		/// Действия при выполнении условия.
		/// </summary>
		private Action[] trueActions;
		
		/// <summary>
		/// Действия при невыполнении условия.
		/// </summary>
		private Action[] falseActions;

		/// <summary>
		/// Делегат проверки условия.
		/// </summary>
		/// <param name="value1">Первое значение.</param>
		/// <param name="value2">Второе  значение.</param>
		/// <param name="isNumericExpression">Определяет численное это выражение или нет.</param>
		/// <returns>Результат проверки условия.</returns>
		private delegate bool CheckConditionDelegate(object value1, object value2, bool isNumericExpression);

		#endregion Поля

		/// <summary>
		/// Конструктор действия IfAction - оператор ветвления.
		/// </summary>
		/// <param name="condition">Условие ветвления.</param>
		/// <param name="trueActions">Действия при выполнении условия.</param>
		/// <param name="falseActions">Действия при невыполнении условия.</param>
		public IfAction(string condition, Action[] trueActions, Action[] falseActions)
		{
			// The action arrays are stored as given. A null array would throw when its branch
			// runs, while an empty one runs nothing.
			this.condition = condition;
			this.trueActions = trueActions;
			this.falseActions = falseActions;

			// Таблица делегатов функций, вычисляющих различные условия.
			conditionInspectors = new Hashtable();
			// The keys must match exactly the operator text captured by group 2 of both regexes.
			// Any operator added to the regexes needs an entry here, or the lookup returns null.
			conditionInspectors.Add(equal, new CheckConditionDelegate(CheckEqualCondition));
			conditionInspectors.Add(notEqual, new CheckConditionDelegate(CheckNotEqualCondition));
			conditionInspectors.Add(less, new CheckConditionDelegate(CheckLessCondition));
			conditionInspectors.Add(lessEqual, new CheckConditionDelegate(CheckLessEqualCondition));
			conditionInspectors.Add(more, new CheckConditionDelegate(CheckMoreCondition));
			conditionInspectors.Add(moreEqual, new CheckConditionDelegate(CheckMoreEqualCondition));
		}

		#region Методы

		/// <summary>
		/// Выполнение действия.
		/// </summary>
		public override void DoAction()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполнение условного оператора If.");
			}

			// Заменяем в строке токены на соответствующие значения переменных.
			string replacedCondition = Manager.Instance.VariableManager.ReplaceTokens(condition);

			log.Debug("Condition после подстановки: " + replacedCondition);

			// The string form is tried first, so an expression with quoted operands never reaches
			// the numeric regex. Neither regex is anchored, so a match anywhere in the text is
			// enough.
			if (stringExpressionRegex.IsMatch(replacedCondition))
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("В операторе ветвления идет сравнение строковых значений.");
				}

				// Анализируем строку условия и делаем необходимые проверки.
				ParseCondition(replacedCondition, false);

				return;
			}
			else if (numericalExpressionRegex.IsMatch(replacedCondition))
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("В операторе ветвления идет сравнение числовых значений.");
				}

				// Анализируем строку условия и делаем необходимые проверки.
				ParseCondition(replacedCondition, true);

				return;
			}

			if (log.IsDebugEnabled)
			{
				log.Debug("Строка condition задана неверно, вызывается обработчик False.");
			}

			// A condition matching neither pattern is not an error; it just takes the false
			// branch.
			CallFalseActions();
		}

		/// <summary>
		/// Анализирует строку условия и делает необходимые проверки.
		/// </summary>
		/// <param name="replacedCondition">Условие с подставленными значениями переменных.</param>
		/// <param name="isNumericCondition">Определяет числовое это условие или нет.</param>
		private void ParseCondition(string replacedCondition, bool isNumericCondition)
		{
			MatchCollection matches = null;
			
			if (isNumericCondition)
			{
				matches = numericalExpressionRegex.Matches(replacedCondition);
			}
			else
			{
				// In the alternation, the single-character operators come before "!=", ">=" and
				// "<=", so a two-character operator may be captured only in part, depending on how
				// the match can still complete.
				matches = stringExpressionRegex.Matches(replacedCondition);
			}

			// Every match in the condition is checked separately and runs its own branch. For "1=1
			// 2=3" the true actions run and then the false actions run. If nothing matches,
			// neither branch runs.
			foreach (Match m in matches)
			{
				string arg1 = m.Groups[1].Value;
				string check = m.Groups[2].Value;
				string arg2 = m.Groups[3].Value;
				// Both '.' and ',' are replaced with decimalSeparator, so "1.5" and "1,5" compare
				// equal in numeric mode. The same replacement is also applied to quoted strings in
				// string mode.
				arg1 = arg1.Replace(".", decimalSeparator);
				arg1 = arg1.Replace(",", decimalSeparator);
				arg2 = arg2.Replace(".", decimalSeparator);
				arg2 = arg2.Replace(",", decimalSeparator);

				try
				{
					// The cast and call assume the captured operator is a key in the table.
					// FormatException and OverflowException come from Convert.ToDecimal on the
					// numeric path.
					if (((CheckConditionDelegate)conditionInspectors[check])(arg1, arg2, isNumericCondition))
					{
						if (log.IsDebugEnabled)
						{
							log.Debug("Условие верно.");
						}

						CallTrueActions();
					}
					else
					{
						if (log.IsDebugEnabled)
						{
							log.Debug("Условие неверно.");
						}
						
						CallFalseActions();
					}
				}
				catch (FormatException e)
				{
					// Parse errors become ExecutionException, but exceptions thrown by the branch
					// actions themselves pass through unchanged.
					throw new ExecutionException("Ошибка разбора условия в операторе ветвления: неверный синтаксис условия.", e);
				}
				catch (OverflowException e)
				{
					throw new ExecutionException("Ошибка разбора условия в операторе ветвления: неверный синтаксис условия.", e);
				}
			}
		}

		/// <summary>
		/// Вызывает действия при выполнении условия.
		/// </summary>
		private void CallTrueActions()
		{
			foreach (Action action in trueActions)
				action.DoAction();
		}

		/// <summary>
		/// Вызывает действия при невыполнении условия.
		/// </summary>
		private void CallFalseActions()
		{
			foreach (Action action in falseActions)
				action.DoAction();
		}

		/// <summary>
		/// Проверка условия равества.
		/// </summary>
		/// <param name="value1">Первое значение.</param>
		/// <param name="value2">Второе значение.</param>
		/// <param name="isNumericExpression">Определяет численное это выражение или нет.</param>
		/// <returns>Результат проверки.</returns>
		private bool CheckEqualCondition(object value1, object value2, bool isNumericExpression)
		{
			// The string path compares text exactly with ==. The numeric path converts both values
			// to decimal, so "5" and "5,0" are equal.
			if (!isNumericExpression)
				return ((string)value1 == (string)value2);
			else
				return (Convert.ToDecimal(value1) == Convert.ToDecimal(value2));
		}
		
		/// <summary>
		/// Проверка условия неравенства.
		/// </summary>
		/// <param name="value1">Первое значение.</param>
		/// <param name="value2">Второе значение.</param>
		/// <param name="isNumericExpression">Определяет численное это выражение или нет.</param>
		/// <returns>Результат проверки.</returns>
		private bool CheckNotEqualCondition(object value1, object value2, bool isNumericExpression)
		{
			if (!isNumericExpression)
				return ((string)value1 != (string)value2);
			else
				return (Convert.ToDecimal(value1) != Convert.ToDecimal(value2));
		}
		
		/// <summary>
		/// Проверка условия &lt;.
		/// </summary>
		/// <param name="value1">Первое значение.</param>
		/// <param name="value2">Второе значение.</param>
		/// <param name="isNumericExpression">Определяет численное это выражение или нет.</param>
		/// <returns>Результат проверки.</returns>
		private bool CheckLessCondition(object value1, object value2, bool isNumericExpression)
		{
			// string.Compare is culture-sensitive, so the ordering of quoted values follows the
			// current culture, not the character codes.
			if (!isNumericExpression)
				return (string.Compare((string)value1, (string)value2) < 0);
			else
				return (Convert.ToDecimal(value1) < Convert.ToDecimal(value2));
		}
	
		/// <summary>
		/// Проверка условия &lt;=.
		/// </summary>
		/// <param name="value1">Первое значение.</param>
		/// <param name="value2">Второе значение.</param>
		/// <param name="isNumericExpression">Определяет численное это выражение или нет.</param>
		/// <returns>Результат проверки.</returns>
		private bool CheckLessEqualCondition(object value1, object value2, bool isNumericExpression)
		{
			if (!isNumericExpression)
				return (string.Compare((string)value1, (string)value2) <= 0);
			else
				return (Convert.ToDecimal(value1) <= Convert.ToDecimal(value2));
		}

		/// <summary>
		/// Проверка условия &gt;.
		/// </summary>
		/// <param name="value1">Первое значение.</param>
		/// <param name="value2">Второе значение.</param>
		/// <param name="isNumericExpression">Определяет численное это выражение или нет.</param>
		/// <returns>Результат проверки.</returns>
		private bool CheckMoreCondition(object value1, object value2, bool isNumericExpression)
		{
			if (!isNumericExpression)
				return (string.Compare((string)value1, (string)value2) > 0);
			else
				return (Convert.ToDecimal(value1) > Convert.ToDecimal(value2));
		}
		
		/// <summary>
		/// Проверка условия &gt;=.
		/// </summary>
		/// <param name="value1">Первое значение.</param>
		/// <param name="value2">Второе значение.</param>
		/// <param name="isNumericExpression">Определяет численное это выражение или нет.</param>
		/// <returns>Результат проверки.</returns>
		private bool CheckMoreEqualCondition(object value1, object value2, bool isNumericExpression)
		{
			if (!isNumericExpression)
				return (string.Compare((string)value1, (string)value2) >= 0);
			else
				return (Convert.ToDecimal(value1) >= Convert.ToDecimal(value2));
		}

		#endregion Методы
	}
}
