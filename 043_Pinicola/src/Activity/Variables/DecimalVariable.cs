using System;
using Pinicola.Activity.Variables;

namespace Pinicola.Activity.Variables
{
	/// <summary>
	/// Переменная для хранения дробных значений. 
	/// Приводится к типу System.Decimal. Используется для вычислений с фиксированой дробной
	/// частью.
	/// </summary>
	internal class DecimalVariable: Variable
	{
		/// <summary>
		/// Содержит переменное значение.
		/// </summary>
		private decimal val;

		/// <summary>
		/// Создает новый экземпляр класса <see cref="DecimalVariable"/> с 
		/// неопределенной величиной и заданным именем.
		/// </summary>
		/// <param name="name">Имя переменной.</param>
		public DecimalVariable(string name): base(name) 
		{
			// Zero is also what IsEmptyValue treats as empty, so a new unnamed-value variable
			// reports empty.
			val = 0;
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="DecimalVariable"/> с
		/// заданной величиной и именем.
		/// </summary>
		/// <param name="name">Имя переменной.</param>
		/// <param name="val">Значение переменной.</param>
		public DecimalVariable(string name, decimal val): base(name) 
		{
			this.val = val;
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="DecimalVariable"/> с 
		/// заданным именем и величиной переменной, заданной символьным выражением.
		/// Символьное выражение приводится к типу System.Decimal.
		/// </summary>
		/// <param name="name">Имя переменной.</param>
		/// <param name="val">Символьное выражение, описывающее величину переменной.</param>
		public DecimalVariable(string name, string val): base(name) 
		{
			// Unlike ToDecimal, an empty string is not mapped to zero here: it throws and becomes
			// a VariableException.
			try
			{
				this.val = Convert.ToDecimal(val);
			}
			catch(OverflowException ex)
			{
				throw new VariableException("Неправильный формат переменной.", ex);
			}
			catch(FormatException ex) 
			{
				throw new VariableException("Неправильный формат переменной.", ex);
			}
		}

		public static DecimalVariable operator +(DecimalVariable var1, DecimalVariable var2)
		{
			if(var1 == null)
				throw new ArgumentNullException("var1", "Попытка сложения пустых значений.");
			if(var2 == null)
				throw new ArgumentNullException("var2", "Попытка сложения пустых значений.");

			return (DecimalVariable)var1.Add(var2);
		}

		/// <summary>
		/// An empty string adds zero, as ToDecimal maps it to 0.
		/// </summary>
		public static DecimalVariable operator +(DecimalVariable var, string val)
		{
			return (DecimalVariable)var.Add(val);
		}

		public static DecimalVariable operator *(DecimalVariable var1, DecimalVariable var2)
		{
			if(var1 == null)
				throw new ArgumentNullException("var1", "Попытка умножения пустых значений.");
			if(var2 == null)
				throw new ArgumentNullException("var2", "Попытка умноежния пустых значений.");

			return (DecimalVariable)var1.Multiply(var2);
		}

		public static DecimalVariable operator *(DecimalVariable var, string val)
		{
			return (DecimalVariable)var.Multiply(val);
		}

		public static bool operator ==(DecimalVariable var1, DecimalVariable var2)
		{
			// Object.Equals is used instead of == so that this operator does not call itself
			// recursively.
			if( Object.Equals(var1, null) && Object.Equals(var2, null))
				return true;
			if(Object.Equals(var1, null) && !Object.Equals(var2, null))
				return false;
			if(!Object.Equals(var1, null) && Object.Equals(var2, null))
				return false;

			return ((DecimalVariable)var1).val == ((DecimalVariable)var2).val;
		}

		public static bool operator !=(DecimalVariable var1, DecimalVariable var2)
		{
			return !(var1 == var2);
		}
	
		/// <summary>
		/// Свойство указывающее является ли значением переменной неопределенность, т.е. является значение 
		/// переменной пустым.
		/// Возвращает значение типа System.Boolean.
		/// </summary>
		public override bool IsEmptyValue
		{
			get
			{
				// An explicit value of 0 cannot be told apart from an unset one. For example, 5 +
				// (-5) gives an empty variable.
				if(val == 0)
					return true;
				else
					return false;
			}
		}
	
		/// <summary>
		/// Складывает две переменных.
		/// </summary>
		/// <param name="var">Переменная типа System.Decimal.</param>
		/// <returns>Новый экземпляр класса <see cref="Variable"/>. Результат сложения
		/// переменной и переданого параметра.</returns>
		protected override Variable Add(Variable var)
		{
			DecimalVariable longVar = var as DecimalVariable;
			if(longVar == null)
				throw new InvalidCastException("Попытка сложения переменных разных типов.");

			// The result keeps the left operand's name. For example, 1.5 + 2.25 gives 3.75 under
			// var1's name.
			decimal res = val + longVar.val;

			// The result passes through its string form. ToString and Convert.ToDecimal both use
			// the current culture, so the value survives the round trip.
			return new DecimalVariable(name, res.ToString());
		}

		/// <summary>
		/// Складывает числовое значение переменной со строкой, приведенной к числовому типу.
		/// </summary>
		/// <param name="val">Строка, содержащая число.</param>
		/// <returns>Новый экземпляр класса <see cref="Variable"/>. Результат сложения.</returns>
		protected override Variable Add(string val)
		{
			decimal res = this.val + ToDecimal(val);
			return new DecimalVariable(name, res.ToString());
		}

		/// <summary>
		/// Умножает значения двух переменных.
		/// </summary>
		/// <param name="var">Второй множитель.</param>
		/// <returns>Новый экземпляр класса <see cref="Variable"/>. Результат умножения переменной
		/// на переданое значение.</returns>
		protected override Variable Multiply(Variable var)
		{
			DecimalVariable decVar = var as DecimalVariable;
			if(decVar == null)
				throw new InvalidCastException("Попытка умножения переменных разных типов.");

			// As with Add, the product takes this variable's name. For example, 2.5 * 4 gives
			// 10.0.
			decimal res = val * decVar.val;
			return new DecimalVariable(name, res.ToString());
		}

		/// <summary>
		/// Умножает значение переменной на число, заданное символьным выражением.
		/// </summary>
		/// <param name="val">Второй множитель, заданный символьным выражением.</param>
		/// <returns>Новый экземпляр класса <see cref="Variable"/>. Результат умножения.</returns>
		protected override Variable Multiply(string val)
		{
			decimal res = this.val * ToDecimal(val);
			return new DecimalVariable(name, res.ToString());
		}

		/// <summary>
		/// Устанавливает величину переменной, по символьному выражению, приводя его к типу данной переменной.
		/// </summary>
		/// <param name="source">Строка, представляющая собой число.</param>
		public override void FromString(string source)
		{
			// NotifyChange runs only after the value is stored, so listeners read the new value. A
			// parse error leaves val unchanged and sends no notice.
			val = ToDecimal(source);
			NotifyChange();
		}

		/// <summary>
		/// Служит основной хеш-функцией для алгоритма хеширования.
		/// </summary>
		/// <returns>Основной хеш-функция.</returns>
		public override int GetHashCode()
		{
			// A constant keeps the hash consistent with value-based Equals, even though val can
			// change later through FromString or Value.
			return 0;
		}

		/// <summary>
		/// Возвращает значение переменной в строчном представлении.
		/// </summary>
		/// <returns>Величина переменной в строчном представлении.</returns>
		public override string ToString()
		{
			// "f" uses the current culture's number of decimal digits, often two. Then 3.456
			// prints as "3.46" while val keeps 3.456.
			return val.ToString("f");
		}

		/// <summary>
		/// Сравнивает два экземпляра класса <see cref="DecimalVariable"/> по величине переменных.
		/// </summary>
		/// <param name="obj">Объект сравнения.</param>
		/// <returns>True, если объекты имеют одинаковую величину, иначе False.</returns>
		public override bool Equals(object obj)
		{
			// Null is unequal. Any object that is not a DecimalVariable throws
			// InvalidCastException rather than returning false.
			if(obj == null)
				return false;

			DecimalVariable longVar = obj as DecimalVariable;
			if(longVar == null)
				throw new InvalidCastException("Попытка сравнения переменных разных типов.");
			
			if(val == longVar.val)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Свойство, возвращающее значение переменной типа <see cref="Object"/>.
		/// </summary>
		public override object Value
		{
			get 
			{
				return val;
			}
			set 
			{
				// Convert.ToDecimal(object) turns null into 0. Its exceptions are not wrapped in
				// VariableException here, unlike in FromString.
				val = Convert.ToDecimal(value);
				NotifyChange();
			}
		}

		/// <summary>
		/// Приводит символьное выражение к числовому типу.
		/// </summary>
		/// <param name="source">Исходное символьное выражение.</param>
		/// <returns>Число, приведенное из исходного значения.</returns>
		private decimal ToDecimal(string source)
		{
			decimal res = 0;
			// An empty string means zero. Null also gives 0 through Convert.ToDecimal.
			// Whitespace-only text throws and is reported as VariableException.
			if(source == string.Empty)
				return res;

			try
			{
				res = Convert.ToDecimal(source);
			}
			catch(OverflowException ex)
			{
				throw new VariableException("Неправильный формат числа.", ex);
			}
			catch(FormatException ex)
			{
				throw new VariableException("Неправильный формат числа.", ex);
			}

			return res;
		}
	}
}
