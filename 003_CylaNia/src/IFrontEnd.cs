/*
 * Declares a contract between a front end and its caller: methods that report device and request
 * outcomes, and events that ask for actions. It also declares the delegate types those events use
 * and an exception type for a failed front-end start. Calls and events match by shape.
 * CreateRequest pairs with RequestCompleted or RequestError, both keyed by request name.
 * CallSimpleDevice pairs with SimpleDeviceSuccess or SimpleDeviceFailure, both keyed by device
 * name.
 */
using System;

namespace CylaNia
{
    public delegate void VoidHandler();
    public delegate void BoolHandler(bool val);
    
    public delegate void CallSimpleDeviceHandler(string name, string parameters);
    public delegate void CreateRequestHandler(string type, string parameters); 
    public delegate void EnableBillAcceptorHandler(string forbiddenNominals);
    public delegate void PrintCheckHandler(string type, string parameters);
    
    /// <summary>
    /// Shared by AcceptCard and ChargeCard; the amount is a plain int, so nothing in the type
    /// limits its sign or range.
    /// </summary>
    public delegate void CardAmountOperationHandler(int amount);
    
    /// <summary>
    /// Adds nothing beyond the three standard constructors, so it is told apart from other
    /// ApplicationException failures only by its type.
    /// </summary>
    public class FrontEndInitializationException : ApplicationException
    {
        public FrontEndInitializationException ()
        {
        }

        public FrontEndInitializationException (string message)
            : base (message)
        {
        }

        public FrontEndInitializationException (string message, Exception innerException)
            : base (message, innerException)
        {
        }
    }
    
    public interface IFrontEnd
    {
        void ResetConnection();
        
        void BillAcceptanceStarted();
        
        void Stop();
        /// <summary>
        /// Pause and Resume pass printer availability along with the state change rather than
        /// through a separate call.
        /// </summary>
        void Pause(bool isPrinterAvailable);
        void Resume(bool isPrinterAvailable);
    
        void RequestCompleted(string requestName, string response);
        void RequestError(string requestName, string response);
        void CheckPrinted();
        void PrinterError();
        
        void BillAccepted(int nominal);
        void BillReturned();
        void BillAcceptorError();
        
        void CardAccepted(string cardId, string operationId);
        void CardCharged(string cardId, string operationId);
        void CardEnabled(string
                         cardId);
        void CardAcceptorError(string message);
        
        void CardAuthorizationRequest();
        void CardAcceptorReady();
        /// <summary>
        /// The result is a bare int whose values this interface does not define.
        /// </summary>
        void CardValueResponse(string cardId, int result);
        
        void SettingsError(string description);
        
        void SimpleDeviceSuccess(string deviceName, string message);
        void SimpleDeviceFailure(string deviceName, string message);
        
        event VoidHandler InterfaceConnected;
        event VoidHandler BeginSession;
        event VoidHandler EndSession;
        
        event CallSimpleDeviceHandler CallSimpleDevice;
        event EnableBillAcceptorHandler EnableBillAcceptor;
        event VoidHandler DisableBillAcceptor;
        event PrintCheckHandler PrintCheck;
        event CreateRequestHandler CreateRequest;
        
        event CardAmountOperationHandler AcceptCard;
        event CardAmountOperationHandler ChargeCard;
        event VoidHandler GetBalance;
        event VoidHandler GetCard;
        event VoidHandler EjectCard;
    }
}
