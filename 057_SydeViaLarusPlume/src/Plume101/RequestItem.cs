using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Запросы типовые: описывает элемент в сообщении Request.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class RequestItem
    {
        /// <summary>
        /// Тип предыдущего запроса.
        /// </summary>
        public abstract RequestType RequestType { get; }
    }
}
