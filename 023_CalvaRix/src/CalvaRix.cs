/*
 * Defines the contract for a card acceptor device and an exception for failed initialization.
 * Every command returns void, so any outcome can reach callers only through the declared events,
 * whose handlers carry a card id, an operation id, an integer result or an error message.
 */
using System;

namespace CalvaRix
{
    public delegate void ValuesHandler(string cardId, string operationId);
    public delegate void CardResultHandler(string cardId, int result);
    public delegate void StringHandler(string cardId);
    public delegate void ErrorHandler(string message);
    public delegate void VoidHandler();

    /// <summary>
    /// Implementers must also satisfy the base IDevice contract.
    /// </summary>
    public interface ICardAcceptor: QuavovelDeviceInterface.IDevice
    {
        void AcceptCard(int amount);
        void ChargeCard(int amount);
        void GetCard();
        void EjectCard();
        void GetBalance();

        event VoidHandler AutorizationRequest;              //Авторизация
        event StringHandler CardEnabled;                    //Считыватель включен
        event ValuesHandler CardAccepted;                   //Карта принята
        event ValuesHandler CardCharged;                    //Карта пополнена
        event VoidHandler DeviceReady;                      //Устройство готово
        event CardResultHandler ValueResponse;              //Получены данные по карте
        event ErrorHandler CardAcceptorError;               //Ошибка устройства
    }

    /// <summary>
    /// Each constructor passes its message and inner exception unchanged to ApplicationException.
    /// </summary>
    public class CardAcceptorInitializationException : System.ApplicationException
    {
        public CardAcceptorInitializationException() {}
        public CardAcceptorInitializationException(string message) : base(message) {}
        public CardAcceptorInitializationException(string message, Exception innerException) : base(message, innerException) {}
    }
}
