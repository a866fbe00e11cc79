/*
 * Acceptor sub-machine: five states share one data object, and each input is logged and forwarded
 * to the current state. That state acts and casts events back through this machine, which moves
 * only along the edges listed in AddEdges. Reset jumps straight to the enabled state, the same
 * state the constructor starts in.
 */
using System.Reflection;
using DraroVan.Automata.AcceptorAutomaton.States;

using log4net;
using State = DraroVan.Automata.AcceptorAutomaton.States.State;
using DraroVan.Automata.DorriTiaAutomaton;
using DraroVan.Automata.DorriTiaAutomaton.States;

namespace DraroVan.Automata.AcceptorAutomaton
{
    class AcceptorStateMachine : StateMachineBase, IAcceptorStateMachine
    {
        /// <summary>
        /// Hides the base class logger so messages carry this type's name.
        /// </summary>
        readonly static new ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Поля

        State disabledState = null;
        State enabledState = null;
        State escrowState = null;
        State stackingState = null;
        State errorState = null;

        #endregion

        #region Методы

        public AcceptorStateMachine(IDorriTiaStateMachine dorriTiaStateMachine, Caster caster)
            : base()
        {
            // States are built first because AddEdges refers to them; each state gets this machine
            // as its event sink and the shared data object.
            InitializeStates();
            AddEdges();
            // Data is filled in after the states exist; the states were handed the data object, so
            // they see these values, provided no input runs during construction.
            InitializeData(dorriTiaStateMachine, caster);
        }

        void InitializeStates()
        {
            disabledState = new DraroVan.Automata.AcceptorAutomaton.States.DisabledState(this, data);
            enabledState = new DraroVan.Automata.AcceptorAutomaton.States.EnabledState(this, data);
            escrowState = new DraroVan.Automata.AcceptorAutomaton.States.EscrowState(this, data);
            stackingState = new DraroVan.Automata.AcceptorAutomaton.States.StackingState(this, data);
            errorState = new DraroVan.Automata.AcceptorAutomaton.States.ErrorState(this, data);
            currentState = enabledState;
        }

        /// <summary>
        /// Enabled leads to disabled, escrow or error; escrow leads back to enabled, on to
        /// stacking, or to error. No edge here leaves disabled, stacking or error; Reset sets
        /// enabled directly without an edge.
        /// </summary>
        void AddEdges()
        {
            AddEdge(enabledState, DraroVan.Automata.AcceptorAutomaton.States.EnabledState.disabledStatusReceivedEvent, disabledState);
            AddEdge(enabledState, DraroVan.Automata.AcceptorAutomaton.States.EnabledState.escrowReceivedEvent, escrowState);
            AddEdge(enabledState, DraroVan.Automata.AcceptorAutomaton.States.EnabledState.jamInAcceptorReceivedEvent, errorState);
            // transportCommandErrorEvent comes from the base State, so any state may cast it, but
            // here only enabled and escrow map it.
            AddEdge(enabledState, State.transportCommandErrorEvent, errorState);
            AddEdge(escrowState, DraroVan.Automata.AcceptorAutomaton.States.EscrowState.enabledReceivedEvent, enabledState);
            AddEdge(escrowState, DraroVan.Automata.AcceptorAutomaton.States.EscrowState.stackReceivedEvent, stackingState);
            AddEdge(escrowState, State.transportCommandErrorEvent, errorState);
        }

        void InitializeData(IDorriTiaStateMachine dorriTiaStateMachine, Caster caster)
        {
            data.DorriTiaStateMachine = dorriTiaStateMachine;
            data.Caster = caster;
        }

        public void Reset()
        {
            // Replaces the state outright and casts no event; the DorriTia stacking state calls
            // Reset on its acceptor machine after a stack.
            currentState = enabledState;
        }

        public void JamInAcceptorReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие JamInAcceptorReceived.");
            }
            // Every input method here follows this pattern: log, then delegate to currentState,
            // whose override decides what happens.
            currentState.JamInAcceptorReceived();
        }

        public void DisabledReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие DisabledReceived.");
            }
            currentState.DisabledReceived();
        }

        public void EscrowReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие EscrowReceived.");
            }
            currentState.EscrowReceived();
        }

        public void EnabledReceived()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие EnabledReceived.");
            }
            currentState.EnabledReceived();
        }

        public void Return()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Return.");
            }
            currentState.Return();
        }

        public void Disable()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Disable.");
            }
            currentState.Disable();
        }

        public void Stack()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие Stack.");
            }
            currentState.Stack();
        }

        public State CurrentState
        {
            get
            {
                // The cast holds because every state assigned to currentState in this class is an
                // acceptor State.
                return (State)currentState;
            }
        }

        #endregion
    }
}
