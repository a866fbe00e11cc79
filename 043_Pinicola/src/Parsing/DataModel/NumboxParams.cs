using Pinicola.Visualization.Controls;

namespace Pinicola.Parsing.DataModel {
	///<summary>
	///Параметры для инициализации элемента Numbox
	///</summary>
	class NumboxParams {
		///<summary>
		///Имя Numbox
		///</summary>
		string name = string.Empty;
		///<summary>
		///X-координата левого верхнего угла Numbox
		///</summary>
		int x = 0;
		///<summary>
		///Y-координата левого верхнего угла Numbox
		///</summary>
		int y = 0;
		///<summary>
		///Высота Numbox
		///</summary>
		int cellHeight = 0;
		///<summary>
		///Ширина Numbox
		///</summary>
		int cellWidth = 0;
		///<summary>
		///Имя переменной, используемое в качестве источника данных
		///</summary>
		string variable = string.Empty;
		///<summary>
		///Выравнивание
		///</summary>
		Alignment alignment = Alignment.Right;
		///<summary>
		///Шаблон интервала
		///</summary>
		string intervalPattern = string.Empty;
		///<summary>
		///Шрифт
		///</summary>
		FontDescription font;
		
		public NumboxParams() {
		}
		
		///<summary>
		///Очищает объект
		///</summary>
		public void Clear() {
			// Restores the field defaults so the object can be reused while parsing the next
			// Numbox.
			this.name = string.Empty;
			this.x = 0;
			this.y = 0;
			this.cellHeight = 0;
			// Goes through the property setter, which only assigns the field.
			this.CellWidth = 0;
			this.variable = string.Empty;
			this.alignment = Alignment.Right;
			this.intervalPattern = string.Empty;
			this.font = null;
		}
		
		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}
		
		public int X {
			get {
				return this.x;
			}
			set {
				this.x = value;
			}
		}
		
		public int Y {
			get {
				return this.y;
			}
			set {
				this.y = value;
			}
		}
		
		public int CellHeight {
			get {
				return this.cellHeight;
			}
			set {
				this.cellHeight = value;
			}
		}
		
		public int CellWidth {
			get {
				return this.cellWidth;
			}
			set {
				this.cellWidth = value;
			}
		}
		
		public string Variable {
			get {
				return this.variable;
			}
			set {
				this.variable = value;
			}
		}
		
		public Alignment Alignment {
			get {
				return this.alignment;
			}
			set {
				this.alignment = value;
			}
		}
		
		public string IntervalPattern {
			get {
				return this.intervalPattern;
			}
			set {
				this.intervalPattern = value;
			}
		}
		
		public FontDescription Font {
			get {
				return this.font;
			}
			set {
				this.font = value;
			}
		}
	}
}
