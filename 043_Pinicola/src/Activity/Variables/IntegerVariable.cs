/*
 * Holds a named 32-bit integer that can be built from an int or parsed from text, with + and *
 * operators that return a new IntegerVariable carrying the left operand's name and leave both
 * operands unchanged. Text is parsed with Convert.ToInt32, and overflow or format errors are
 * rethrown as VariableException. Setting Value or calling FromString changes the number in place
 * and then calls NotifyChange. Equality compares only the stored numbers, not the names.
 */
using System;

namespace Pinicola.Activity.Variables
{
	/// <summary>
	/// Summary description for IntegerVariable.
	/// </summary>
	class IntegerVariable : Variable
	{
		#region Fields

		int val;

		#endregion

		#region Constructor & Destructor

		public IntegerVariable(string name) : base(name)
		{
			val = 0;
		}

		public IntegerVariable(string name, int val) : base(name)
		{
			this.val = val;
		}

		/// <summary>
		/// Unlike ToInteger, an empty string is not treated as 0 here: it fails with a
		/// FormatException, which is wrapped as VariableException.
		/// </summary>
		public IntegerVariable(string name, string val) : base(name)
		{
			try
			{
				this.val = Convert.ToInt32(val);
			}
			catch(OverflowException e)
			{
				throw new VariableException("Неправильный формат числа.", e);
			}
			catch(FormatException e)
			{
				throw new VariableException("Неправильный формат числа.", e);
			}
		}

		#endregion

		#region Operators Over Object

		public static IntegerVariable operator + (IntegerVariable var1, IntegerVariable var2)
		{
			if(var1 == null)
			{
				throw new ArgumentNullException("var1", "Попытка сложения пустых значений." );
			}
			if(var2 == null)
			{
				throw new ArgumentNullException("var2", "Попытка сложения пустых значений.");
			}
			return (IntegerVariable) var1.Add(var2);
		}

		/// <summary>
		/// The text goes through ToInteger, so 5 + "3" yields 8 and 5 + "" yields 5.
		/// </summary>
		public static IntegerVariable operator + (IntegerVariable var, string val)
		{
			return (IntegerVariable) var.Add(val);
		}

		public static IntegerVariable operator * (IntegerVariable var1, IntegerVariable var2)
		{
			if(var1 == null)
			{
				throw new ArgumentNullException("var1", "Попытка умножения пустых значений." );
			}
			if(var2 == null)
			{
				throw new ArgumentNullException("var2", "Попытка умножения пустых значений.");
			}
			return (IntegerVariable) var1.Multiply(var2);
		}

		public static IntegerVariable operator * (IntegerVariable var, string val)
		{
			return (IntegerVariable) var.Multiply(val);
		}

		/// <summary>
		/// Both sides are cast to object so the null tests use reference comparison instead of
		/// calling this operator again.
		/// </summary>
		public static bool operator == (IntegerVariable var1, IntegerVariable var2)
		{
			object op1 = var1;
			object op2 = var2;
			if(op1 == null && op2 == null) return true;
			if(op1 == null && op2 != null) return false;
			if(op1 != null && op2 == null) return false;

			return var1.val == var2.val;
		}
		
		public static bool operator != (IntegerVariable var1, IntegerVariable var2)
		{
			return !(var1 == var2);
		}
		#endregion

		#region Override Methods

		public override string ToString()
		{
			return val.ToString();
		}

		public override bool Equals(object obj)
		{
			if(obj == null) return false;
			IntegerVariable var = obj as IntegerVariable;
			// A non-null argument of another type throws InvalidCastException rather than
			// returning false.
			if(var == null) throw new InvalidCastException("Попытка сравнения переменных разных типов.");
			if(val == var.val) return true;
			return false;
		}
		
		/// <summary>
		/// Every instance gets the same hash, which stays consistent with Equals comparing only
		/// values.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}
		#endregion

		#region Properties

		/// <summary>
		/// An explicit value of 0 also counts as empty.
		/// </summary>
		public override bool IsEmptyValue
		{
			get
			{
				if(val == 0) return true;
				return false;
			}
		}

		public override object Value
		{
			get
			{
				return val;
			}
			set
			{
				// Errors from Convert.ToInt32(object) reach the caller as they are, not wrapped in
				// VariableException.
				val = Convert.ToInt32(value);
				NotifyChange();
			}
		}

		#endregion

		#region Private Methods

		protected override Variable Add(Variable var)
		{
			IntegerVariable iVar = var as IntegerVariable;
			if(iVar == null) throw new InvalidCastException("Попытка сложения переменных разных типов.");
			// The sum is turned into text and parsed back by the string constructor, keeping this
			// variable's name.
			int res = val + iVar.val;
			return new IntegerVariable(name, res.ToString());
		}

		protected override Variable Add(string val)
		{
			int res = this.val + ToInteger(val);
			return new IntegerVariable(name, res.ToString());
		}

		protected override Variable Multiply(Variable var)
		{
			IntegerVariable iVar = var as IntegerVariable;
			if(iVar == null) throw new InvalidCastException("Попытка умножения переменных разных типов.");
			int res = val * iVar.val;
			return new IntegerVariable(name, res.ToString());
		}

		protected override Variable Multiply(string val)
		{
			int res = this.val * ToInteger(val);
			return new IntegerVariable(name, res.ToString());
		}

		public override void FromString(string source)
		{
			val = ToInteger(source);
			NotifyChange();
		}

		/// <summary>
		/// Shared by FromString and the string-based Add and Multiply: an empty string gives 0, and
		/// other text is parsed with the same error wrapping as the string constructor.
		/// </summary>
		private int ToInteger(string source)
		{
			int value = 0;
			if(source == String.Empty) return value;
			try
			{
				value = Convert.ToInt32(source);
			}
			catch(OverflowException e)
			{
				throw new VariableException("Неправильный формат числа.", e);
			}
			catch(FormatException e)
			{
				throw new VariableException("Неправильный формат числа.", e);
			}

			return value;
		}

		#endregion
	}

}
