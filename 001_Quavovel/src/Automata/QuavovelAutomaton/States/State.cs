/*
 * Base for the main program's automaton states. Every event handler does nothing by default, so a
 * concrete state overrides only the events it reacts to; BillRecognized accepts by default, and
 * the reboot, door and tilt events act at once. The shared eventSink and data let states hand
 * transitions back to the owning machine and reach the device adapters, the bill acceptor machine
 * and the technical server. The protected helpers bundle common sequences: closing a session,
 * collection with its check and broadcast, simple device calls and reports to the server.
 */
using System;
using System.Reflection;

using QuavovelDeviceInterface;
using EldeLia;
using log4net;

namespace Quavovel.Automata.QuavovelAutomaton.States
{
	/// <summary>
	/// Базовый класс для объектов управления состояниями автомата программы.
	/// </summary>
	internal abstract class State : IQuavovelStateMachine
	{

		protected IEventSink eventSink;
		protected DataModel.StateMachineData data;

		/// <summary>
		/// Both arguments are required; a null for either throws ArgumentNullException before any
		/// field is set.
		/// </summary>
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

		public virtual void Inform()
		{
		}

		public virtual void InterfaceConnected()
		{
		}

		public virtual void BeginSession()
		{
		}

		public virtual void EndSession()
		{
		}

		public virtual void EnableBillAcceptor(string forbiddenNominals)
		{
		}

		public virtual void DisableBillAcceptor()
		{
		}

		public virtual void PrintCheck(string type, string parameters)
		{
		}

		public virtual void CreateRequest(string type, string parameters)
		{
		}

		public virtual void CallSimpleDevice(string name, string parameters)
		{
		}

		public virtual void BillAcceptorInitialized()
		{
		}

		public virtual void BillAcceptorError()
		{
		}

		public virtual void BillAcceptorResolved()
		{
		}

		/// <summary>
		/// Returning true lets every recognized nominal through; a state that must refuse a bill
		/// overrides this.
		/// </summary>
		public virtual bool BillRecognized(int nominal)
		{
			return true;
		}

		public virtual void BillAcceptanceStarted()
		{
		}

		public virtual void BillAccepted(int nominal)
		{
		}

		public virtual void BillReturned()
		{
		}

		public virtual void Collect()
		{
		}

		public virtual void PrinterError(string description)
		{
		}

		public virtual void CheckPrinted()
		{
		}

		public virtual void NoPaper()
		{
		}

		public virtual void LowPaper()
		{
		}

		public virtual void PaymentBufferAvailable()
		{
		}

		public virtual void PauseRequest()
		{
		}

		public virtual void ResumeRequest()
		{
		}

		/// <summary>
		/// By default a reboot request restarts the computer at once; FinalizeSession separately
		/// reboots when data.RebootRequested is set.
		/// </summary>
		public virtual void RebootRequest()
		{
			Reboot();
		}

		public virtual void AcceptCard(int amount)
		{
		}

		public virtual void CardAccepted(string cardId, string operationId)
		{
		}

		public virtual void CardAcceptorError(string message)
		{
		}

		public virtual void CardAuthorizationRequest()
		{
		}

		public virtual void ChargeCard(int amount)
		{
		}

		public virtual void CardCharged(string cardId, string operationId)
		{
		}

		public virtual void CardEnabled(string cardId)
		{
		}

		public virtual void CardValueResponse(string cardId, int result)
		{
		}

		public virtual void GetBalance()
		{
		}
        
		public virtual void CardAcceptorReady()
		{
		}

		public virtual void EjectCard()
		{
		}

		public virtual void GetCard()
		{
		}

		public virtual void PrintReport()
		{
		}

		public virtual void SensorDoorOpen()
		{
			ReportDoorOpen();
		}

		public virtual void SensorTilt()
		{
			ReportTilt();
		}

		public virtual void ResetRequest(IDevice[] devices)
		{
		}

		public virtual void ResetDone(IDevice[] devices)
		{
		}

		public virtual void ResetPrinter()
		{
		}

		public virtual void ResetConnector()
		{
		}

		public virtual void ResetBillAcceptor()
		{
		}

		public virtual void ResetCardAcceptor()
		{
		}

		public virtual void ResetSimpleDevice(string deviceName)
		{
		}

		public virtual void EnableReset(DeviceType deviceType)
		{
		}

		public virtual void DennyReset(DeviceType deviceType)
		{
		}

		public virtual void UnlockDoor()
		{
		}

		/// <summary>
		/// Осуществляет финализацию сеанса.
		/// </summary>
		protected void FinalizeSession()
		{
			// The acceptor is disabled first, so no more bills are taken while the check is closed
			// and the payment reported.
			data.BillAcceptorStateMachine.Disable();
			// The printer is optional: it is null when it failed to initialize.
			if (data.Adapter.Printer != null)
			{
				data.Adapter.Printer.CloseCheck();
			}
			// A zero sum sends no Payment report, so a session with no money inserted leaves no
			// payment on the server.
			if (data.PaymentSum > 0)
			{
				data.Adapter.TechnicalServer.Payment(data.PaymentSum);
			}
			if (data.RebootRequested)
			{
				// Reboot pauses the front end and asks Windows to restart; the flag is cleared
				// only when that call returns.
				Reboot();
				data.RebootRequested = false;
			}
		}

		/// <summary>
		/// Печатает инкассационный чек.
		/// </summary>
		protected void PrintCollectionCheck()
		{
			// The server gets Sum and BillCount as they are before Collect runs below.
			data.Adapter.TechnicalServer.Collection(DomainEnvironment.Instance.Collector.Sum, DomainEnvironment.Instance.Collector.BillCount);
			if (log.IsDebugEnabled)
			{
				log.Debug("Производится печать инкассационного чека.");
			}
			// With no printer there is no check to fill; the collection is counted all the same.
			ICheck collectionCheck = DomainEnvironment.Instance.Collector.Collect(data.Adapter.Printer == null ? null : data.Adapter.Printer.CreateCheck());
			// The collect message is cast after Collect and before printing, so it goes out even
			// when the check is not printed.
			CastCollectionEvent();
			// IsPrinterAvailable is a separate test from Printer being null, so a check may be
			// created and then not printed.
			if (data.IsPrinterAvailable)
			{
				data.Adapter.Printer.Print(collectionCheck);
			}
			else
			{
				if (log.IsWarnEnabled)
				{
					log.Warn("Невозможно произвести печать инкассационного чека из-за ошибки принтера.");
				}
			}
		}

		/// <summary>
		/// Вызывает простое устройство.
		/// </summary>
		/// <param name="deviceName">Отображаемое имя устройства.</param>
		/// <param name="message">Сообщение, посылаемое устройству.</param>
		protected void DoCallSimpleDevice(string deviceName, string message)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Вызов простого устройства  " + deviceName + " с параметрами " + message + ".");
			}
			try
			{
				data.Adapter.SimpleDevicesAdapter.Call(deviceName, message);
			}
			catch(ArgumentException ex)
			{
				log.Error("Ошибка работы с простым устройством " + deviceName + ".", ex);
				data.Adapter.FrontEnd.SettingsError(ex.Message);
				data.Adapter.FrontEnd.Pause(data.IsPrinterAvailable);
			}
		}

		/// <summary>
		/// Формирует отчет для терминального сервера о заканчивающейся на принтере бумаге.
		/// </summary>
		protected void ReportLowPaper()
		{
			data.Adapter.TechnicalServer.LowPaper();
		}

		/// <summary>
		/// Формирует отчет для терминального сервера о закончившейся бумаге.
		/// </summary>
		protected void ReportNoPaper()
		{
			data.Adapter.TechnicalServer.NoPaper();
		}

		/// <summary>
		/// Формирует отчет для терминального сервера о возможных проблемах с принтером.
		/// </summary>
		protected void ReportPrinterError()
		{
			data.Adapter.TechnicalServer.PrinterError();
		}

		/// <summary>
		/// Формирует отчет для терминального сервера о степени наполненности купюроприемника.
		/// </summary>
		protected void ReportCashBoxFullness()
		{
			// Fullness is in whole percent by integer division: with CashBoxCapacity 2000 the
			// delimiter is 20, and 250 bills give percent 12.
			int delimiter = DomainEnvironment.Instance.Settings.CashBoxCapacity / 100;
			byte percent = (byte)(DomainEnvironment.Instance.Collector.BillCount / delimiter);
			// The debug line appears only at exact percent steps: 260 bills (260 % 20 == 0) log 13
			// %, while 250 bills log nothing.
			if ((DomainEnvironment.Instance.Collector.BillCount % delimiter == 0) && log.IsDebugEnabled)
			{
				log.Debug("Заполнение купюроприемника " + percent + " %.");
			}
			try
			{
				data.Adapter.TechnicalServer.CashBoxState(percent, Convert.ToUInt32(DomainEnvironment.Instance.Collector.Sum), Convert.ToUInt32(DomainEnvironment.Instance.Collector.BillCount));
			}
			catch (OverflowException ex)
			{
				log.Error("Количество купюр или сумма в купюроприемнике меньше нуля, апсурд!", ex);
			}
		}

		/// <summary>
		/// Сообщает серверу о включении.
		/// </summary>
		protected void ReportEnabled()
		{
			data.Adapter.TechnicalServer.Enabled();
		}

		/// <summary>
		/// Сообщает серверу о выключении.
		/// </summary>
		protected void ReportDisabled()
		{
			data.Adapter.TechnicalServer.Disabled();
		}

		/// <summary>
		/// Сообщает серверу об открытии двери.
		/// </summary>
		protected void ReportDoorOpen()
		{
			data.Adapter.TechnicalServer.DoorOpen();
		}

		/// <summary>
		/// Сообщает серверу о наклоне терминала.
		/// </summary>
		protected void ReportTilt()
		{
			data.Adapter.TechnicalServer.Tilt();
		}

		/// <summary>
		/// Формирует и рассылает сообщение о печати инкассационного чека.
		/// </summary>
		protected void CastCollectionEvent()
		{
			// A fresh local environment carries the collection parameters to the "collect"
			// message.
			MessageMapping.MessageEnvironment environment = data.Adapter.MessageMappingAdapter.CreateLocalEnvironment();
			environment["CollectionParameters"] = DomainEnvironment.Instance.Collector.LastCollectionParameters;
			data.Adapter.MessageMappingAdapter.CastMessage("collect", environment);
		}

		/// <summary>
		/// Печатает отчет.
		/// </summary>
		protected void DoPrintReport()
		{
			// Without an available printer the report request is dropped silently.
			if (data.IsPrinterAvailable)
			{
				data.Adapter.Printer.PrintReport();
			}
		}

		/// <summary>
		/// Перезагружает компьютер.
		/// </summary>
		protected void Reboot()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполнение перезагрузки");
			}
			// The front end is paused first, with the printer state passed along, before Windows
			// is asked to restart.
			data.Adapter.FrontEnd.Pause(data.IsPrinterAvailable);

			WindowsController.ExitWindows(RestartOptions.Reboot, true);
		}

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	}
}
