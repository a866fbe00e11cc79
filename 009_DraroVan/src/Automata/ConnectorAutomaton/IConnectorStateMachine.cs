/*
 * Declares a single-method contract that takes the number of the port to open.
 */
namespace DraroVan.Automata.ConnectorAutomaton
{
    interface IConnectorStateMachine
    {
        void OpenPort(int port);
    }
}
