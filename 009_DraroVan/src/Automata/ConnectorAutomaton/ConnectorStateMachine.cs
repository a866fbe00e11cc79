/*
 * Connector sub-machine that starts disconnected and moves to connected or to error depending on
 * how opening the port goes. OpenPort is its only input and is forwarded to the current state; the
 * states report outcomes to the DorriTia machine set in data.
 */
using System.Reflection;
using DraroVan.Automata.DorriTiaAutomaton;
using DraroVan.Automata.ConnectorAutomaton.States;

using log4net;
using State = DraroVan.Automata.ConnectorAutomaton.States.State;

namespace DraroVan.Automata.ConnectorAutomaton
{
    class ConnectorStateMachine : StateMachineBase, IConnectorStateMachine
    {
        readonly static new ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Поля

        State connectedState = null;
        State disconnectedState = null;
        State errorState = null;

        #endregion

        #region Методы

        public ConnectorStateMachine(IDorriTiaStateMachine dorriTiaStateMachine)
            : base()
        {
            InitializeStates();
            AddEdges();
            InitializeData(dorriTiaStateMachine);
        }

        void InitializeStates()
        {
            connectedState = new DraroVan.Automata.ConnectorAutomaton.States.ConnectedState(this, data);
            disconnectedState = new DraroVan.Automata.ConnectorAutomaton.States.DisconnectedState(this, data);
            errorState = new DraroVan.Automata.ConnectorAutomaton.States.ErrorState(this, data);
            currentState = disconnectedState;
        }

        /// <summary>
        /// Only the disconnected state has outgoing edges here; Reset puts the machine back in
        /// disconnected without an edge.
        /// </summary>
        void AddEdges()
        {
            AddEdge(disconnectedState, DraroVan.Automata.ConnectorAutomaton.States.DisconnectedState.portOpenedEvent, connectedState);
            AddEdge(disconnectedState, DraroVan.Automata.ConnectorAutomaton.States.DisconnectedState.openPortErrorEvent, errorState);
            // transportErrorEvent comes from the base State, so any connector state may cast it,
            // though only disconnected maps it.
            AddEdge(disconnectedState, DraroVan.Automata.ConnectorAutomaton.States.State.transportErrorEvent, errorState);
        }

        void InitializeData(IDorriTiaStateMachine dorriTiaStateMachine)
        {
            // This is the machine the disconnected state notifies with PortOpened, OpenPortError
            // or TransportError.
            data.DorriTiaStateMachine = dorriTiaStateMachine;
        }

        public void Reset()
        {
            currentState = disconnectedState;
        }

        public void OpenPort(int port)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызвано входное воздействие OpenPort.");
            }
            currentState.OpenPort(port);
        }

        #endregion
    }
}
