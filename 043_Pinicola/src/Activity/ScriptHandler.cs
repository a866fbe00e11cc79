using Pinicola.Activity.Actions;

namespace Pinicola.Activity
{
	/// <summary>
	/// Обработчик манипуляций пользователя с интерфейсом (нажатия на кнопки, блюдца и т.п.),
	/// использующий делегат для описания действий.
	/// </summary>
	public class ScriptHandler : Handler
	{
		#region Вложенный класс.

		/// <summary>
		/// Делегат, которые определяет вызываемые действия.
		/// </summary>
		public delegate void ActionHandler();

		#endregion

		private ActionHandler handler;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="name">Имя обработчика.</param>
		/// <param name="eventName">Имя события, вызывающее обработчик.</param>
		/// <param name="handler">Обработчик действия.</param>
		public ScriptHandler(string name, string eventName, ActionHandler handler) : base(name, eventName)
		{
			this.handler = handler;
		}

		#region Методы.

		/// <summary>
		/// Выполняет действия, определённые обработчиком events.
		/// </summary>
		public override void DoAction()
		{
			// A handler given as null makes DoAction do nothing, with no error.
			if (handler != null)
				handler();
		}

		#endregion
	}
}
