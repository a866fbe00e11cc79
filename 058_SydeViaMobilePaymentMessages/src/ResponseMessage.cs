using System.Text;
using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.MobilePayment.State;

namespace SydeVia.MobilePayment.Messages 
{
	/// <summary>
	/// Сообщение - ответ.
	/// </summary>
	public class ResponseMessage
	{
		#region Private fields

		/// <summary>
		/// Ключ платежа.
		/// </summary>
		[OrderId(0)]
		[LengthType(typeof(byte))]
		[Encoding(EncodingType.Ascii)]
		[CanBeNull(false)]
		private string key;

		/// <summary>
		/// Состояние платежа.
		/// </summary>
		[OrderId(1)]
		private PaymentState state;

		#endregion

		#region Public constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="key">Ключ платежа.</param>
		/// <param name="state">Состояние первода денег.</param>
		public ResponseMessage(string key, PaymentState state)
		{
			// The key is written first with a one-byte length prefix, and the state follows. Both
			// sides must keep this order.
			this.key = key;
			// The parameterless constructor starts with an empty key and PaymentState.Undefined,
			// so the key is non-null before any value is assigned.
			this.state = state;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public ResponseMessage()
			: this(string.Empty, PaymentState.Undefined)
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Ключ платежа.
		/// </summary>
		public string Key
		{
			get { return key; }
		}

		/// <summary>
		/// Состояние платежа.
		/// </summary>
		public PaymentState State
		{
			get { return this.state; }
		}

		#endregion
	}
}
