using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Базовый элемент ответа. Ответ сообщения Response.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class ResponseItem
    {
        /// <summary>
        /// Тип ответа.
        /// </summary>
        public abstract ResponseType ResponseType { get; }
    }
}
