using Pinicola.Activity;

namespace Pinicola.Scripting
{
	/// <summary>
	/// Глобальный объект сценариев "Quavovel": переменные, обработчики событий, запросы и простые
	/// устройства с обработчиками ответов из сценария.
	/// </summary>
	public class Quavovel
	{
		private VariablesWrapper variables = new VariablesWrapper();

		public VariablesWrapper Variables
		{
			get { return variables; }
		}

		/// <summary>
		/// Registers a script function as the handler of an event, or as a handler to Call by name.
		/// </summary>
		public void AddHandler(string name, string eventName, ScriptHandler.ActionHandler handler)
		{
			Manager.Instance.HandlersPool.AddHandler(new ScriptHandler(name, eventName, handler));
		}

		public void CreateRequest(string type, string parameters, RequestHandler successHandler, RequestHandler failureHandler)
		{
			Manager.Instance.RequestManager.Create(type, parameters, successHandler, failureHandler);
		}

		public void CallSimpleDevice(string name, string parameters, SimpleDeviceHandler successHandler, SimpleDeviceHandler failureHandler)
		{
			Manager.Instance.SimpleDeviceManager.Call(name, parameters, successHandler, failureHandler);
		}
	}
}
