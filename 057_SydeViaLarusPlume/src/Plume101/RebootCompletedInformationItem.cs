using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Запрос, в котором содержится информация о перезагрузке терминала:
    /// тип информационного запроса: InformationType.RebootCompleted.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class RebootCompletedInformationItem : InformationItem
    {
        /// <summary>
        /// Уникальный номер перезагрузки.
        /// </summary>
        [OrderId(0)]
        private Guid rebootId;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public RebootCompletedInformationItem()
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

        public override InformationType InformationType
        {
            // Fixed by the class and used as the flag bit that selects this item during reading.
            get { return InformationType.RebootCompleted; }
        }

        public override string ToString()
        {
            return "Терминал перезгружен, идентификатор перезагрузки '" + rebootId.ToString() + "'.";
        }
    }
}
