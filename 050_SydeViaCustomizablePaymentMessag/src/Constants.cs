namespace SydeVia.CustomizablePayment.Messages
{
    /// <summary>
    /// Константы нетиповых платежей
    /// </summary>
    internal class Constants
    {
        /// <summary>
        /// Идентификатор платежа
        /// </summary>
        public const byte paymentTypeId = 0x04;

        /// <summary>
        /// Код операции создания платежа
        /// </summary>
        public const byte createPaymentOperationId = 0x00;

        /// <summary>
        /// Код операции проверки состояния платежа
        /// </summary>
        public const byte checkPaymentOperationId = 0x01;

        /// <summary>
        /// Код операции отправки состояния платежа
        /// </summary>
        public const byte responsePaymentOperationId = 0x02;

        /// <summary>
        /// Private constructor keeps this class from being instantiated; it only groups the byte
        /// codes that open every message, so changing a value breaks the wire format on both ends.
        /// </summary>
        private Constants()
        {
        }
    }
}
