/*
 * Holds one file path as a mutable parameter object; the class only stores the value and returns
 * it through its property.
 */
namespace Pinicola.Parsing.DataModel
{
	internal class LoadPropertiesParams
	{		
    private string file;
    //--------------------------------------------------------
		public LoadPropertiesParams()
		{
		}
    //--------------------------------------------------------
    public string File
    {
      get { return file; }
      set { file = value; }
    }
    //--------------------------------------------------------
	}
}
