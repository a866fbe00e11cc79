namespace SydeVia.CustomizablePayment.State
{
    /// <summary>
    /// Состояние платежа (передается одним байтом, см. <see cref="SydeVia.CustomizablePayment.Messages.Response"/>).
    /// </summary>
    public enum PaymentState : byte
    {
        SUCCEEDED = 0,
        IN_PROGRESS = 1,
        ERROR = 2,
        CANCELLED = 3,
        INTERNAL_ERROR = 4
    }
}
