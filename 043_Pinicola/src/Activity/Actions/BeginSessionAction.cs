using System;
using System.Reflection;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие, начинающее сеанс.
	/// </summary>
	internal class BeginSessionAction : Action
	{
		/// <summary>
		/// Объект, предоставляющий информацию для конфигурирования и журналирования.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Инициализирует экземпляр класса BeginSessionAction.
		/// </summary>
		public BeginSessionAction()
		{
		}

		/// <summary>
		/// Выполняет действие.
		/// </summary>
		public override void DoAction()
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие BeginSession.");
			}

			// No check or state is kept here; the call goes straight to the interface each time
			// the action runs.
			Manager.Instance.PinicolaInterface.BeginSession();
		}
	}
}
