using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.CustomizablePayment.Messages
{
    /// <summary>
    /// Запрос на создание платежа
    /// </summary>
    public class CreatePaymentRequest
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
        /// Сумма без учета комиссии провайдера
        /// </summary>
        [OrderId(2)]
        int netSum;

        /// <summary>
        /// Сумма с комиссией провайдера
        /// </summary>
        [OrderId(3)]
        int grossSum;

        /// <summary>
        /// Провайдер услуг
        /// </summary>
        [OrderId(4)]
        [Encoding(EncodingType.ASCII)]
        [LengthType(typeof(byte))]
        [CanBeNull(false)]
        string serviceProvider;

        /// <summary>
        /// Содержимое
        /// </summary>
        [OrderId(5)]
        [Encoding(EncodingType.WIN_1251)]
        [LengthType(typeof(ushort))]
        [CanBeNull(false)]
        string content;

        /// <summary>
        /// Уникальный ключ операции
        /// </summary>
        [OrderId(6)]
        [Encoding(EncodingType.ASCII)]
        [LengthType(typeof(byte))]
        [CanBeNull(false)]
        string key;

        /// <summary>
        /// Конструктор сериализатора
        /// </summary>
        public CreatePaymentRequest()
        {
        }

        /// <summary>
        /// Создание запроса на создание платежа
        /// </summary>
        /// <param name="netSum">Сумма без учета комиссии провайдера</param>
        /// <param name="grossSum">Сумма с комиссией провайдера</param>
        /// <param name="serviceProvider">Идентификатор провайдера услуг</param>
        /// <param name="content">Содержимое платежа</param>
        /// <param name="key">Уникальный ключ операции</param>
        public CreatePaymentRequest(
            decimal netSum,
            decimal grossSum, 
            string serviceProvider, 
            string content,
            string key)
        {
            this.paymentTypeId = Constants.paymentTypeId;
            this.operationId = Constants.createPaymentOperationId;
            // Amounts go on the wire as whole hundredths in an int: 12.349 becomes 1234, with the
            // third decimal cut off, not rounded. Negative values truncate toward zero, so -1.239
            // gives -123. Convert.ToInt32 throws OverflowException once the amount times 100
            // leaves the int range, about 21474836.47.
            this.netSum = Convert.ToInt32(Decimal.Truncate(netSum * 100));
            this.grossSum = Convert.ToInt32(Decimal.Truncate(grossSum * 100));
            // Provider is ASCII with a one-byte length prefix and non-null, while content is
            // Windows-1251 with a two-byte prefix, so only content can carry Cyrillic text and
            // longer data.
            this.serviceProvider = serviceProvider;
            this.content = content;
            this.key = key;
        }

        /// <summary>
        /// Сумма без учета комиссии провайдера
        /// </summary>
        public decimal NetSum
        {
            get
            {
                // Divides the stored hundredths by 100 again, so 1234 reads back as 12.34; any
                // precision beyond two decimals lost on construction cannot be recovered.
                return (Decimal)netSum / 100;
            }
        }

        /// <summary>
        /// Сумма с комиссией провайдера
        /// </summary>
        public decimal GrossSum
        {
            get
            {
                return (Decimal)grossSum / 100;
            }
        }

        /// <summary>
        /// Идентификатор провайдера услуг
        /// </summary>
        public string ServiceProvider
        {
            get
            {
                return serviceProvider;
            }
        }
        
        /// <summary>
        /// Содержимое платежа
        /// </summary>
        public string Content
        {
            get
            {
                return content;
            }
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
