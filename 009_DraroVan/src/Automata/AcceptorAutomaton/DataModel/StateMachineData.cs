namespace DraroVan.Automata.AcceptorAutomaton.DataModel
{
	/// <summary>
	/// Shared data for the acceptor automaton, giving it the caster for host events and the parent
	/// dorritia machine.
	/// </summary>
	class StateMachineData
	{
		Caster caster;
		DorriTiaAutomaton.IDorriTiaStateMachine dorriTiaStateMachine = null;

		public StateMachineData()
		{
		}

		public DorriTiaAutomaton.IDorriTiaStateMachine DorriTiaStateMachine
		{
			get { return dorriTiaStateMachine; }
			set { dorriTiaStateMachine = value; }
		}

		public Caster Caster
		{
			get { return caster; }
			set { caster = value; }
		}
	}
}
