namespace GprsConnector
{
	/// <summary>
	/// Делегат для обработки событий установления и потери соединений.
	/// </summary>
	public delegate void ConnectionEventHandler();
}
