/*
 * Runs a handler picked by name: DoAction replaces tokens in the stored name through the variable
 * manager, looks the result up in the handlers pool and calls that handler's DoAction, or throws
 * ExecutionException when no handler has that name.
 */
using System;
using System.Reflection;
using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие Call: выполняет обработчик по имени.
	/// </summary>
	internal class CallAction : Action
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private string handlerName;

		public CallAction(string handlerName)
		{
			// Empty is rejected like null, but whether the name matches a handler is checked
			// later, in DoAction, after token replacement.
			if(handlerName == null || handlerName == string.Empty)
			{
				throw new ArgumentNullException("handlerName", "Имя обработчика не может быть пустым.");
			}

			this.handlerName = handlerName;
		}

		public override void DoAction()
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие CallAction для обработчика " + handlerName + ".");
			}

			string name = Manager.Instance.VariableManager.ReplaceTokens(handlerName);
			Handler handler = Manager.Instance.HandlersPool.GetHandler(name);
			if(handler == null)
			{
				throw new ExecutionException("Не найден обработчик с именем '" + name + "'.");
			}
			handler.DoAction();
		}
	}
}
