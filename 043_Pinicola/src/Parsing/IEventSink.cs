namespace Pinicola.Parsing
{
	/// <summary>
	/// Интерфейс обработчика событий.
	/// </summary>
	internal interface IEventSink
	{
		/// <summary>
		/// Получение события.
		/// </summary>
		/// <param name="e">Событие.</param>
		void CastEvent(MachineEvent e);
	}
}
