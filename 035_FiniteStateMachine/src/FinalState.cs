/*
 * State whose IsFinal returns true, which StateMachine.Stopped checks; it takes only an entry
 * action.
 */
namespace FiniteStateMachine
{
    public class FinalState : ReportingState
    {
        public FinalState( string name ) : base( name )
        { }
        public FinalState( string name, ActionDelegate entryAction ) : base( name, entryAction, null )
        { }

        public override bool IsFinal()
        {
            return true;
        }
    }
}
