using System.Reflection;
using log4net;
using Quavovel.Automata.QuavovelAutomaton;
using Quavovel.Automata.QuavovelAutomaton.States;
using Quavovel.Automata.QuavovelAutomaton.DataModel;

namespace Quavovel.Automata.QuavovelAutomaton.States
{
	/// <summary>
	/// AwaitingState - состояние автомата в ожидании задания от кассира.
	/// </summary>
	internal class AwaitingState : State
	{		
		#region variables

		/// <summary>
		/// Logger для диагностики.
		/// </summary>
		private static readonly ILog log = LogManager
			.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		#endregion

		#region Static fields (events)
		public static readonly MachineEvent sessionStartedEvent = new MachineEvent("sessionStarted");
		public static readonly MachineEvent billAcceptorErrorEvent = new MachineEvent("billAcceptorError");
		public static readonly MachineEvent pauseRequestEvent = new MachineEvent("pauseRequest");
		public static readonly MachineEvent getCardEvent = new MachineEvent("getCardEvent");

		public static readonly MachineEvent resetDeviceRequestEvent = new MachineEvent("resetDeviceRequestEvent");
		#endregion


		#region Constructor
		/// <summary>
		/// Создает новый экземпляр класса AwaitingState.
		/// </summary>
		public AwaitingState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{
		}
		#endregion
		#region State members

		#region Request from GUI
		public override void EjectCard()
		{
			data.Adapter.CardAcceptor.EjectCard();
		}

		public override void GetCard()
		{
			eventSink.CastEvent(getCardEvent);
			data.Adapter.CardAcceptor.GetCard();
		}
		/// <summary>
		/// A sum left over from an earlier payment is not carried into the new session.
		/// </summary>
		public override void BeginSession()
		{
			// Сигнализируем о смене состояния
			eventSink.CastEvent(sessionStartedEvent);

			// Обнуляем последнюю полученную сумму
			data.PaymentSum = 0;
		}

		public override void CallSimpleDevice(string deviceName, string message)
		{
			DoCallSimpleDevice(deviceName, message);
		}

		#endregion
		#region Reply from bill accepter

		/// <summary>
		/// The error is kept in ErrorRegister, and the screen is paused with the current printer
		/// availability before the dispatcher is told.
		/// </summary>
		public override void BillAcceptorError()
		{
			// Сигнализируем о смене состояния
			eventSink.CastEvent(billAcceptorErrorEvent);

			// Запоминаем ошибку
			data.ErrorRegister.IsBillAcceptorError = true;

			// Немедленно останавливаем прием новых запросов
			data.Adapter.FrontEnd.Pause(data.IsPrinterAvailable);

			// Сообщаем в диспетчер
			ReportDisabled();
		}

		/// <summary>
		/// With no printer, only a warning is logged and nothing is reported to the interface or
		/// dispatcher.
		/// </summary>
		public override void Inform()
		{
			if (log.IsDebugEnabled) log.Debug("Производится печать информационного чека.");

			if(data.IsPrinterAvailable)
			{
				EldeLia.ICheck printCheck = DomainEnvironment.Instance.Collector.GetInformation
					(data.Adapter.Printer.CreateCheck());

				// Печатаем чек
				data.Adapter.Printer.Print(printCheck);
			}
			else
				if (log.IsWarnEnabled) log.Warn("Невозможно произвести печать информационного чека из-за ошибки принтера.");
					
		}

		/// <summary>
		/// The collection receipt is printed before the cash box fullness is reported.
		/// </summary>
		public override void Collect()
		{
			PrintCollectionCheck();
			ReportCashBoxFullness();
		}

		#endregion
		#region Reply from printer
		public override void CheckPrinted()
		{
			if (log.IsDebugEnabled) log.Debug("Чек напечатан.");
		}

		/// <summary>
		/// Nothing in this state sets IsPrinterAvailable back to true, so later Pause, Resume and
		/// Inform calls see the printer as unavailable.
		/// </summary>
		public override void PrinterError(string description)
		{
			if (log.IsDebugEnabled) log.Debug("Ошибка принтера: " + description + ".");

			// Устанавливаем, что принтер недоступен, т.к. мы находимся в не рабочем состоянии
			data.IsPrinterAvailable = false;

			// Сообщаем об ошибке в инетфейс.
			data.Adapter.FrontEnd.PrinterError();

			// Сообщаем в диспетчер
			ReportPrinterError();
		}

		/// <summary>
		/// Out of paper is handled like a printer error, except that the dispatcher gets a no-paper
		/// report.
		/// </summary>
		public override void NoPaper()
		{
			if (log.IsDebugEnabled) log.Debug("В принтере кончилась бумага.");

			// Устанавливаем, что принтер недоступен, т.к. мы находимся в не рабочем состоянии
			data.IsPrinterAvailable = false;

			// Сообщаем об ошибке в инетфейс.
			data.Adapter.FrontEnd.PrinterError();

			// Сообщаем в диспетчер
			ReportNoPaper();
		}

		/// <summary>
		/// Low paper leaves the printer available and the screen untouched.
		/// </summary>
		public override void LowPaper()
		{
			if (log.IsDebugEnabled) log.Debug("В принтере осталось мало бумаги.");

			// Сообщаем в диспетчер
			ReportLowPaper();
		}
		#endregion
		#region Reply from interface

		/// <summary>
		/// The screen is resumed and the dispatcher told before the card acceptor is powered up.
		/// </summary>
		public override void InterfaceConnected()
		{
			if (log.IsDebugEnabled) log.Debug("Подключение интерфейса.");

			// Разрешаем работу интерфейса.
			data.Adapter.FrontEnd.Resume(data.IsPrinterAvailable);

			// Сообщаем в диспетчер
			ReportEnabled();

			// Включаем CardAcceptor
			data.Adapter.CardAcceptor.PowerUp();
		}
		
		/// <summary>
		/// The screen is stopped before anything else, and the pause event is cast last.
		/// </summary>
		public override void PauseRequest()
		{
			// Немедленно останавливаем прием новых запросов
			data.Adapter.FrontEnd.Pause(data.IsPrinterAvailable);

			// Запоминаем, что была приостановлена работа
			data.ErrorRegister.IsPauseRequested = true;

			// Сообщаем в диспетчер
			ReportDisabled();

			eventSink.CastEvent(pauseRequestEvent);
		}

		public override void PrintReport()
		{
			DoPrintReport();
		}
		#endregion
		#region Reply from cardAcceptor
		public override void CardAcceptorReady()
		{
			
			if (log.IsDebugEnabled) log.Debug("CardAcceptor готов к работе");

			// отрапортовать прошивке о готовности
			data.Adapter.FrontEnd.CardAcceptorReady();
		}

		public override void CardAcceptorError(string message)
		{
			log.Warn("Ошибка картоприемника: "+ message +".");
			data.Adapter.FrontEnd.CardAcceptorError(message);
		}
		#endregion

		/// <summary>
		/// The reset flag is set before the event is cast and the switcher is asked, so an
		/// interface disconnect during the reset can still be reported.
		/// </summary>
		public override void ResetRequest(QuavovelDeviceInterface.IDevice[] devices)
		{
			//запомнить, что делаем сброс, вдруг отключится интерфейс
			//чтобы отчитаться, когда выключится интерфейс
			data.ErrorRegister.IsResetRequested = true;

			//отсигналить, что упали сюда
			eventSink.CastEvent(resetDeviceRequestEvent);

			data.Adapter.Switcher.AllowReset(QuavovelDeviceInterface.DeviceType.All);
		}

		#endregion

	}
}
