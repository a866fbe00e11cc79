using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume
{
    /// <summary>
    /// Количество стандартный полей сообщения Plume.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class PlumeHeader
    {
        /// <summary>
        /// Версия.
        /// </summary>
        [OrderId(0)]
        private uint version;

        /// <summary>
        /// Резерв.
        /// </summary>
        [OrderId(1)]
        private int reserved;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public PlumeHeader()
        {
            // Both fields default to zero; the version-specific subclasses overwrite Version in
            // their own constructors, so a bare header carries no valid protocol version.
            version = 0;
            reserved = 0;
        }

        /// <summary>
        /// Версия.
        /// </summary>
        public uint Version
        {
            // The serializer reads and writes this field first (OrderId 0), so the version is
            // known before any subclass checks it in Deserialize.
            get { return version; }

            set { version = value; }
        }

        /// <summary>
        /// Резерв.
        /// </summary>
        public int Reserved
        {
            get { return reserved; }

            set { reserved = value; }
        }
    }
}
