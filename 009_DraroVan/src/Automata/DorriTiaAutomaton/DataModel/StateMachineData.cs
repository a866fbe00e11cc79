using DraroVan.Adapters;

namespace DraroVan.Automata.DorriTiaAutomaton.DataModel
{
	/// <summary>
	/// Shared data for the dorritia automaton: links to its connector, acceptor and stacker child
	/// machines, the polling adapter and the event caster.
	/// </summary>
	class StateMachineData
	{
		Caster caster;
		/// <summary>
		/// Child machines start null and must be assigned before any state reads them.
		/// </summary>
		ConnectorAutomaton.ConnectorStateMachine connectorStateMachine = null;
		AcceptorAutomaton.AcceptorStateMachine acceptorStateMachine = null;
		StackerAutomaton.StackerStateMachine stackerStateMachine = null;
		IPollingAdapter pollingAdapter;

		public StateMachineData()
		{
		}

		public Caster Caster
		{
			get { return caster; }
			set { caster = value; }
		}

		public ConnectorAutomaton.ConnectorStateMachine ConnectorStateMachine
		{
			get { return connectorStateMachine; }
			set { connectorStateMachine = value; }
		}

		public AcceptorAutomaton.AcceptorStateMachine AcceptorStateMachine
		{
			get { return acceptorStateMachine; }
			set { acceptorStateMachine = value; }
		}

		public StackerAutomaton.StackerStateMachine StackerStateMachine
		{
			get { return stackerStateMachine; }
			set { stackerStateMachine = value; }
		}

		public IPollingAdapter PollingAdapter
		{
			get { return pollingAdapter; }
			set { pollingAdapter = value; }
		}
	}
}
