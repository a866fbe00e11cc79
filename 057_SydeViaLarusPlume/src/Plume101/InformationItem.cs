using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Базовый элемент информационного запроса терминала Plume1.01.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class InformationItem
    {
        /// <summary>
        /// Used as a flag bit; InformationRequestItem reads and orders its items by this value.
        /// </summary>
        public abstract InformationType InformationType { get; }
    }
}
