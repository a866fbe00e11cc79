using System;

namespace Pinicola.Activity.Variables
{
	/// <summary>
	/// Текстовые переменные.
	/// </summary>
	internal class StringVariable : Variable
	{
		/// <summary>
		/// Empty for a new variable. It can still be null through the two-argument constructor or
		/// FromString.
		/// </summary>
		private string val;

		#region Constructor
		public StringVariable(string name) : base(name)
		{
			val = String.Empty;
		}

		public StringVariable(string name, string val) : base(name)
		{
			this.val = val;
		}
		#endregion

		#region Overiding operators
		/// <summary>
		/// Перегрузка операции сложения. Используется два операанта неопределенного типа. Пригоден только для чисел, строк.
		/// </summary>
		/// <param name="var1">Первый операнд.</param>
		/// <param name="var2">Второй операнд.</param>
		/// <returns>Результат.</returns>
		public static StringVariable operator +(StringVariable var1, StringVariable var2)
		{
			// Both operands must be non-null. The string overload below does not check, so a null
			// variable there throws NullReferenceException instead.
			if(var1 == null)
				throw new ArgumentNullException("var1", "Попытка сложения пустых значений.");

			if(var2 == null)
				throw new ArgumentNullException("var2", "Попытка сложения пустых значений.");

			// Returns a new variable with the same name. The operands are left unchanged and no
			// change notification is sent.
			return (StringVariable)var1.Add(var2);
		}

		/// <summary>
		/// Перегрузка операции сложения. Используется два операанта неопределенного типа. Пригоден только для чисел, строк.
		/// </summary>
		/// <param name="var">Первый операнд.</param>
		/// <param name="val">Второй операнд.</param>
		/// <returns>Результат.</returns>
		public static StringVariable operator +(StringVariable var, string val)
		{
		    return (StringVariable)var.Add(val);
		}

		/// <summary>
		/// Перегрузка операции умножения. Используется два операанта неопределенного типа. Пригоден только для чисел, строк.
		/// </summary>
		/// <param name="var1">Первый операнд.</param>
		/// <param name="var2">Второй операнд.</param>
		/// <returns>Результат.</returns>
		public static StringVariable operator *(StringVariable var1, StringVariable var2)
		{
			if(var1 == null)
				throw new ArgumentNullException("var1", "Попытка конкатенации пустых значений.");

			if(var2 == null)
				throw new ArgumentNullException("var2", "Попытка конкатенации пустых значений.");

			// For strings, multiplication is the same concatenation as addition. For example, "ab"
			// * "cd" gives "abcd".
			return (StringVariable)var1.Multiply((Variable)var2);
		}

		/// <summary>
		/// Перегрузка операции умножения. Используется два операанта неопределенного типа. Пригоден только для чисел, строк.
		/// </summary>
		/// <param name="var">Первый операнд.</param>
		/// <param name="val">Второй операнд.</param>
		/// <returns>Результат.</returns>
		public static StringVariable operator *(StringVariable var, string val)
		{
			return (StringVariable)var.Multiply(val);
		}

		/// <summary>
		/// Casting to object compares references without calling this operator again.
		/// </summary>
		public static bool operator ==(StringVariable var1, StringVariable var2)
		{
			object tmp1 = var1;
			object tmp2 = var2;

			if(tmp1 == null && tmp2 == null)
				return true;
			
			if(tmp1 == null && tmp2 != null)
				return false;

			if(tmp1 != null && tmp2 == null)
				return false;

			// Ordinal string comparison, so case matters.
			return (var1.val == var2.val);
		}

		public static bool operator !=(StringVariable var1, StringVariable var2)
		{
			return !(var1 == var2);
		}
		#endregion

		#region Overriding abstract members
		public override bool IsEmptyValue
		{
			get
			{
				if(val == String.Empty)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Значение переменной.
		/// </summary>
		public override object Value
		{
			get
			{
				return val;
			}

			set
			{
				// Convert.ToString turns null into an empty string and formats numbers with the
				// current culture.
				val = Convert.ToString(value);

				// Уведомляем об изменении значения переменной.
				NotifyChange();
			}
		}

		/// <summary>
		/// Only another StringVariable is accepted. Any other Variable type throws.
		/// </summary>
		protected override Variable Add(Variable var)
		{
			StringVariable fVar = var as StringVariable;
			if(fVar == null)
				throw new InvalidCastException("Попытка сложения переменных разных типов.");

			string res = val + fVar.val;
			return new StringVariable(name, res.ToString());
		}

		protected override Variable Add(string val)
		{
			string res = this.val + val;
			return new StringVariable(name, res);
		}

		protected override Variable Multiply(Variable var)
		{
			StringVariable fVar = var as StringVariable;
			if(fVar == null)
				throw new InvalidCastException("Попытка конкатенации переменных разных типов.");

			string res = val + fVar.val;
			return new StringVariable(name, res.ToString());
		}

		protected override Variable Multiply(string val)
		{
			string res = this.val + val;
			return new StringVariable(name, res);
		}

		/// <summary>
		/// Stores the source as it is, null included, unlike the Value setter.
		/// </summary>
		public override void FromString(string source)
		{
			this.val = source;

			// Уведомляем об изменении значения переменной.
			NotifyChange();
		}

		public override string ToString()
		{
			return val;
		}
		#endregion

		#region Overiding standart members
		/// <summary>
		/// A non-null object of another type throws instead of returning false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;

			StringVariable fVar = obj as StringVariable;
			if(fVar == null)
				throw new InvalidCastException("Попытка сравнения переменных разных типов.");

			if(val == fVar.val)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// A constant hash keeps it consistent with Equals while the value changes, but all
			// instances share one bucket in hash-based collections.
			return 0;
		}
		#endregion
	}
}
