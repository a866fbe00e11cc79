
namespace DraroVan.Automata.ConnectorAutomaton.DataModel
{
    /// <summary>
    /// Gives the connector automaton its link to the dorritia machine; the link is null until set.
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
