using System.Text;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.MobilePayment.Messages 
{
	/// <summary>
	/// Сообщение проверки платежа.
	/// </summary>
	public class CheckPaymentMessage : RequestMessage
	{
		#region Private fields

		/// <summary>
		/// Ключ платежа.
		/// </summary>
		[OrderId(3)]
		[LengthType(typeof(byte))]
		[Encoding(EncodingType.Ascii)]
		[CanBeNull(false)]
		private string key;

		#endregion

		#region Public constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="key">Ключ платежа.</param>
		public CheckPaymentMessage(string key)
			: base(MessageConstants.PaymentTypeId, MessageConstants.CheckPaymentOperationId)
		{
			// The key follows the three-byte request header at position 3. It is ASCII with a
			// one-byte length, so at most 255 bytes. The parameterless constructor passes an empty
			// string to keep it non-null.
			this.key = key;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public CheckPaymentMessage()
			: this(string.Empty)
		{
		}

		#endregion

		#region Public properties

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
