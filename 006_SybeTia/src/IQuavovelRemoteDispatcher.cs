/*
 * Declares a remote-dispatch contract whose command methods cover sessions, bill acceptance, check
 * printing, card operations and named simple devices, alongside events typed by the shared
 * delegates. Every method returns void, so any outcome reported through this contract must arrive
 * through its events.
 */
namespace SybeTia
{
    public interface IQuavovelRemoteDispatcher
    {
        void ResetConnection();
        void InterfaceConnected();
        void BeginSession();
        void EndSession();
        void EnableBillAcceptor(string forbiddenNominals);
        void DisableBillAcceptor();
        void PrintCheck(string type, string parameters);
        void CreateRequest(string type, string parameters);
        void AcceptCard(int amount);
        void ChargeCard(int amount);
        void GetCard();
        void EjectCard();
        void GetBalance();
        void CallSimpleDevice(string name, string parameters);

        event VoidRemotingHandler Stop;
        event BoolRemotingHandler Pause;
        event BoolRemotingHandler Resume;
        /// <summary>
        /// Completion and error share one delegate type, each passing a name string and a response
        /// string, so a handler tells them apart only by which event fired.
        /// </summary>
        event NamedStringRemotingHandler RequestCompleted;
        event NamedStringRemotingHandler RequestError;
        event VoidRemotingHandler BillAcceptanceStarted;
        event VoidRemotingHandler BillAcceptorError;
        event VoidRemotingHandler CheckPrinted;
        event VoidRemotingHandler PrinterError;
        event BillAcceptedRemotingHandler BillAccepted;
        event VoidRemotingHandler BillReturned;
        event ErrorRemotingHandler SettingsError;
        event OperationResponseRemotingHandler CardAccepted;
        event OperationResponseRemotingHandler CardCharged;
        event StringResponseRemotingHandler CardEnabled;
        event VoidRemotingHandler CardAuthorizationRequest;
        event VoidRemotingHandler CardAcceptorReady;
        /// <summary>
        /// Unlike CardAccepted and CardCharged, this passes an integer result with the card id
        /// instead of an operation id.
        /// </summary>
        event CardResultRemotingHandler CardValueResponse;
        event ErrorRemotingHandler CardAcceptorError;
        event NamedStringRemotingHandler SimpleDeviceSuccess;
        event NamedStringRemotingHandler SimpleDeviceFailure;
    }
}
