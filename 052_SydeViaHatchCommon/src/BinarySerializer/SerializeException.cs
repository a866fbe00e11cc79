/*
 * BinarySerializer throws it for null values and unsupported types and wraps any other failure in
 * it, keeping the cause as the inner exception.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;

	/// <summary>
	/// Ошибка сериализации объекта.
	/// </summary>
	public class SerializeException : BinarySerializerException
	{
		public SerializeException()
		{
		}

		public SerializeException(string message)
			: base(message)
		{
		}

		public SerializeException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
