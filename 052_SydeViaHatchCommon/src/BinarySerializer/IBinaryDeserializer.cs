namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;

	/// <summary>
	/// Десериализатор объектов из массива байтов.
	/// </summary>
	public interface IBinaryDeserializer
	{
		/// <summary>
		/// Читает следующий объект заданного типа.
		/// </summary>
		object Deserialize(Type type);
	}
}
