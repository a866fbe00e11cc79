namespace GprsConnector
{
	/// <summary>
	/// Определяет методы открытия и закрытия соединений.
	/// </summary>
	internal interface IConnection
	{
		/// <summary>
		/// CloseConnection is its counterpart, ending what this opens.
		/// </summary>
		void OpenConnection();

		void CloseConnection();
	}
}
