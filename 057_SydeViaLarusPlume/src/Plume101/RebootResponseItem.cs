using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Ответ о перезагрузке: описывает элемент в сообщении Response.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class RebootResponseItem : ResponseItem
    {
        /// <summary>
        /// Уникальный номер перезагрузки.
        /// </summary>
        [OrderId(0)]
        private Guid rebootId;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public RebootResponseItem()
        {
            // Guid.Empty means no reboot id has been assigned.
            rebootId = Guid.Empty;
        }

        /// <summary>
        /// Уникальный номер перезагрузки.
        /// </summary>
        public Guid RebootId
        {
            get { return rebootId; }

            set { rebootId = value; }
        }

        public override ResponseType ResponseType
        {
            // Fixed by the class; the type is not read from the stream.
            get { return ResponseType.Reboot; }
        }

        public override string ToString()
        {
            return "Перезагрузка, номер = '" + rebootId.ToString() + "'.";
        }
    }
}
