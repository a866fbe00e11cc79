namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	[AttributeUsage(System.AttributeTargets.Field)]
	public class ContainsNullAttribute : System.Attribute
	{
		private bool containsNull;

		/// <summary>
	    ///Конструктор заполняет значения переменных. 
		///containsNull - булевое значение
		/// </summary>
		public ContainsNullAttribute (bool containsNull)
		{
			this.containsNull = containsNull;
		}

        /// <summary>
        /// возвращает значение аттрибута "Содержит null"
        /// </summary>
		public bool ContainsNull
		{
			get { return containsNull; }
		}
	}
}
