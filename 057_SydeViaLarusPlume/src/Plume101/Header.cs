using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Стандартный заголовок Plume1.01. Содержит количество стандартный полей сообщения Plume.
    /// </summary>
    [CustomSerializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class Header : PlumeHeader, ICustomBinarySerializer
    {
        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        protected Header()
        {
            // The Plume1.01 version tag; Deserialize rejects any other value, so this must stay
            // equal to the constant checked there.
            Version = 0x01000100;
            Reserved = 0;
        }

        /// <summary>
        /// Сериализует элементы объекта.
        /// </summary>
        /// <param name="serializer">Объект сериализации.</param>
        public virtual void Serialize(IBinarySerializer serializer)
        {
            // do nothing.
        }

        /// <summary>
        /// Десериализует элементы объекта.
        /// </summary>
        /// <param name="deserializer">Объект десериализации.</param>
        public virtual void Deserialize(IBinaryDeserializer deserializer)
        {
            // By this point the serializer has already filled the header fields, so a stream
            // written under another protocol version is rejected here before any items are read.
            if (0x01000100 != Version)
            {
                throw new DeserializeException();
            }
        }
    }
}
