/*
 * Collects a condition string and separate action arrays for the true and false branches of an if
 * construct. Each Add call puts a copy one element longer in place of the branch array, so an
 * array returned earlier by TrueActions or FalseActions keeps its old length. Clear resets the
 * condition to empty and both arrays to zero length.
 */
using System;
using Pinicola.Activity.Actions;
using Action = Pinicola.Activity.Actions.Action;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Summary description for IfParams.
	/// </summary>
	internal class IfParams
	{
		private string condition;
		private Action[] trueActions;
		private Action[] falseActions;

		#region Constructors & Destructor

		public IfParams()
		{
			Clear();
		}

		#endregion

		#region Properties

		public string Condition
		{
			get { return condition; }

			set { condition = value; }
		}

		public Action[] TrueActions
		{
			get { return trueActions; }
		}

		public Action[] FalseActions
		{
			get { return falseActions; }
		}

		#endregion

		public void AddTrueAction(Action action)
		{
			trueActions = AddToArray(trueActions, action);
		}

		public void AddFalseAction(Action action)
		{
			falseActions = AddToArray(falseActions, action);
		}

		public void Clear()
		{
			condition = String.Empty;
			trueActions = new Action[0];
			falseActions = new Action[0];
		}

		/// <summary>
		/// Example: a 2-element dest becomes a new 3-element array holding the old two items, with
		/// target last. dest must not be null, and the constructor's call to Clear ensures that.
		/// </summary>
		private Action[] AddToArray(Action[] dest, Action target)
		{
			Action[] old = dest;
			dest = new Action[dest.Length + 1];
			Array.Copy(old, 0, dest, 0, old.Length);
			dest[dest.Length - 1] = target;

			return dest;
		}
	}
}
