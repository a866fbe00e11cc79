/*
 * Stacker sub-machine. It starts in the initial state, goes to vend-valid on a vend-valid event
 * and to stacked on a stacked event. Jam, full, stacker-open and transport-command-error events
 * send it to error. Each input is logged and forwarded to the current state, which casts events
 * back through this machine, and AddEdges decides where each event leads. The DorriTia stacking
 * state drives it with VendValidReceived, Ack and StackedReceived.
 */
using System.Reflection;
using DraroVan.Automata.DorriTiaAutomaton;
using DraroVan.Automata.DorriTiaAutomaton.States;
using DraroVan.Automata.StackerAutomaton.States;
using log4net;
using State = DraroVan.Automata.StackerAutomaton.States.State;

namespace DraroVan.Automata.StackerAutomaton
{
    class StackerStateMachine : StateMachineBase, IStackerStateMachine
    {
        /// <summary>
        /// Hides the base logger so entries carry this type's name.
        /// </summary>
        readonly static new ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Поля

        State initialState = null;
        State stackedState = null;
        State vendValidState = null;
        State errorState = null;

        #endregion

        #region Методы

        public StackerStateMachine(IDorriTiaStateMachine dorriTiaStateMachine)
            : base()
        {
            // States must exist before AddEdges, which refers to them.
            InitializeStates();
            AddEdges();
            // The DorriTia machine is set on data after the states are built. Nothing may call it
            // during construction.
            InitializeData(dorriTiaStateMachine);
        }

        void InitializeStates()
        {
            initialState = new DraroVan.Automata.StackerAutomaton.States.InitialState(this, data);
            vendValidState = new DraroVan.Automata.StackerAutomaton.States.VendValidState(this, data);
            stackedState = new DraroVan.Automata.StackerAutomaton.States.StackedState(this, data);
            errorState = new DraroVan.Automata.StackerAutomaton.States.ErrorState(this, data);
            currentState = initialState;
        }

        void AddEdges()
        {
            // Only initial and vend-valid have outgoing edges here; Reset sets initial directly,
            // without an edge, so it also applies from stacked or error.
            AddEdge(initialState, DraroVan.Automata.StackerAutomaton.States.InitialState.vendValidReceivedEvent, vendValidState);
            AddEdge(initialState, DraroVan.Automata.StackerAutomaton.States.InitialState.jamInStackerEvent, errorState);
            AddEdge(initialState, DraroVan.Automata.StackerAutomaton.States.InitialState.stackerFullEvent, errorState);
            AddEdge(initialState, DraroVan.Automata.StackerAutomaton.States.InitialState.stackerOpenEvent, errorState);
            // transportCommandErrorEvent is shared through the base State; from initial or
            // vend-valid it leads to error.
            AddEdge(initialState, State.transportCommandErrorEvent, errorState);
            AddEdge(vendValidState, DraroVan.Automata.StackerAutomaton.States.VendValidState.stackedReceivedEvent, stackedState);
            AddEdge(vendValidState, State.transportCommandErrorEvent, errorState);
        }

        void InitializeData(IDorriTiaStateMachine dorriTiaStateMachine)
        {
            data.DorriTiaStateMachine = dorriTiaStateMachine;
        }

        public void Reset()
        {
            currentState = initialState;
        }

        public void Stack()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Stack.");
            }
            // Each input logs its name when debug is on, then leaves the decision to the current
            // state's override.
            currentState.Stack();
        }

        public void JamInStackerReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие JamInStackerReceived.");
            }
            currentState.JamInStackerReceived();
        }

        public void StackerFullReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие StackerFullReceived.");
            }
            currentState.StackerFullReceived();
        }

        public void Ack()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Ack.");
            }
            // The DorriTia stacking state sends Ack right after VendValidReceived, so it reaches
            // whatever state that input moved to.
            currentState.Ack();
        }

        public void VendValidReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие VendValidReceived.");
            }
            currentState.VendValidReceived();
        }

        public void StackedReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие StackerReceived.");
            }
            currentState.StackedReceived();
        }

        #endregion
    }
}
