namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Интерфейс механизма буферизации.
	/// </summary>
	public interface IBuffer
	{
		/// <summary>
		/// Помещает пакет в конец буфера.
		/// </summary>
		/// <param name="item">Пакет для помещения.</param>
		void PushBack(RequestPacket item);

		/// <summary>
		/// Проверяет наличие объектов в буфере.
		/// </summary>
		/// <returns>Объект из начала буфера.</returns>
		RequestPacket Peek();

		/// <summary>
		/// Удаляет и возвращает объект из начала буфера.
		/// </summary>
		/// <returns>Объект из начала буфера.</returns>
		RequestPacket Poke();

		/// <summary>
		/// Количество объектов в буфере.
		/// </summary>
		int Count { get; }

	}

}
