namespace Pinicola.Parsing.DataModel {
	///<summary>
	///Параметры для рекламрной картинки
	///</summary>
	class BannerImageParams {
		///<summary>
		///Имя рекламной картинки
		///</summary> 
		string name;
		public BannerImageParams() {}

		/// <summary>
		/// The name defaults to null, not empty.
		/// </summary>
		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}
	}
}
