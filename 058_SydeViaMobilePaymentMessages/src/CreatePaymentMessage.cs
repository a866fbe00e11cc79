using System;
using System.Text;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.MobilePayment.Messages 
{
	/// <summary>
	/// Сообщение создания платежа.
	/// </summary>
	public class CreatePaymentMessage : RequestMessage
	{
		#region Private fields

		/// <summary>
		/// Сумма предоставления услуги - выража в копейках.
		/// </summary>
		[OrderId(3)]
		private UInt32 netSum;

		/// <summary>
		/// Сумма к оплате выраженная в копейках.
		/// </summary>
		[OrderId(4)]
		private UInt32 grossSum;

		/// <summary>
		/// Номер телефона.
		/// </summary>
		[OrderId(5)]
		[LengthType(typeof(byte))]
		[Encoding(EncodingType.Ascii)]
		[CanBeNull(false)]
		private string phoneNumber;

		/// <summary>
		/// Идентификатор провайдера услуг.
		/// </summary>
		[OrderId(6)]
		[LengthType(typeof(byte))]
		[Encoding(EncodingType.Ascii)]
		[CanBeNull(false)]
		private string serviceProvider;

		/// <summary>
		/// Ключ платежа.
		/// </summary>
		[OrderId(7)]
		[LengthType(typeof(byte))]
		[Encoding(EncodingType.Ascii)]
		[CanBeNull(false)]
		private string key;

		#endregion

		#region Public constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="netSum">Сумма предоставления услуги.</param>
		/// <param name="grossSum">Сумма к оплате.</param>
		/// <param name="phoneNumber">Номер телефона.</param>
		/// <param name="serviceProvider">Идентификатор провайдера услуги.</param>
		/// <param name="key">Ключ платежа.</param>
		public CreatePaymentMessage(decimal netSum, decimal grossSum, string phoneNumber,
								 string serviceProvider, string key)
			: base(MessageConstants.PaymentTypeId, MessageConstants.CreatePaymentOperationId)
		{
			// Amounts go on the wire as whole kopecks. 12.34 becomes 1234. Convert.ToUInt32 rounds
			// to the nearest value with ties to even, so 12.345 becomes 1234. A negative amount,
			// or one above 42949672.95, throws OverflowException.
			this.netSum = Convert.ToUInt32(netSum * 100);
			this.grossSum = Convert.ToUInt32(grossSum * 100);
			// The strings are marked non-nullable, ASCII and byte-length-prefixed, so each one is
			// limited to 255 bytes once encoded.
			this.phoneNumber = phoneNumber;
			this.serviceProvider = serviceProvider;
			this.key = key;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public CreatePaymentMessage()
			: this(0, 0, string.Empty, string.Empty, string.Empty)
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Сумма предоставления услуги.
		/// </summary>
		public decimal NetSum
		{
			// This reverses the kopeck scaling, so a stored 1234 reads back as 12.34. Any rounding
			// done in the constructor is not recovered.
			get { return Convert.ToDecimal(this.netSum) / 100; }
		}

		/// <summary>
		/// Сумма к оплате.
		/// </summary>
		public decimal GrossSum
		{
			get { return Convert.ToDecimal(this.grossSum) / 100; }
		}

		/// <summary>
		/// Номер телефона, с которого перечисляется оплата.
		/// </summary>
		public string PhoneNumber
		{
			get { return this.phoneNumber; }
		}

		/// <summary>
		/// Идентификатор провайдера услуги.
		/// </summary>
		public string ServiceProvider
		{
			get { return this.serviceProvider; }
		}

		/// <summary>
		/// Ключ платежа.
		/// </summary>
		public string Key
		{
			get { return this.key; }
		}

		#endregion
	}
}
