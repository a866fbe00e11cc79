/*
 * Passes on every Change of each added Variable through its own Change event, with the changed
 * variable; Clear unsubscribes from all of them and forgets them.
 */
using System.Collections;

namespace Pinicola.Activity.Variables.Infrastructure
{
	/// <summary>
	/// Следит за набором переменных и сообщает об изменении любой из них.
	/// </summary>
	public class VariablesWatcher
	{
		private ArrayList variables = new ArrayList();

		public event VariableChangeHandler Change;

		public void Add(Variable variable)
		{
			variables.Add(variable);
			// A variable added twice is subscribed twice, so each of its changes is reported
			// twice, and Clear removes both subscriptions.
			variable.Change += new VariableChangeHandler(OnVariableChange);
		}

		public void Clear()
		{
			foreach(Variable variable in variables)
				variable.Change -= new VariableChangeHandler(OnVariableChange);
			variables.Clear();
		}

		private void OnVariableChange(Variable variable)
		{
			// With no subscribers, the change is dropped.
			if(Change != null)
				Change(variable);
		}
	}
}
