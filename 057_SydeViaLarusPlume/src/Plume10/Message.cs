/*
 * Holds a Plume 1.0 header together with a single terminal payload, which is either an information
 * message or a security message. The TerminalMessage setter sets the serialized messageType field
 * to match the payload, so that field acts as the tag that tells a reader which payload follows.
 * Serialize writes only the payload. Deserialize checks the header values that are already set,
 * then uses messageType to choose which payload class to read.
 */
using System;
using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume10
{
    /// <summary>
    /// Сообщение Plume1.0.
    /// </summary>
    [CustomSerializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class Message : PlumeHeader, ICustomBinarySerializer
    {
        /// <summary>
        /// Тип сообщения.
        /// </summary>
        [OrderId(2)]
        private MessageType messageType;

        /// <summary>
        /// Cодержимое сообщения (запрос или ответ).
        /// </summary>
        [NotSerializable]
        private BaseTerminalMessage terminalMessage;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public Message()
        {
            // 0x01000000 is the only version that Deserialize accepts.
            Version = 0x01000000;
            Reserved = 0;
            messageType = MessageType.Unknown;
            terminalMessage = null;
        }
        
        /// <summary>
        /// Тип сообщения.
        /// </summary>
        public MessageType MessageType
        {
            get { return messageType; }
        }

        /// <summary>
        /// Содержимое сообщения (запрос или ответ).
        /// </summary>
        public BaseTerminalMessage TerminalMessage
        {
            get { return terminalMessage; }

            set
            {
                // Both fields are reset first, so a null value or any other BaseTerminalMessage
                // subclass leaves the message empty with type Unknown instead of keeping the old
                // payload.
                messageType = MessageType.Unknown;
                terminalMessage = null;
                if (value != null)
                {
                    if (value is TerminalInformationMessage)
                    {
                        messageType = MessageType.Information;
                        terminalMessage = value;
                    }
                    else if (value is TerminalSecurityMessage)
                    {
                        messageType = MessageType.Security;
                        terminalMessage = value;
                    }

                    // ничего не делается (messageType = MessageType.Unknown)
                }
            }
        }

        /// <summary>
        /// Сериализует элементы объекта.
        /// </summary>
        /// <param name="serializer">Объект сериализации.</param>
        public virtual void Serialize(IBinarySerializer serializer)
        {
            // Only the payload is written here, and the reader picks its class from messageType,
            // so the setter must keep the two in step.
            serializer.Serialize(terminalMessage);
        }

        /// <summary>
        /// Десериализует элементы объекта.
        /// </summary>
        /// <param name="deserializer">Объект десериализации.</param>
        public virtual void Deserialize(IBinaryDeserializer deserializer)
        {
            // Any other header version is rejected.
            if (Version != 0x01000000)
            {
                throw new DeserializeException();
            }

            // An Unknown type has no payload class to read into, so it is refused.
            if (messageType == MessageType.Unknown)
            {
                throw new DeserializeException();
            }

            if (messageType == MessageType.Information)
            {
                terminalMessage = deserializer.Deserialize(
                    typeof(TerminalInformationMessage)) as TerminalInformationMessage;
            }
            else
            {
                // Every remaining non-Information type is read as a security payload, and the as
                // cast gives null if the deserializer returns some other object.
                terminalMessage = deserializer.Deserialize(
                    typeof(TerminalSecurityMessage)) as TerminalSecurityMessage;
            }
        }
    }
}
