/*
 * Declares the widest state-machine contract here: members ending in Received report device
 * statuses, while the rest issue commands or report port, transport and status-read outcomes.
 */
namespace DraroVan.Automata.DorriTiaAutomaton
{
    interface IDorriTiaStateMachine
    {
        void PowerUpReceived();
        void PowerUpWithBillInAcceptorReceived();
        void PowerUpWithBillInStackerReceived();
        /// <summary>
        /// OpenPort takes the port number and PortOpened reports success without arguments.
        /// </summary>
        void OpenPort(int port);
        /// <summary>
        /// Each error member carries only a description string, and PortOpened is the only port
        /// outcome without one.
        /// </summary>
        void OpenPortError(string description);
        void PortOpened();
        void Reset();
        void AcceptBill();
        void Return();
        void Stack();
        void Disable();
        void StackReady();
        void TransportError(string description);
        void ReadStatusError(string description);
        void EnabledReceived();
        void StackedReceived();
        void StackerFullReceived();
        void StackerOpenReceived();
        void VendValidReceived();
        void FailureReceived();
        void DisabledReceived();        
        void EscrowReceived();
        void JamInAcceptorReceived();
        void JamInStackerReceived();
    }
}
