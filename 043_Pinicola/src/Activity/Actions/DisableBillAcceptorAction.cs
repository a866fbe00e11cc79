using System.Reflection;

using log4net;
using Pinicola.Activity.Variables;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Класс, описывающий действие блокирования купюроприемника.
	/// </summary>
	internal class DisableBillAcceptorAction : Action
	{
		/// <summary>
		/// Объект для ведения логгирования.
		/// </summary>
		private static readonly ILog log =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Конструктор.
		/// </summary>
		public DisableBillAcceptorAction()
		{
		}

		/// <summary>
		/// Выполнение действия.
		/// </summary>
		public override void DoAction()
		{
			if( log.IsDebugEnabled )
			{
				log.Debug("Выполняется действие DisableBillAcceptorAction.");
			}

			// The request is passed straight on. The action keeps no state and makes no checks, so
			// running it several times issues the same call each time.
			Manager.Instance.PinicolaInterface.DisableBillAcceptor();
		}
	}
}
