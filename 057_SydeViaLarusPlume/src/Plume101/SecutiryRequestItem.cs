using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Базовый класс запросов типа RequestType.Security.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class SecutiryRequestItem : RequestItem
    {
        /// <summary>
        /// Дата и время, когда произошло нарушение.
        /// </summary>
        [OrderId(0)]
        private DateTime dateTime;

        /// <summary>
        /// Тип запроса.
        /// </summary>
        [NotSerializable]
        private RequestType requestType;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        protected SecutiryRequestItem(RequestType requestType)
        {
            // MinValue marks a time that has not been set; the requestType is fixed by the
            // subclass and is not written to the stream.
            dateTime = DateTime.MinValue;
            this.requestType = requestType;
        }

        /// <summary>
        /// Дата и время, когда произошло нарушение.
        /// </summary>
        public DateTime DateTime
        {
            get { return dateTime; }

            set { dateTime = value; }
        }

        /// <summary>
        /// Тип предыдущего запроса.
        /// </summary>
        public override RequestType RequestType
        {
            // Comes from the constructor, not from the stream, so the concrete class decides the
            // type after reading.
            get { return requestType; }
        }
    }
}
