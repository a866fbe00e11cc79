/*
 * State that behaves like BaseState but writes log4net debug messages around its entry and exit
 * callbacks, naming the state and the invoked method.
 */
namespace FiniteStateMachine
{
    using System.Reflection;
    using log4net;

    public class ReportingState : BaseState
    {
        /// <summary>
        /// Static logger keyed to this class, shared by all reporting states and their subclasses.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        public ReportingState( string name, ActionDelegate entryAction, ActionDelegate exitAction ) : base( name, entryAction, exitAction )
        { }

        public ReportingState( string name ) : base( name )
        { }

        public ReportingState( string name, ActionDelegate entryAction ) : this( name, entryAction, null )
        { }

        public override void EntryAction( BaseEvent evnt )
        {
            // The IsDebugEnabled checks skip building message strings when debug logging is off.
            if( log.IsDebugEnabled )
                log.Debug( "переход в состояние " + this.Name );
            if( entryAction != null ) 
            {
                if( log.IsDebugEnabled )
                    log.Debug( "Вызов метода " + entryAction.Method.Name );
                entryAction( );
            }
        }

        public override void ExitAction( BaseEvent evnt )
        {
            // On exit the callback runs before the leaving message, the reverse of entry, where
            // the arrival message comes first.
            if( exitAction != null ) 
            {
                if( log.IsDebugEnabled ) 
                    log.Debug( "Вызов метода " + exitAction.Method.Name );
                exitAction( );
            }
            if( log.IsDebugEnabled )
                log.Debug( "выход из состояния " + this.Name );
        }
    }
}
