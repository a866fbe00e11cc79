
namespace DraroVan.Automata.StackerAutomaton.DataModel
{
    /// <summary>
    /// Holds the stacker automaton's link to the dorritia machine; it starts null until assigned.
    /// </summary>
    class StateMachineData
    {
        private DorriTiaAutomaton.IDorriTiaStateMachine dorriTiaStateMachine = null;

        public StateMachineData()
        {
        }

        public DorriTiaAutomaton.IDorriTiaStateMachine DorriTiaStateMachine
        {
            get { return dorriTiaStateMachine; }
            set { dorriTiaStateMachine = value; }
        }
    }
}
