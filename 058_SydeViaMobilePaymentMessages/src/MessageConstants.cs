namespace SydeVia.MobilePayment.Messages
{
	/// <summary>
	/// Константы модуля.
	/// </summary>
	internal class MessageConstants
	{
		#region Public constants

		/// <summary>
		/// Идентификатор типа мобильного платежа - Мобильные платежи.
		/// </summary>
		public const byte PaymentTypeId = 1;

		/// <summary>
		/// Идентификатор операции создания мобильного платежа.
		/// </summary>
		public const byte CreatePaymentOperationId = 3;

		/// <summary>
		/// Идентификатор операции проверки мобильного платежа.
		/// </summary>
		public const byte CheckPaymentOperationId = 4;

		#endregion

		#region Private constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		private MessageConstants()
		{
		}

		#endregion
	}
}
