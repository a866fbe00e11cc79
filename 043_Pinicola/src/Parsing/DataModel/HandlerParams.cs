/*
 * Collects a handler's name, its event name and an ordered list of actions while the handler's
 * markup is parsed. Clear resets both strings to empty and puts a new ArrayList in place of the
 * old one, so a list already taken from Actions keeps its contents.
 */
using System;
using System.Collections;
using Pinicola.Activity.Actions;
using Action = Pinicola.Activity.Actions.Action;


namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Summary description for HandlerParams.
	/// </summary>
	internal class HandlerParams
	{
		#region Fields

		private string name;
		private string eventName;
		private ArrayList actions;

		#endregion

		#region Constructor

		public HandlerParams()
		{
			Clear();
		}

		#endregion

		#region Properties

		public string Name
		{
			get { return name; }

			set { name = value; }
		}

		public string EventName
		{
			get { return eventName; }

			set { eventName = value; }
		}

		public ArrayList Actions
		{
			get { return actions; }
		}
		
		#endregion

		/// <summary>
		/// Actions are kept in the order they were added.
		/// </summary>
		public void AddAction(Action action)
		{
			actions.Add(action);
		}

		public void Clear()
		{
			name = String.Empty;
			eventName = String.Empty;
			actions = new ArrayList();
		}
	}
}
