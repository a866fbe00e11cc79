/*
 * BinaryDeserializer throws it for unsupported types and wraps every other read failure in it,
 * keeping the cause as the inner exception.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;

	/// <summary>
	/// Ошибка десериализации объекта.
	/// </summary>
	public class DeserializeException : BinarySerializerException
	{
		public DeserializeException()
		{
		}

		public DeserializeException(string message)
			: base(message)
		{
		}

		public DeserializeException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
