namespace SydeVia.Hatch.Common.BinarySerializer
{
	/// <summary>
	/// Класс, помеченный <see cref="CustomSerializableAttribute"/>, дописывает и читает свои данные сам,
	/// после полей с <see cref="OrderIdAttribute"/>.
	/// </summary>
	public interface ICustomBinarySerializer
	{
		void Serialize(IBinarySerializer serializer);

		void Deserialize(IBinaryDeserializer deserializer);
	}
}
