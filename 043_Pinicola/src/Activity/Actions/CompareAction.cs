/*
 * Sets a named variable to "true" or "false" depending on whether a regular expression matches a
 * string. The pattern, the input and the variable name are stored as raw text and resolved through
 * the variable manager's token replacement on every run. The result is written back with
 * UpdateVariable.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Summary description for CompareAction.
	/// </summary>
	internal class CompareAction : Action
	{
		private static readonly ILog log = 
			LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Unresolved text. Each may contain tokens that are replaced only when DoAction runs, so
		/// the values can change between runs.
		/// </summary>
		string template;
		string val;
		string variable;

		public CompareAction( string template, string val, string variable )
		{
			this.template	= template;
			this.val		= val;
			this.variable	= variable;
		}

		#region implemented abstract members of Action

		public override void DoAction()
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Выполнение действия CompareAction." );
			
			// Читаем шаблон.
			string	template	= 
				Manager.Instance.VariableManager.ReplaceTokens( this.template );

			// Подставляем значения переменных.
			string	val			=
				Manager.Instance.VariableManager.ReplaceTokens( this.val );

			// Читаем имя переменной.
			string	variable	=
				Manager.Instance.VariableManager.ReplaceTokens( this.variable );

			try
			{
				// An invalid pattern makes the Regex constructor throw ArgumentException, which
				// the catch below wraps in ExecutionException.
				Regex regExp = new Regex( template );

				Variables.Variable var = Manager.Instance.VariableManager.GetVariable( variable );

				// Если выражение соответствует строке, то var = 'true'.
				// В противном случае - 'false'.
				if ( regExp.IsMatch( val ) )
					var.FromString( "true" );
				else
					var.FromString( "false" );

				Manager.Instance.VariableManager.UpdateVariable( var );
			}
			catch ( System.ArgumentException ae )
			{
				string message = "Ошибка парсинга регулярного выражения.";
				log.Error( message, ae );
				throw new ExecutionException( message, ae );
			}
		}
		#endregion
	}
}
