namespace Quavovel.MessageMapping
{
	// ИНТЕРФЕЙС ОБРАБОТЧИКА СОБЫТИЯ
	// -----------------------------
	public interface MessageHandler
	{
		// ВЫПОЛНИТЬ
		// ---------
		void Execute (MessageEnvironment environment);
	}
}
