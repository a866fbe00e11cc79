using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Описывает параметры для Действия Multiply
	/// </summary>
	class MultiplyParams
	{
		#region Attributes
		/// <summary>
		/// Both values start empty rather than null, so an unset attribute reads as "".
		/// </summary>
		string variable = string.Empty;
		string val = string.Empty;
		#endregion
		
		public MultiplyParams()
		{
		}
		
		#region Properties
		/// <summary>
		///  имя переменной
		/// </summary>
		public String Variable
		{
			get
			{
				return variable;
			}
			set
			{
				variable = value;
			}
		}
		
		/// <summary>
		/// значение переменной 
		/// </summary>
		public String Value
		{
			get
			{
				return val;
			}
			set
			{
				val = value;
			}
		}
		#endregion
	}
}
