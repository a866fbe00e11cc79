namespace Quavovel.Automata.BillAcceptorAutomaton
{
    using Quavovel.Automata.QuavovelAutomaton;
    using Quavovel.Automata.BillAcceptorAutomaton.DataModel;
    using Quavovel.Automata.BillAcceptorAutomaton.States;

    #region Класс BillAcceptorStateMachine
    /// <summary>
    /// Реализация конечного автомата билл-акцептора.
    /// </summary>
    internal class BillAcceptorStateMachine : StateMachineBase, IBillAcceptorStateMachine
    {
        #region Конструкторы
        /// <summary>
        /// Конструирует билл-акцепторный конечный автомат.
        /// </summary>
        /// <param name="quavovelStateMachine">Основной конечный автомат приложения.</param>
        /// <param name="adapter"><see cref="Adapter" /> адаптера.</param>
        public BillAcceptorStateMachine(IQuavovelStateMachine quavovelStateMachine, Adapter adapter)
        {
            // инициализируем модель данных
            this.data = new StateMachineData(quavovelStateMachine, adapter);

            // построим автомат

            // инициализируем состояния
            InitialState initialState = new InitialState(this, this.data);
            // Every state shares the single data model built above, so anything one state stores
            // is seen by the state the machine moves to next.
            DisabledState disabledState = new DisabledState(this, this.data);
            EnabledState enabledState = new EnabledState(this, this.data);
            StackerOpenState stackerOpenState = new StackerOpenState(this, this.data);
            StackState stackState = new StackState(this, this.data);
            ErrorState errorState = new ErrorState(this, this.data);
            OverflowState overflowState = new OverflowState(this, this.data);

            // добавим переходы
            this.AddEdge(initialState, InitialState.disabledEvent, disabledState);
            this.AddEdge(initialState, InitialState.errorEvent, errorState);

            this.AddEdge(disabledState, DisabledState.enabledEvent, enabledState);
            this.AddEdge(disabledState, DisabledState.stackerOpenedEvent, stackerOpenState);
            // A bill reported while disabled still goes to stacking, so a bill already in the
            // acceptor when it was switched off is not lost.
            this.AddEdge(disabledState, DisabledState.billAcceptedEvent, stackState);
            this.AddEdge(disabledState, DisabledState.errorEvent, errorState);

            this.AddEdge(enabledState, EnabledState.disabledEvent, disabledState);
            this.AddEdge(enabledState, EnabledState.stackerOpenEvent, stackerOpenState);
            this.AddEdge(enabledState, EnabledState.errorEvent, errorState);
            this.AddEdge(enabledState, EnabledState.billAcceptedEvent, stackState);
            // Both enabled and stacking states can report a full stacker; the only way out of
            // overflow is the stacker being opened.
            this.AddEdge(enabledState, EnabledState.stackerFullEvent, overflowState);

            // A returned bill ends stacking the same way as a stacked one, going back to enabled
            // with no separate state.
            this.AddEdge(stackState, StackState.stackDoneEvent, enabledState);
            this.AddEdge(stackState, StackState.billReturnedEvent, enabledState);
            this.AddEdge(stackState, StackState.stackerFullEvent, overflowState);
            this.AddEdge(stackState, StackState.errorEvent, errorState);

            // After the stacker is opened the only way onward is through disabled; nothing returns
            // straight to enabled.
            this.AddEdge(stackerOpenState, StackerOpenState.disabledEvent, disabledState);
            this.AddEdge(overflowState, OverflowState.stackerOpenEvent, stackerOpenState);
            // Error has a single exit, to disabled, so recovery always passes through an explicit
            // enable again.
            this.AddEdge(errorState, ErrorState.disabledEvent, disabledState);

            // установим начальное состояние автомата
            this.currentState = initialState;
        }
        #endregion

        #region Члены IBillAcceptorStateMachine
        /// <summary>
        /// Производит инициализацию билл-акцептора.
        /// </summary>
        public void Initialize()
        {
            // Every public call is passed to whichever state is current; the reaction to a call,
            // and any transition, is decided by that state object.
            this.currentState.Initialize();
        }

        /// <summary>
        /// Производит включение билл-акцептора.
        /// </summary>
        /// <param name="forbiddenNominals">Строка запрещеннных купюр.</param>
        public void Enable(string forbiddenNominals)
        {
            // The list of forbidden nominals is passed through unchanged; its format is read by
            // the state, not here.
            this.currentState.Enable(forbiddenNominals);
        }

        /// <summary>
        /// Производит выключение билл-акцептора.
        /// </summary>
        public void Disable()
        {
            this.currentState.Disable();
        }

        /// <summary>
        /// Производит распознавание события включения билл-акцептора.
        /// </summary>
        public void Enabled()
        {
            this.currentState.Enabled();
        }

        /// <summary>
        /// Производит распознавание события выполнения процедуры возврата купюры.
        /// </summary>
        public void ReturnDone()
        {
            this.currentState.ReturnDone();
        }

        /// <summary>
        /// Производит распознавание события выключения билл-акцептора.
        /// </summary>
        public void Disabled()
        {
            this.currentState.Disabled();
        }

        /// <summary>
        /// Производит распознавание события приема купюры.
        /// </summary>
        /// <param name="nominal">Номинал принятой купюры.</param>
        public void BillAccepted(int nominal)
        {
            // The nominal is passed as reported by the device, with no check of its range here.
            this.currentState.BillAccepted(nominal);
        }

        /// <summary>
        /// Производит распознавание ошибки инициализации билл-акцептора.
        /// </summary>
        /// <param name="description">Описание ошибки.</param>
        public void InitializationError(string description)
        {
            this.currentState.InitializationError(description);
        }

        /// <summary>
        /// Производит распознавание события недоступности устройства.
        /// </summary>
        /// <param name="description">Описание ошибки.</param>
        public void DeviceUnavailableError(string description)
        {
            this.currentState.DeviceUnavailableError(description);
        }

        /// <summary>
        /// Производит распознавание ошибки замятия купюры.
        /// </summary>
        public void BillJamError()
        {
            this.currentState.BillJamError();
        }

        /// <summary>
        /// Производит распознавание ошибки открытого кассеты.
        /// </summary>
        public void StackerOpenError()
        {
            this.currentState.StackerOpenError();
        }

        /// <summary>
        /// Производит распознавание аппаратной ошибки.
        /// </summary>
        /// <param name="description">Описание ошибки.</param>
        public void HardwareError(string description)
        {
            this.currentState.HardwareError(description);
        }

        /// <summary>
        /// Производит распознавание ошибки выполнения операции.
        /// </summary>
        /// <param name="description">Описание ошибки.</param>
        public void FailureError(string description)
        {
            this.currentState.FailureError(description);
        }

        /// <summary>
        /// Производит распознавание события успешного завершения процедуры стэкинга купюры.
        /// </summary>
        public void StackDone()
        {
            this.currentState.StackDone();
        }

        /// <summary>
        /// Производит распознавание ошибки переполнения кассеты.
        /// </summary>
        public void StackerFullError()
        {
            this.currentState.StackerFullError();
        }
        #endregion
    }
    #endregion
}
