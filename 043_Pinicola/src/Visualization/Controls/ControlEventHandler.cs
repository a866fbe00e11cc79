namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Обработчик событий элементов управления.
	/// </summary>
	public delegate void ControlEventHandler(object sender);
}
