using System;
using Pinicola.Activity.Actions;

namespace Pinicola.Activity {
	///<summary>
	///Обработчик - выполняется при возникновении события, может содержать блоки условий и выполняемых действий
	///</summary>
	public abstract class Handler : Pinicola.Activity.Actions.Action {
		///<summary>
		///Имя обработчика
		///</summary>
		string name;
		///<summary>
		///Имя событию
		///</summary>
		string eventName;
		///<summary>
		///Создает и инициализирует объект класса <see cref="Handler"/>
		///</summary>
		///<param name="name">имя обработчика</param>
		///<param name="eventName">имя события</param>
		public Handler(string name, string eventName) {
			// The name and event name are set only here; there are no setters.
			this.name = name;
			this.eventName = eventName;
		}
		
		public string Name {
			get {
				return name;
			}
		}
		
		/// <summary>
		/// The event name this handler belongs to.
		/// </summary>
		public string EventName {
			get {
				return eventName;
			}
		}
	}
}
