/*
 * Runs the AcceptCard step of an activity: the stored parameter has its ${name} tokens replaced
 * with variable values, is converted to an integer and is passed to the device interface's
 * AcceptCard. Text that isn't a number, or a number out of Int32 range, is rethrown as
 * ExecutionException.
 */
using System;

using log4net;

namespace Pinicola.Activity.Actions
{

	internal class AcceptCardAction : Action
	{
		#region Данные

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Raw parameter text. Its tokens are resolved again on each DoAction call, so the passed
		/// number follows the current variable values.
		/// </summary>
		private string val;

		#endregion // Данные

		#region Конструкторы

		public AcceptCardAction(string val)
		{
			this.val = val;
		}

		#endregion // Конструкторы

		#region Методы

		public override void DoAction()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполнение действия AcceptCardAction.");
			}

			// Заменяем в параметре все имена переменных вида ${имя} их значениями
			string localVal = Manager.Instance.VariableManager.ReplaceTokens(val);

			try
			{
				Manager.Instance.PinicolaInterface.AcceptCard(Convert.ToInt32(localVal));
			}
			catch (FormatException)
			{
				throw new ExecutionException("Ошибка преобразования значения параметра действия AcceptCard.");
			}
			catch (OverflowException)
			{
				throw new ExecutionException("Ошибка преобразования значения параметра действия AcceptCard.");
			}
		}

		#endregion // Методы
	}
}
