using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.CustomizablePayment.State;

namespace SydeVia.CustomizablePayment.Messages
{
    /// <summary>
    /// Дескриптор ответа на запрос <see cref="CheckPaymentRequest"/>
    /// </summary>
    public class Response
    {
        /// <summary>
        /// Идентификатор платежа
        /// </summary>
        [OrderId(0)]
        byte paymentTypeId;

        /// <summary>
        /// Код операции
        /// </summary>
        [OrderId(1)]
        byte operationId;

        /// <summary>
        /// Уникальный ключ операции
        /// </summary>
        [OrderId(2)]
        [Encoding(EncodingType.ASCII)]
        [LengthType(typeof(byte))]
        [CanBeNull(false)]
        string key;

        /// <summary>
        /// Состояния платежа
        /// <list type="bullet">
        /// SUCCEEDED(0) Завершено<br/>
        /// IN_PROGRESS(1) Выполн€етс€<br/>
        /// ERROR(2) Ошибка<br/>
        /// CANCELLED(3) Отменено<br/>
        /// INTERNAL_ERROR(4) Ошибка приложени€<br/>
        /// </list>
        /// </summary>
        [OrderId(3)]
        byte state;

        /// <summary>
        /// Конструктор сериализатора
        /// </summary>
        public Response()
        {
        }

        /// <summary>
        /// Создание ответа
        /// </summary>
        /// <param name="key">Уникальный ключ операции</param>
        /// <param name="state">Состояние платежа</param>
        public Response(string key, PaymentState state)
        {
            // The first two bytes, payment type then operation code, are written before the key
            // because OrderId fixes field order on the wire; the terminal tells messages apart by
            // them.
            this.paymentTypeId = Constants.paymentTypeId;
            this.operationId = Constants.responsePaymentOperationId;
            // Key is written as ASCII with a one-byte length prefix and must not be null, so it
            // has to stay short enough for that prefix and hold ASCII characters.
            this.key = key;
            // Stored as a raw byte cast of the enum, so a PaymentState value above 255 would be
            // cut to its low byte.
            this.state = (byte)state;
        }

        /// <summary>
        /// Уникальный ключ операции
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// Состояние платежа
        /// <list type="bullet">
        /// SUCCEEDED(0) Завершено<br/>
        /// IN_PROGRESS(1) Выполн€етс€<br/>
        /// ERROR(2) Ошибка<br/>
        /// CANCELLED(3) Отменено<br/>
        /// INTERNAL_ERROR(4) Ошибка приложени€<br/>
        /// </list>
        /// </summary>
        public PaymentState State
        {
            get
            {
                // The byte is cast back without checking, so a value the enum does not define
                // comes out as an unnamed PaymentState rather than an error.
                return (PaymentState)this.state;
            }
        }
    }
}
