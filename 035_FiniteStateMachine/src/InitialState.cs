/*
 * State whose IsInitial returns true, so StateMachine.Add makes it active; it takes only an exit
 * action.
 */
namespace FiniteStateMachine
{
    public class InitialState : ReportingState
    {
        public InitialState( string name ) : base( name )
        { }
        public InitialState( string name, ActionDelegate exitAction ): base( name, null, exitAction )
        { }

        public override bool IsInitial()
        {
            return true;
        }
    }
}
