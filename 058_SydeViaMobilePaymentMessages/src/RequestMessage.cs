using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.MobilePayment.Messages
{
	/// <summary>
	/// Реализует структуру запроса.
	/// </summary>
	public class RequestMessage
	{
		#region Private constants
		
		/// <summary>
		/// Идентификатор версии сообщения по умолчанию.
		/// </summary>
		private const byte DefaultVersionId = 0;

		#endregion

		#region Private fields

		/// <summary>
		/// Идентификатор типа онлайн платежа.
		/// </summary>
		[OrderId(0)]
		private byte paymentTypeId;

		/// <summary>
		/// Идентификатор операции.
		/// </summary>
		[OrderId(1)]
		private byte operationId;

		/// <summary>
		/// Идентификатор версии сообщения.
		/// </summary>
		[OrderId(2)]
		private byte versionId;

		#endregion

		#region Protected constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="paymentTypeId">Идентификатор типа оналйн платежа.</param>
		/// <param name="operationId">Идентификатор операции.</param>
		protected RequestMessage(byte paymentTypeId, byte operationId)
			: this(paymentTypeId, operationId, DefaultVersionId)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="paymentTypeId">Идентификатор типа оналйн платежа.</param>
		/// <param name="operationId">Идентификатор операции.</param>
		/// <param name="versionId">Идентификатор версии сообщения.</param>
		protected RequestMessage(byte paymentTypeId, byte operationId, byte versionId)
		{
			// The header fields hold serializer positions 0 to 2, so a derived message must number
			// its own fields from 3. Reordering or inserting fields here shifts every field that
			// derived messages put on the wire.
			this.paymentTypeId = paymentTypeId;
			// operationId tells the receiver which body layout follows, for example 3 for create
			// and 4 for check.
			this.operationId = operationId;
			this.versionId = versionId;
		}

		#endregion
	}
}
