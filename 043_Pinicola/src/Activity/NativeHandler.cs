/*
 * Handler that holds a list of actions and runs them in the order they were added. An exception
 * from one action propagates and stops the actions after it.
 */
using System.Collections;

using Pinicola.Activity.Actions;
 
namespace Pinicola.Activity
{
	public class NativeHandler : Handler
	{
		#region Объявления переменных

		private ArrayList actions;

		#endregion // Объявления переменных

		#region Конструкторы

		public NativeHandler(string name, string eventName) : base(name, eventName)
		{
			actions = new ArrayList();
		}

		#endregion // Конструкторы

		#region Открытые методы

		public override void DoAction()
		{
			foreach (Action action in actions)
			{
				action.DoAction();	
			}
		}

		public void AddAction(Action action)
		{
			actions.Add(action);
		}

		#endregion // Открытые методы

	}
}
