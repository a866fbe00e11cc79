using System;
using System.Collections;
using System.Reflection;

using log4net;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
	/// <summary>
	/// Базовый класс для объектов управления состояниями автомата купюроприемника.
	/// </summary>
	internal abstract class State : IBillAcceptorStateMachine
	{

		protected IEventSink eventSink;
		protected DataModel.StateMachineData data;

		protected State(IEventSink eventSink, DataModel.StateMachineData data)
		{
			if (eventSink == null || data == null)
			{
				throw new ArgumentNullException();
			}
			this.eventSink = eventSink;
			this.data = data;
		}

		public virtual void Initialize()
		{
		}

		public virtual void Enable(string forbiddenNominals)
		{
		}

		public virtual void Disable()
		{
		}

		public virtual void Enabled()
		{
		}

		public virtual void ReturnDone()
		{
		}

		public virtual void Disabled()
		{
		}

		public virtual void BillAccepted(int nominal)
		{
		}

		public virtual void InitializationError(string description)
		{
		}

		public virtual void DeviceUnavailableError(string description)
		{
		}

		public virtual void BillJamError()
		{
		}

		public virtual void StackerOpenError()
		{
		}

		public virtual void HardwareError(string description)
		{
		}

		public virtual void FailureError(string description)
		{
		}

		public virtual void StackDone()
		{
		}

		public virtual void StackerFullError()
		{
		}

		/// <summary>
		/// Устанавливает неразрешенные номиналы купюр.
		/// </summary>
		/// <param name="forbiddenNominals">Список запрещенных номиналов, разделенных ';'.</param>
		protected void SetForbiddenNominals(string forbiddenNominals)
		{
			Hashtable table = new Hashtable();

			// Split throws NullReferenceException if forbiddenNominals is null.
			foreach(string nominal in forbiddenNominals.Split(';'))
			{
				table[nominal] = true;
			}

			// The whole table is replaced, so nominals forbidden earlier are not kept.
			data.ForbiddenNominals = table;
		}

		/// <summary>
		/// Формирует отчет для терминального сервера о проблемах с купюроприемником.
		/// </summary>
		protected void ReportBillAcceptorError()
		{
			data.Adapter.TechnicalServer.CashBoxError();
		}

		/// <summary>
		/// Сообщает серверу об открытии купюроприемника.
		/// </summary>
		protected void ReportCashBoxOpened()
		{
			data.Adapter.TechnicalServer.CashBoxOpened();
		}

		/// <summary>
		/// Сообщает серверу о закрытии купюроприемника.
		/// </summary>
		protected void ReportCashBoxClosed()
		{
			data.Adapter.TechnicalServer.CashBoxClosed();
		}

		/// <summary>
		/// Сообщает серверу о заполнении купюроприемника.
		/// </summary>
		protected void ReportCashBoxFull()
		{
			data.Adapter.TechnicalServer.CashBoxFull();
		}

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	}
}
