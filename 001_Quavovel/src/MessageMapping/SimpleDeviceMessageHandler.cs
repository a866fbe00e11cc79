/*
 * Handles a mapped message event by filling tokens from the current environment into a stored
 * message template. It logs the result and forwards it to the named simple device through the
 * adapter. The template is kept unchanged, so each Execute substitutes fresh values.
 */
using System.Reflection;
using log4net;

namespace Quavovel.MessageMapping
{
	public class SimpleDeviceMessageHandler : MessageHandler
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private SimpleDevicesAdapter simpleDevicesAdapter;
		private string name;
		private string message;

		public SimpleDeviceMessageHandler(SimpleDevicesAdapter simpleDevicesAdapter, string name, string message)
		{
			this.simpleDevicesAdapter = simpleDevicesAdapter;
			this.name = name;
			this.message = message;
		}

		public void Execute(MessageEnvironment environment)
		{
			string processedMessage = environment.ReplaceTokens(message);
			// Logged at Error level, so every handled event shows up even when lower log levels
			// are filtered out.
			log.Error("Обработка события устройством '" + name + "' с параметрами '" + processedMessage + "'.");
			simpleDevicesAdapter.Call(name, processedMessage);
		}
	}
}
