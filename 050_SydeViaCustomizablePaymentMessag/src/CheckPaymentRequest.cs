using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.CustomizablePayment.Messages
{
    /// <summary>
    /// Запрос на проверку состояния платежа
    /// </summary>
    public class CheckPaymentRequest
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
        /// Конструктор сериализатора
        /// </summary>
        public CheckPaymentRequest()
        {
        }

        /// <summary>
        /// Создание запроса
        /// </summary>
        /// <param name="key">Уникальный ключ операции</param>
        public CheckPaymentRequest(string key)
        {
            // Operation code 0x01 separates a status check from a create request (0x00) and a
            // response (0x02), since all three start with the same payment type byte.
            this.paymentTypeId = Constants.paymentTypeId;
            this.operationId = Constants.checkPaymentOperationId;
            // Key must match the one sent in the create request for the status to be found; it is
            // ASCII, non-null, with a one-byte length prefix.
            this.key = key;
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
    }
}
