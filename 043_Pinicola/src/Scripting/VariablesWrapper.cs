/*
 * Gives scripts access to variables held by Manager.Instance.VariableManager. The Create methods
 * add a string, integer or decimal variable only after CheckNotExists confirms the name is free.
 * Reads and writes look the variable up by name and turn a MissingVariableException into an
 * ArgumentException that keeps the original as its inner exception.
 */
using System;
using Pinicola.Parsing.DataModel;
using Pinicola.Activity.Variables;
using Pinicola.Activity;

namespace Pinicola.Scripting
{
	public class VariablesWrapper
	{
		public VariablesWrapper()
		{
		}

		/// <summary>
		/// Both accessors go through GetValue and SetValue, so a missing name fails the same way
		/// either way.
		/// </summary>
		public object this[string name]
		{
			get{ return GetValue(name); }
			set{ SetValue(name, value); }
		}

		public void CreateString(string name, string defaultValue)
		{
			// Checking first makes a duplicate name fail with this wrapper's own
			// ArgumentException.
			CheckNotExists(name);

			Manager.Instance.VariableManager.Add(
				new StringVariable(name, defaultValue));
		}

		public void CreateInteger(string name, int defaultValue)
		{
			CheckNotExists(name);

			Manager.Instance.VariableManager.Add(
				new IntegerVariable(name, defaultValue));
		}

		public void CreateDecimal(string name, decimal defaultValue)
		{
			CheckNotExists(name);

			Manager.Instance.VariableManager.Add(
				new DecimalVariable(name, defaultValue));
		}

		public object GetValue(string name)
		{
			try
			{
				Variable var = Manager.Instance.VariableManager.GetVariable(name);

				return var.Value;
			}
			catch( MissingVariableException ex )
			{
				throw new ArgumentException("Переменной с именем '" + name + "' не существует.", "name", ex);
			}
		}

		public void SetValue(string name, object val)
		{
			try
			{
				Variable var = Manager.Instance.VariableManager.GetVariable(name);
				// The write goes through the Value setter of whatever Variable type is stored
				// under the name.
				var.Value = val;
			}
			catch( MissingVariableException ex )
			{
				throw new ArgumentException("Переменной с именем '" + name + "' не существует.", "name", ex);
			}
		}

		/// <summary>
		/// Throws when the name is already taken and returns silently otherwise.
		/// </summary>
		private void CheckNotExists(string name)
		{
			if( Manager.Instance.VariableManager.Exists(name) )
			{
				throw new ArgumentException(
					"Переменная с именем '" + name + "' уже существует.", "name");
			}
		}
	}
}
