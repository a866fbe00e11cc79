/*
 * Declares a contract whose members either report a received device state or issue a command; none
 * take arguments or return values.
 */
namespace DraroVan.Automata.AcceptorAutomaton
{
    interface IAcceptorStateMachine
    {
        void DisabledReceived();        
        void EscrowReceived();
        void EnabledReceived();        
        void JamInAcceptorReceived();
        void Return();
        void Disable();
        void Stack();        
    }
}
