/*
 * Declares a contract that mixes the Stack and Ack calls with received stacker-status
 * notifications.
 */
namespace DraroVan.Automata.StackerAutomaton
{
    interface IStackerStateMachine
    {
        void Stack();
        void JamInStackerReceived();
        void StackerFullReceived();
        void Ack();
        void VendValidReceived();
        void StackedReceived();
    }
}
