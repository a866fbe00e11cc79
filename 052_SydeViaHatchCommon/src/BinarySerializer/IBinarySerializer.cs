namespace SydeVia.Hatch.Common.BinarySerializer
{
	/// <summary>
	/// Сериализатор объектов в массив байтов.
	/// </summary>
	public interface IBinarySerializer
	{
		/// <summary>
		/// Дописывает объект в конец сериализованных данных.
		/// </summary>
		void Serialize(object obj);
	}
}
