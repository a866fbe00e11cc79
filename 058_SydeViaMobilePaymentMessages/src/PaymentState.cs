namespace SydeVia.MobilePayment.State
{
	/// <summary>
	/// Состояние платежа (передается одним байтом, см. <see cref="SydeVia.MobilePayment.Messages.ResponseMessage"/>).
	/// </summary>
	public enum PaymentState : byte
	{
		Undefined,
		Succeeded,
		InProgress,
		Error
	}
}
