namespace Pinicola.Parsing.DataModel {
	///<summary>
	///Параметры скрипта
	///</summary>
	class ScriptParams {
		///<summary>
		///Имя файла со скриптом
		///</summary>
		string file;
		
		/// <summary>
		/// The file name starts empty, not null.
		/// </summary>
		public ScriptParams() {
			this.file = string.Empty;
		}
		
		#region Properties
		public string File {
			get {
				return file;
			}
			set {
				file = value;
			}
		}
		#endregion
	}
}
