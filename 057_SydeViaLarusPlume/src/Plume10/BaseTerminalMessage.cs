using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume10
{
    /// <summary>
    /// Содержимое сообщения терминала. Запрос и ответ.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class BaseTerminalMessage
    {
        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public BaseTerminalMessage()
        {
        }
    }
}
