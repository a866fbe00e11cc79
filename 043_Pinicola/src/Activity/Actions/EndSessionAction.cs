/*
 * Calls EndSession on the application's Pinicola interface each time a handler runs this action.
 */
using System.Reflection;
using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Класс действия, вызывающего метод EndSession() COM-объекта Pinicola.
	/// </summary>
	internal class EndSessionAction : Action
	{
		private static readonly ILog log = 
			LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		public EndSessionAction()
		{
		}

		#region implemented abstract members of Action

		public override void DoAction()
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Выполняется действие EndSession." );

			Manager.Instance.PinicolaInterface.EndSession();
		}

		#endregion
	}
}
