using System;
using System.Reflection;

using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие активизации купюроприемника.
	/// </summary>
	internal class EnableBillAcceptorAction : Action
	{
		#region Поля

		/// <summary>
		/// Отладочны логгер.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Исключаемые из приема номиналы купюр.
		/// </summary>
		private string forbiddenNominals;

		#endregion Поля
		
		/// <summary>
		/// Конструктор действия EnableBillAcceptorAction, который активизирует купюроприемник.
		/// </summary>
		/// <param name="forbiddenNominals">Исключаемые из приема номиналы купюр.</param>
		public EnableBillAcceptorAction(string forbiddenNominals)
		{
			this.forbiddenNominals = forbiddenNominals;
		}

		#region Методы

		/// <summary>
		/// Выполнение действия.
		/// </summary>
		public override void DoAction() 
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие EnableBillAcceptorAction.");
			}

			// Tokens are replaced on every run, not in the constructor, so the refused banknote
			// values follow the variables as they stand at the moment the action fires.
			string forbiddenNominals = Manager.Instance.VariableManager.ReplaceTokens(this.forbiddenNominals);
			Manager.Instance.PinicolaInterface.EnableBillAcceptor(forbiddenNominals);
		}

		#endregion Методы
	}
}
