namespace Quavovel.Automata
{
	// ИНТЕРФЕЙС ПРИЕМНИКА СОБЫТИЙ
	// ---------------------------
	internal interface IEventSink
	{
		// СГЕНЕРИРОВАТЬ СОБЫТИЕ
		// ---------------------
		void CastEvent (MachineEvent e);
	}
}
