namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Режим выравнивания текста
	/// </summary>
	public enum Alignment
	{
		/// <summary>
		/// Left is 0, the value a field of this type has when never set.
		/// </summary>
		Left,
		Center,
		Right
	}
}
