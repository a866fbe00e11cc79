using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume10
{
    /// <summary>
    /// Сообщение ответ терминала Plume1.0.
    /// </summary>
    [CustomSerializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class Response : PlumeHeader, ICustomBinarySerializer
    {
        /// <summary>
        /// Признак подтверждения перевода терминала в рабочее состояние,
        /// если его состояние было запрещенным. Если терминал был
        /// уже в рабочем состоянии то параметр игнорируется.
        /// Если terminalEnabled == true то флаг сбрасывается.
        /// </summary>
        [OrderId(2)]
        private bool terminalEnabled;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public Response()
        {
            // Plume1.0 version tag, although this file lives under Plume1.01; Deserialize accepts
            // only this value.
            Version = 0x01000000;
            Reserved = 0;
            terminalEnabled = false;
        }

        /// <summary>
        /// Признак подтверждения перевода терминала в рабочее состояние.
        /// </summary>
        public bool TerminalEnabled
        {
            get { return terminalEnabled; }

            // Written after the header fields, per OrderId 2.
            set { terminalEnabled = value; }
        }

        /// <summary>
        /// Сериализует элементы объекта.
        /// </summary>
        /// <param name="serializer">Объект сериализации.</param>
        public virtual void Serialize(IBinarySerializer serializer)
        {
        }

        /// <summary>
        /// Десериализует элементы объекта.
        /// </summary>
        /// <param name="deserializer">Объект десериализации.</param>
        public virtual void Deserialize(IBinaryDeserializer deserializer)
        {
            // The header has already been read here; any version other than 1.0 is rejected.
            if (Version != 0x01000000)
            {
                throw new DeserializeException();
            }
        }
    }
}
