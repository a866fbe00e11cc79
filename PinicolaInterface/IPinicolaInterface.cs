/*
 * Declares the delegate signatures and the contract between a front end's screen and the terminal
 * core: the methods are commands toward the core, and the events bring back its replies and device
 * notices. Initialize hands the implementation its XML settings node; what each command triggers
 * is left to the implementing type.
 */
using System.Xml;

namespace PinicolaInterface
{
    /// <summary>
    /// Used by the events that carry no data, such as Stop, CheckPrinted and PrinterError.
    /// </summary>
    public delegate void VoidHandler();
    /// <summary>
    /// Shared by Pause and Resume, each passing one flag.
    /// </summary>
    public delegate void BoolHandler(bool value);
    /// <summary>
    /// Shared by RequestCompleted, RequestError, SimpleDeviceSuccess and SimpleDeviceFailure: a
    /// name plus a response text.
    /// </summary>
    public delegate void NamedStringHandler(string name, string response);
    public delegate void BillAcceptedHandler(int nominal);
    public delegate void ErrorHandler(string description);
    /// <summary>
    /// Used by CardAccepted and CardCharged to pass a card id and an operation id.
    /// </summary>
    public delegate void OperationDataHandler(string cardId, string operationId);
    public delegate void StringResponseHandler(string response);
    /// <summary>
    /// Used by CardResultResponse to pass a card id with an integer result.
    /// </summary>
    public delegate void CardResultHandler(string cardId, int result);

    /// <summary>
    /// The front end's link to the terminal's core: the commands the screen sends and the events the
    /// core raises. Pinicola's Manager loads the implementing type from the transport node's assembly
    /// and calls Initialize with that node.
    /// </summary>
    public interface IPinicolaInterface
    {
        void Initialize(XmlNode node);

        void InterfaceConnected();
        void BeginSession();
        void EndSession();
        void EnableBillAcceptor(string forbiddenNominals);
        void DisableBillAcceptor();
        void CreateRequest(string type, string parameters);
        void PrintCheck(string type, string parameters);
        void CallSimpleDevice(string name, string parameters);
        void AcceptCard(int amount);
        void ChargeCard(int amount);
        void GetBalance();
        void GetCard();
        void EjectCard();

        event VoidHandler BillAcceptanceStarted;
        event NamedStringHandler RequestCompleted;
        event NamedStringHandler RequestError;
        event VoidHandler Stop;
        event BoolHandler Pause;
        event BoolHandler Resume;
        event BillAcceptedHandler BillAccepted;
        event VoidHandler BillReturned;
        event VoidHandler BillAcceptorError;
        event VoidHandler CheckPrinted;
        event VoidHandler PrinterError;
        event ErrorHandler SettingsError;
        event OperationDataHandler CardAccepted;
        event OperationDataHandler CardCharged;
        event StringResponseHandler CardEnabled;
        event ErrorHandler CardAcceptorError;
        event VoidHandler CardAuthorizationRequest;
        event VoidHandler CardAcceptorReady;
        event CardResultHandler CardResultResponse;
        event NamedStringHandler SimpleDeviceSuccess;
        event NamedStringHandler SimpleDeviceFailure;
    }
}
