/*
 * Common base of SerializeException and DeserializeException; SerializableField throws it directly
 * for a field without OrderId.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;

	/// <summary>
	/// Ошибка сериализатора.
	/// </summary>
	public class BinarySerializerException : ApplicationException
	{
		public BinarySerializerException()
		{
		}

		public BinarySerializerException(string message)
			: base(message)
		{
		}

		public BinarySerializerException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
