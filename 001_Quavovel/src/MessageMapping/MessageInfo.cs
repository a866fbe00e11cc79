/*
 * Collects the handlers registered for one message type and runs them in registration order
 * against a shared environment.
 */
using System.Collections;
using System.Reflection;

namespace Quavovel.MessageMapping
{
	// ИНФОРМАЦИЯ О СООБЩЕНИИ
	// ----------------------
	public class MessageInfo
	{
		// журнализатор
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger (MethodBase.GetCurrentMethod ().DeclaringType);

		// тип сообщения
		private string type;

		// обработчики
		private ArrayList handlers = new ArrayList ();

		// КОНСТРУКТОР
		// -----------
		public MessageInfo (string type)
		{
			this.type = type;
		}

		// ДОБАВИТЬ ОБРАБОТЧИК
		// -------------------
		public void AddHandler (MessageHandler handler)
		{
			// Handlers go into an untyped list, so duplicates are kept and run once per addition.
			handlers.Add (handler);
		}

		// ВЫПОЛНИТЬ ОБРАБОТЧИКИ
		// ---------------------
		public void ExecuteHandlers (MessageEnvironment environment)
		{
			foreach (MessageHandler handler in handlers)
			{
				try
				{
					handler.Execute (environment);
				}
				catch (System.Exception e)
				{
					// Logging instead of rethrowing lets the remaining handlers run after one
					// fails, and the type in the text shows which message's handler threw.
					log.Error ("Ошибка исполнения обработчика события '" + type + "'.", e);
				}
			}
		}

		// СВОЙСТВО "ТИП СОБЫТИЯ"
		// ----------------------
		public string Type
		{
			get {return this.type;}
		}
	}
}
