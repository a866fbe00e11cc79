/*
 * Drives the main machine's start-up. Initialize pauses the front end, sets which devices the
 * switcher may reset, connects the connector and starts the bill acceptor machine, whose outcome
 * comes back as BillAcceptorInitialized or BillAcceptorError. On success, provided the payment
 * server is available, it resumes the front end, sends cash-box figures from the collector to the
 * technical server, powers up the card acceptor and reports enabled. Failures and reset requests
 * are kept as flags in the shared ErrorRegister.
 */
using System;
using QuavovelDeviceInterface;
using log4net;
using Quavovel.Automata.QuavovelAutomaton.DataModel;

namespace Quavovel.Automata.QuavovelAutomaton.States
{
    class InitialState : State
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public InitialState(IEventSink eventSink, StateMachineData data)
            : base(eventSink, data)
        {
        }

        #region Общедоступные события

        public static readonly MachineEvent billAcceptorInitializedEvent = new MachineEvent("billAcceptorInitialized");

        public static readonly MachineEvent billAcceptorErrorEvent = new MachineEvent("billAcceptorError");

        public static readonly MachineEvent connectorErrorEvent = new MachineEvent("connectorError");

        public static readonly MachineEvent resetDeviceRequestEvent = new MachineEvent("resetDeviceRequestEvent");

        #endregion Общедоступные события

        #region Действия перехода

        public override void Initialize()
        {
            data.Adapter.FrontEnd.Pause(data.IsPrinterAvailable);
            // During start-up only the payment server may be reset. Bill acceptor resets stay
            // denied until ResetRequest allows them.
            data.Adapter.Switcher.AllowReset(DeviceType.PaymentServer);
            data.Adapter.Switcher.DenyReset(DeviceType.BillAcceptor);
            data.Adapter.Connector.Connect();
            data.BillAcceptorStateMachine.Initialize();
        }

        public override void BillAcceptorInitialized()
        {
            // If the payment server is unavailable, start-up stops here with the front end still
            // paused and the buffer-full flag set. PaymentBufferAvailable later only clears that
            // flag.
            if (data.Adapter.PaymentServer.Available == false)
            {
                eventSink.CastEvent(connectorErrorEvent);
                data.ErrorRegister.IsPaymentServerBufferFull = true;
                return;
            }

            eventSink.CastEvent(billAcceptorInitializedEvent);
            data.Adapter.FrontEnd.Resume(data.IsPrinterAvailable);
            // Integer division: a capacity of 1000 gives 10, and 45 bills in the collector then
            // give billsToPower 4. The capacity must be at least 100 so the next divisor is not
            // zero.
            Int32 pulsesPerBill = DomainEnvironment.Instance.Settings.CashBoxCapacity / 100;
            Byte billsToPower = (Byte)(DomainEnvironment.Instance.Collector.BillCount / pulsesPerBill);
            UInt32 billsValueInCashBox = Convert.ToUInt32(DomainEnvironment.Instance.Collector.Sum);
            UInt32 currentBillCount = Convert.ToUInt32(DomainEnvironment.Instance.Collector.BillCount);
            data.Adapter.TechnicalServer.InitializeParameters(
                false,
                false,
                false,
                false,
                false,
                false,
                billsToPower,
                billsValueInCashBox,
                currentBillCount,
                true);
            data.Adapter.CardAcceptor.PowerUp();
            // Reported only after the technical server and the card acceptor have been set up.
            ReportEnabled();
        }

        public override void ResetRequest(IDevice[] devices)
        {
            // Only flags the request and lets the switcher reset the bill acceptor. The devices
            // array is not used here.
            data.ErrorRegister.IsResetRequested = true;
            eventSink.CastEvent(resetDeviceRequestEvent);
            data.Adapter.Switcher.AllowReset(DeviceType.BillAcceptor);
        }

        public override void BillAcceptorError()
        {
            if (log.IsDebugEnabled)
                log.Debug("Ошибка купюроприемника.");
            eventSink.CastEvent(billAcceptorErrorEvent);
            // The buffer flag mirrors the payment server's current availability, so this error can
            // also clear a flag set earlier.
            data.ErrorRegister.IsPaymentServerBufferFull = !data.Adapter.PaymentServer.Available;
            data.ErrorRegister.IsBillAcceptorError = true;
        }

        public override void PaymentBufferAvailable()
        {
            data.ErrorRegister.IsPaymentServerBufferFull = false;
        }

        #endregion Действия перехода
    }
}
