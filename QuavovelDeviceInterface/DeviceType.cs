namespace QuavovelDeviceInterface
{
    /// <summary>
    /// Class of a device. The switchers keep one reset flag per value and index it by (int)type, so the
    /// values run from 0 without gaps. TorraNor.DeviceDescriptor sets every registered device to
    /// SubOrdinary (the connector to Connector); the classes the core allows or denies are aliases of
    /// those two.
    /// </summary>
    public enum DeviceType : int
    {
        None = 0,
        NONE = None,
        Unknown = None,
        Undefined = None,
        DTYPE_NONE = None,
        Generic = 1,
        Emulator = 2,
        Inproc = 3,
        NETWORKLESS = 4,
        DTRS232 = 5,
        PTR = 6,
        SubOrdinary = 7,
        Connector = 8,
        All = SubOrdinary,
        BillAcceptor = SubOrdinary,
        PaymentServer = Connector
    }
}
