/*
 * Holds one name value, which starts as an empty string rather than null until set.
 */
namespace Pinicola.Parsing.DataModel
{
	internal class RedrawParams
	{
		private string name = string.Empty;
		
		public RedrawParams()
		{
		}
		
		/// <summary>
		/// Имя переопределяемого окна.
		/// </summary>
		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}
	}
}
