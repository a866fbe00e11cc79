using System.Collections.Generic;
using System.Threading;
using DraroVan.Automata.ConnectorAutomaton;
using DraroVan.Automata.AcceptorAutomaton;
using DraroVan.Automata.StackerAutomaton;
using DraroVan.Automata.DorriTiaAutomaton.States;
using DraroVan.Adapters;

namespace DraroVan.Automata.DorriTiaAutomaton
{
    /// <summary>
    /// Автомат состояний верхнего уровня (через него взаимодействуют автоматы всех уровней).
    /// </summary>
    internal class DorriTiaStateMachine : StateMachineBase, IDorriTiaStateMachine
    {
        #region Fields

        /// <summary>
        /// Every Safe* wrapper holds this mutex through a MutexLock while its input runs. The plain
        /// input methods take no lock.
        /// </summary>
        private Mutex mutex = new Mutex();

        private State initialState = null;

        private State powerUpState = null;

        private State powerUpWithBillInAcceptorState = null;

        private State powerUpWithBillInStackerState = null;

        private State disableState = null;

        private State enableState = null;

        private State stackingState = null;

        private State errorState = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Создание экземпляра конечного автомата.
        /// </summary>
        /// <param name="caster">Экземпляр диспетчера событий купюроприемника</param>
        public DorriTiaStateMachine(Caster caster)
        {
            // Иницализация состояний.
            InitializeStates();

            // Добавления переходов.
            AddEdges();

            // Инициализация данных.
            InitializeData(caster);
        } // End constructor.

        /// <summary>
        /// Must run before AddEdges, because the states are the Hashtable keys there and a null key
        /// makes Hashtable throw. Every state shares this instance as its event sink, along with
        /// the same data object.
        /// </summary>
        private void InitializeStates()
        {
            initialState = new InitialState(this, data);
            powerUpState = new PowerUpState(this, data);
            powerUpWithBillInAcceptorState = new PowerUpWithBillInAcceptorState(this, data);
            powerUpWithBillInStackerState = new PowerUpWithBillInStackerState(this, data);
            disableState = new DisableState(this, data);
            enableState = new EnableState(this, data);
            stackingState = new StackingState(this, data);
            errorState = new ErrorState(this, data);

            // The machine starts in the initial state. Only power-up, disabled status, port-open,
            // transport and stacker errors lead out of it.
            currentState = initialState;
        } // End InitializeStates method.

        /// <summary>
        /// Any event not listed for the current state makes CastEvent throw IllegalStateException.
        /// A new event therefore needs an edge here in every state that can receive it, and each
        /// state and event pair may appear only once.
        /// </summary>
        private void AddEdges()
        {
            // Initial State
            AddEdge(initialState, InitialState.powerUpReceivedEvent, powerUpState);
            AddEdge(initialState, InitialState.powerUpWithBillInAcceptorReceivedEvent, powerUpWithBillInAcceptorState);
            AddEdge(initialState, InitialState.powerUpWithBillInStackerReceivedEvent, powerUpWithBillInStackerState);
            AddEdge(initialState, State.disabledReceivedEvent, disableState);
            AddEdge(initialState, InitialState.openPortErrorEvent, errorState);
            AddEdge(initialState, State.transportCommandErrorEvent, errorState);
            AddEdge(initialState, State.stackerOpentEvent, errorState);
			AddEdge(initialState, InitialState.stackerFullReceivedEvent, errorState);
            AddEdge(initialState, State.failureReceivedEvent, errorState);

            // PowerUpState
            AddEdge(powerUpState, State.disabledReceivedEvent, disableState);
            AddEdge(powerUpState, State.transportCommandErrorEvent, errorState);
            AddEdge(powerUpState, State.failureReceivedEvent, errorState);
            AddEdge(powerUpState, State.stackerOpentEvent, errorState);

            // PowerUpWithBillInAcceptorState
            AddEdge(powerUpWithBillInAcceptorState, State.disabledReceivedEvent, disableState);
            AddEdge(powerUpWithBillInAcceptorState, State.transportCommandErrorEvent, errorState);
            AddEdge(powerUpWithBillInAcceptorState, PowerUpWithBillInAcceptorState.jamInAcceptorEvent, errorState);
            AddEdge(powerUpWithBillInAcceptorState, State.failureReceivedEvent, errorState);
            AddEdge(powerUpWithBillInAcceptorState, State.stackerOpentEvent, errorState);

            // PowerUpWithBillInStackerState
            AddEdge(powerUpWithBillInStackerState, State.disabledReceivedEvent, disableState);
            AddEdge(powerUpWithBillInStackerState, State.transportCommandErrorEvent, errorState);
            AddEdge(powerUpWithBillInStackerState, State.failureReceivedEvent, errorState);
            AddEdge(powerUpWithBillInStackerState, State.stackerOpentEvent, errorState);

            // DisableState
            AddEdge(disableState, DisableState.enabledReceivedEvent, enableState);
            AddEdge(disableState, State.transportCommandErrorEvent, errorState);
			// Escrow while disabled leads to the enabled state, the same target as an enabled
			// status.
			AddEdge(disableState, DisableState.escrowReceivedEvent, enableState);
			AddEdge(disableState, State.stackerOpentEvent, errorState);
			AddEdge(disableState, State.failureReceivedEvent, errorState);
				
			// EnableState
            AddEdge(enableState, State.disabledReceivedEvent, disableState);
            AddEdge(enableState, EnableState.stackReceivedEvent, stackingState);
            AddEdge(enableState, State.stackerOpentEvent, errorState);
            AddEdge(enableState, EnableState.jamInAcceptorReceivedEvent, errorState);
            AddEdge(enableState, State.transportCommandErrorEvent, errorState);
            AddEdge(enableState, EnableState.stackerFullReceivedEvent, errorState);
            AddEdge(enableState, State.failureReceivedEvent, errorState);

            // StackingState
            AddEdge(stackingState, StackingState.stackedEvent, enableState);
			AddEdge(stackingState, StackingState.stackerFullEvent, errorState);
            AddEdge(stackingState, State.stackerOpentEvent, errorState);
            AddEdge(stackingState, StackingState.jamInStackerEvent, errorState);
            // Stacking returns to the enabled state either on the stacked event or on a fresh
            // enabled status.
            AddEdge(stackingState, StackingState.enabledReceivedEvent, enableState);
            AddEdge(stackingState, State.transportCommandErrorEvent, errorState);
            AddEdge(stackingState, State.failureReceivedEvent, errorState);

            // ErrorState
            AddEdge(errorState, State.disabledReceivedEvent, disableState);
            AddEdge(errorState, State.stackerOpentEvent, errorState);
            AddEdge(errorState, State.failureReceivedEvent, errorState);
            AddEdge(errorState, State.transportCommandErrorEvent, errorState);
        } // End AddEdges method

        /// <summary>
        /// Runs after the states and edges exist, so the sub-machines get an instance that is
        /// already complete. Calling it again replaces the dispatcher, the polling adapter and the
        /// three sub-machines in the shared data.
        /// </summary>
        public void InitializeData(Caster caster)
        {
            this.data.Caster = caster;
            this.data.PollingAdapter = new PollingAdapter(this);
            this.data.ConnectorStateMachine = new ConnectorStateMachine(this);
            this.data.AcceptorStateMachine = new AcceptorStateMachine(this, caster);
            this.data.StackerStateMachine = new StackerStateMachine(this);
        } // End InitializeData method.

        #endregion

        #region Methods

        #region Public Methods

		/// <summary>
		/// Sets the disabled state directly. No event is cast, no edge is checked, nothing is
		/// logged and the mutex is not taken.
		/// </summary>
		public void ResetStateMachine()
		{
			currentState = disableState;
		}

        /// <summary>
        /// Each Safe* wrapper runs the matching input below while holding the mutex. The lock
        /// covers the whole state handler, including any events it casts and any calls it makes
        /// into sub-machines.
        /// </summary>
        public void SafeOpenPort(int port)
        {
            using (new MutexLock(mutex))
            {
                OpenPort(port);
            } // End using.
        } // End SafeOpenPort method.

        public void SafeReadStatusError(string description)
        {
            using (new MutexLock(mutex))
            {
                ReadStatusError(description);
            } // End using.
        } // End SafeReadStatusError method.

        public void SafeOpenPortError(string description)
        {
            using (new MutexLock(mutex))
            {
                OpenPortError(description);
            } // End using.
        } // End SafeOpenPortError method.

        public void SafePortOpened()
        {
            using (new MutexLock(mutex))
            {
                PortOpened();
            } // End using.
        } // End SafePortOpened method.
        
        public void SafePowerUpReceived()
        {
            using (new MutexLock(mutex))
            {
                PowerUpReceived();
            } // End using.
        } // End SafePowerUpReceived method.
        
        public void SafePowerUpWithBillInAcceptorReceived()
        {
            using (new MutexLock(mutex))
            {
                PowerUpWithBillInAcceptorReceived();
            } // End using.
        } // End SafePowerUpWithBillInAcceptorReceived method.
        
        public void SafePowerUpWithBillInStackerReceived()
        {
            using (new MutexLock(mutex))
            {
                PowerUpWithBillInStackerReceived();
            } // End using.
        } // End SafePowerUpWithBillInStackerReceived method.
        
        public void SafeReset()
        {
            using (new MutexLock(mutex))
            {
                Reset();
            } // End using.
        } // End SafeReset method.
        
        public void SafeAcceptBill()
        {
            using (new MutexLock(mutex))
            {
                AcceptBill();
            } // End using.
        } // End SafeAcceptBill method.
        
        public void SafeDisable()
        {
            using (new MutexLock(mutex))
            {
                Disable();
            } // End using.
        } // End SafeDisable method.
        
        public void SafeReturn()
        {
            using (new MutexLock(mutex))
            {
                Return();
            } // End using.
        } // End SafeReturn method.
        
        public void SafeStack()
        {
            using (new MutexLock(mutex))
            {
                Stack();
            } // End using.
        } // End SafeStack method.
        
        public void SafeStackReady()
        {
            using (new MutexLock(mutex))
            {
                StackReady();
            } // End using.
        } // End SafeStackReady method.
        
        public void SafeTransportError(string description)
        {
            using (new MutexLock(mutex))
            {
                TransportError(description);
            } // End using.
        } // End SafeTransportError method.
        
        public void SafeEnabledReceived()
        {
            using (new MutexLock(mutex))
            {
                EnabledReceived();
            } // End using.
        } // End SafeEnabledReceived method.
        
        public void SafeStackedReceived()
        {
            using (new MutexLock(mutex))
            {
                StackedReceived();
            } // End using.
        } // End SafeStackedReceived method.
        
        public void SafeStackerFullReceived()
        {
            using (new MutexLock(mutex))
            {
                StackerFullReceived();
            } // End using.
        } // End SafeStackerFullReceived method.
        
        public void SafeStackerOpenReceived()
        {
            using (new MutexLock(mutex))
            {
                StackerOpenReceived();
            } // End using.
        } // End SafeStackerOpenReceived method.
        
        public void SafeVendValidReceived()
        {
            using (new MutexLock(mutex))
            {
                VendValidReceived();
            } // End using.
        } // End SafeVendValidReceived method.
        
        public void SafeFailureReceived()
        {
            using (new MutexLock(mutex))
            {
                FailureReceived();
            } // End using.
        } // End SafeFailureReceived method.

        public void SafeDisabledReceived()
        {
            using (new MutexLock(mutex))
            {
                DisabledReceived();
            } // End using.
        } // End SafeDisabledReceived method.

        public void SafeEscrowReceived()
        {
            using (new MutexLock(mutex))
            {
                EscrowReceived();
            } // End using.
        } // End SafeEscrowReceived method.

        public void SafeJamInAcceptorReceived()
        {
            using (new MutexLock(mutex))
            {
                JamInAcceptorReceived();
            } // End using.
        } // End SafeJamInAcceptorReceived method.

        public void SafeJamInStackerReceived()
        {
            using (new MutexLock(mutex))
            {
                JamInStackerReceived();
            } // End using.
        } // End SafeJamInStackerReceived method.    

        #endregion

        #region Protected Methods

        /// <summary>
        /// These inputs forward to the current state without taking the mutex. What an input does
        /// depends on that state, and the handler may cast an event that replaces currentState
        /// before the call returns.
        /// </summary>
        public void OpenPort(int port)
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие OpenPort.");
            } // End if.
            
            currentState.OpenPort(port);
        } // End OpenPort method.

        public void ReadStatusError(string description)
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие ReadStatusError.");
            } // End if.
            
            currentState.ReadStatusError(description);
        } // End ReadStatusError method.
        
        public void OpenPortError(string description)
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие OperPortError.");
            } // End if.
            
            currentState.OpenPortError(description);
        } // End OpenPortError method.
        
        public void PortOpened()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PortOpened.");
            } // End if.
            
            currentState.PortOpened();
        } // End PortOpened method.
        
        public void PowerUpReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PowerUpReceived.");
            } // End if.
            
            currentState.PowerUpReceived();
        } // End PowerUpReceived method.
        
        public void PowerUpWithBillInAcceptorReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PowerUpWithBillInAcceptorReceived.");
            } // End if.
            
            currentState.PowerUpWithBillInAcceptorReceived();
        } // End PowerUpWithBillInAcceptorReceived method.
        
        public void PowerUpWithBillInStackerReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие PowerUpWithBillInStackerReceived.");
            } // End if.
            
            currentState.PowerUpWithBillInStackerReceived();
        } // End PowerUpWithBillInStackerReceived method.
        
        public void Reset()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Reset.");
            } // End if.
            
            // In the disabled state this only reports disabled to the dispatcher; no command is
            // sent.
            currentState.Reset();
        } // End Reset method.
        
        public void AcceptBill()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие AcceptBill.");
            } // End if.
            
            currentState.AcceptBill();
        } // End AcceptBill method.
        
        public void Disable()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Disable.");
            } // End if.
            
            currentState.Disable();
        } // End Disable method.
        
        public void Return()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Return.");
            } // End if.
            
            currentState.Return();
        } // End Return method.
        
        public void Stack()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Stack.");
            } // End if.
            
            currentState.Stack();
        } // End Stack method.
        
        public void StackReady()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие StackReady.");
            } // End if.
            
            currentState.StackReady();
        } // End StackReady method.
        
        public void TransportError(string description)
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие TransportError.");
            } // End if.
            
            // Senders differ: some pass the driver's description alone, others put a fixed message
            // in front of it.
            currentState.TransportError(description);
        } // End TransportError method.
        
        public void EnabledReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие EnabledReceived.");
            } // End if.
            
            currentState.EnabledReceived();
        } // End EnabledReceived method.
        
        public void StackedReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие StackedReceived.");
            } // End if.
            
            currentState.StackedReceived();
        } // End StackedReceived method.
        
        public void StackerFullReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие StackerFullReceived.");
            } // End if.
            
            currentState.StackerFullReceived();
        } // End StackerFullReceived method.
        
        public void StackerOpenReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие StackerOpenReceived.");
            } // End if.
            
            currentState.StackerOpenReceived();
        } // End StackerOpenReceived method.
        
        public void VendValidReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие VendValidReceived.");
            } // End if.
            
            currentState.VendValidReceived();
        } // End VendValidReceived method.
        
        public void FailureReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие FailureReceived.");
            } // End if.
            
            currentState.FailureReceived();
        } // End FailureReceived method.

        public void DisabledReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие DisabledReceived.");
            } // End if.

            currentState.DisabledReceived();
        } // End DisabledReceived method.

        public void EscrowReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие EscrowReceived.");
            } // End if.

            // In the disabled state this also resets the acceptor machine and passes the escrow on
            // to it.
            currentState.EscrowReceived();
        } // End EscrowReceived method.

        public void JamInAcceptorReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие JamInAcceptorReceived.");
            } // End if.

            currentState.JamInAcceptorReceived();
        } // End JamInAcceptorReceived method.

        public void JamInStackerReceived()
        {
            // Вывод информации в журнал о вызове входного воздействия.
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие JamInStackerReceived.");
            } // End if.

            currentState.JamInStackerReceived();
        } // End JamInStackerReceived method.

        #endregion

        #endregion

        #region Logging

        /// <summary>
        /// This logger records only the inputs. Transitions are logged by the base class under its
        /// own logger.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    }
}
