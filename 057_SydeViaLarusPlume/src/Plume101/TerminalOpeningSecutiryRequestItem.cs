using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Запрос, в котором содержится информация об открытии крышки терминала:
    /// тип запроса: RequestType.Security.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class TerminalOpeningSecutiryRequestItem : SecutiryRequestItem
    {
        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public TerminalOpeningSecutiryRequestItem()
            : base(RequestType.TerminalOpeningSecutiry)
        {
        }

        public override string ToString()
        {
            // Only the violation time is carried; this item has no fields of its own beyond the
            // base class.
            return
                "Вскрытие терминала, время вскрытия '" + DateTime.ToString("F") + "'.";
        }
    }
}
