using System;

using Pinicola.Activity.Variables.Infrastructure;

namespace Pinicola.Parsing.DataModel {
	///<summary>
	///Параметры переменной
	///</summary>
	class VariableParams {
		///<summary>
		///Имя переменной
		///</summary>
		string name;
		///<summary>
		///Тип переменной
		///</summary>
		string type;
		///<summary>
		///Начальное значение переменной
		///</summary>
		string initialValue;
		
		public VariableParams() {}

		/// <summary>
		/// Name, type and initial value stay as raw strings until the variable is built.
		/// </summary>
		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}
		
		public string Type {
			get {
				return this.type;
			}
			set {
				this.type = value;
			}
		}
		
		public string InitialValue {
			get {
				return this.initialValue;
			}
			set {
				this.initialValue = value;
			}
		}
	}
}
