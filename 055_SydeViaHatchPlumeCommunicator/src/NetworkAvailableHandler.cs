namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Делегат для получения индикации о наличии сети.
	/// </summary>
	public delegate bool NetworkAvailableHandler();

}
