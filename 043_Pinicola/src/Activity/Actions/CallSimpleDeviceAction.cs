/*
 * An action that invokes a named simple device. The constructor keeps the device name, the
 * parameter string and the success and failure event names unresolved. DoAction replaces variable
 * tokens in all four and then hands them to the simple device manager.
 */
using System;
using log4net;
using System.Reflection;

namespace Pinicola.Activity.Actions
{
	class CallSimpleDeviceAction : Action
	{
		//Класс для записи логов
		static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Attributes
		
		string name;
		string parameters;
		string successEvent;
		string failureEvent;
		
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Arguments are stored exactly as given, with no checks of any kind.
		/// </summary>
		public CallSimpleDeviceAction(string name, string parameters, string successEvent, string failureEvent)
		{
			this.name = name;
			this.parameters = parameters;
			this.successEvent = successEvent;
			this.failureEvent = failureEvent;
		}
		
		#endregion
			
		#region Overrides

		public override void DoAction()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполнение действия CallSimpleDeviceAction.");
			}
			// All four strings are resolved again on each run, so the device, its parameters and
			// the event names follow the variable values current at that moment.
			string evualatedName = Manager.Instance.VariableManager.ReplaceTokens(name);
			string evaluatedParameters = Manager.Instance.VariableManager.ReplaceTokens(parameters);
			string evaluatedSuccessEvent = Manager.Instance.VariableManager.ReplaceTokens(successEvent);
			string evaluatedFailureEvent = Manager.Instance.VariableManager.ReplaceTokens(failureEvent);

			Manager.Instance.SimpleDeviceManager.Call(evualatedName, evaluatedParameters,
				evaluatedSuccessEvent, evaluatedFailureEvent);
		}
		
		#endregion
	}
}
