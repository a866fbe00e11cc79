/*
 * Starts a request through the shared request manager. On each run, tokens are replaced in the
 * type, the parameters and both event names. All four values then go to RequestManager.Create.
 */
using System;
using System.IO;
using System.Reflection;

using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие вынесения запроса.
	/// </summary>
	internal class RequestAction : Action
	{
		#region Поля

		/// <summary>
		/// Отладочны логгер.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Тип запроса.
		/// </summary>
		private string type;

		/// <summary>
		/// Параметры запроса.
		/// </summary>
		private string parameters;

		/// <summary>
		/// Успешно завершённое событие.
		/// </summary>
		private string successEvent;

		/// <summary>
		/// Неудачно завершённое событие.
		/// </summary>
		private string failureEvent;

		#endregion Поля

		public RequestAction(string type, string parameters, string successEvent, string failureEvent)
		{
			// Only an empty type is rejected; null values, and empty parameters or event names,
			// are stored unchecked.
			if (type == string.Empty)
				throw new ArgumentException("Данный параметр не может быть пустым.", "type");

			this.type = type;
			this.parameters = parameters;
			this.successEvent = successEvent;
			this.failureEvent = failureEvent;
		}

		#region Методы

		/// <summary>
		/// Выполнение действия.
		/// </summary>
		public override void DoAction() 
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие RequestAction.");
			}

			// Substitution happens at run time rather than in the constructor, so each run reads
			// the current variable values while the fields keep the raw templates.
			string type = Manager.Instance.VariableManager.ReplaceTokens(this.type);
			string parameters = Manager.Instance.VariableManager.ReplaceTokens(this.parameters);
			string successEvent = Manager.Instance.VariableManager.ReplaceTokens(this.successEvent);
			string failureEvent = Manager.Instance.VariableManager.ReplaceTokens(this.failureEvent);

			// The success and failure event names are passed only as strings; how they are used is
			// left to the request manager.
			Manager.Instance.RequestManager.Create(type, parameters, successEvent, failureEvent);
		}
	
		#endregion Методы
	}
}
