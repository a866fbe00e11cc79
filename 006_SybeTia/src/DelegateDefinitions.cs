/*
 * Delegate types that fix the callback signatures for the dispatcher's events; several events
 * share one type rather than each declaring its own.
 */
namespace SybeTia
{
    public delegate void VoidRemotingHandler();
    public delegate void NamedStringRemotingHandler(string name, string response);
    /// <summary>
    /// Pause and Resume both use this, each passing a single flag.
    /// </summary>
    public delegate void BoolRemotingHandler(bool val);
    public delegate void BillAcceptedRemotingHandler(int nominal);
    public delegate void OperationResponseRemotingHandler(string cardId, string operationId);
    public delegate void CardResultRemotingHandler(string cardId, int result);
    public delegate void ErrorRemotingHandler(string description);
    public delegate void StringResponseRemotingHandler(string response);
}
