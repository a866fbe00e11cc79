using System;

namespace Pinicola.Activity.Variables
{
	/// <summary>
	/// Обработчик событий изменения переменной.
	/// </summary>
	public delegate void VariableChangeHandler(Variable variable);

	/// <summary>
	/// Определяет переменную времени выполнения рабочего потока,
	/// имя которой содержится в свойстве name.
	/// </summary>
	public abstract class Variable
	{
		#region Поля
		/// <summary>
		/// Системная переменная времени выполнения: номинал купюры
		/// </summary>
		public const string sysBillNominalVariableName = "sys_BillNominal";
		/// <summary>
		/// Системная переменная времени выполнения: сообщение об ошибке
		/// </summary>
		public const string sysErrorDescriptionVariableName = "sys_ErrorDescription";
		/// <summary>
		/// Системная переменная указывающая, готов ли принтер к печати
		/// </summary>
		public const string sysPrinterAvailableVariableName = "sys_PrinterAvailable";
		/// <summary>
		/// Системная переменная времени выполнения: тип запроса
		/// </summary>
		public const string sysRequestTypeVariableName = "sys_RequestType";
		/// <summary>
		/// Системная переменная времени выполнения: ответ на запрос
		/// </summary>
		public const string sysRequestResponseVariableName = "sys_RequestResponse";
		/// <summary>
		/// Системная переменная выполнения: имя устройства
		/// </summary>
		public const string sysSimpleDeviceNameVariableName = "sys_SimpleDeviceName";
		/// <summary>
		/// Системная переменная выполнения: результат опроса устройства
		/// </summary>
		public const string sysSimpleDeviceResponseVariableName = "sys_SimpleDeviceResponse";
		/// <summary>
		/// Системная переменная выполнения: идентификатор карты
		/// </summary>
		public const string sysCardIdVariableName = "sys_CardId";
		/// <summary>
		/// Системная переменная выполнения: идентификатор транзакции
		/// </summary>
		public const string sysCardOperationIdVariableName = "sys_CardOperationId";
		/// <summary>
		/// Системная переменная выполнения: баланс карты
		/// </summary>
		public const string sysCardBalanceVariableName = "sys_CardBalance";
		/// <summary>
		/// Имя переменной
		/// </summary>
		protected string name;
		/// <summary>
		/// Обработчик события об изменении переменной
		/// </summary>
		private VariableChangeHandler changeHandler;
		#endregion

		#region Операции
		/// <summary>
		/// <para>
		/// Обработать операнд оператора сложения с типом 
		/// отличным от типа текущей переменной.
		/// </para>
		/// <para>Генерирует исключение ArgumentException, если
		/// переменная var имеет тип, не совместимый с типом
		/// текущей переменной (сложение невозможно)</para>
		/// </summary>
		/// <param name="var">Второй операнд</param>
		/// <returns>Переменную, содержащую результат сложения</returns>
		protected abstract Variable Add( Variable var );
		/// <summary>
		/// <para>
		/// Обработать операнд оператора сложения с типом 
		/// отличным от типа текущей переменной.
		/// </para>
		/// <para>Генерирует исключение ArgumentException, если
		/// переменная var имеет тип, не совместимый с типом
		/// текущей переменной (сложение невозможно)</para>
		/// </summary>
		/// <param name="val">Второй операнд</param>
		/// <returns>Переменную, содержащую результат сложения</returns>
		protected abstract Variable Add( string val );
		/// <summary>
		/// <para>
		/// Обработать операнд операции умножения с типом 
		/// отличным от типа текущей переменной.
		/// </para>
		/// <para>Генерирует исключение ArgumentException, если
		/// переменная var имеет тип, не совместимый с типом
		/// текущей переменной (умножение невозможно)</para>
		/// </summary>
		/// <param name="var">Второй операнд</param>
		/// <returns>Переменную, содержащую результат умножения</returns>
		protected abstract Variable Multiply( Variable var );
		/// <summary>
		/// <para>
		/// Обработать операнд оператора умножения с типом 
		/// отличным от типа текущей переменной.
		/// </para>
		/// <para>Генерирует исключение ArgumentException, если
		/// переменная var имеет тип, не совместимый с типом
		/// текущей переменной (умножение невозможно)</para>
		/// </summary>
		/// <param name="val">Второй операнд</param>
		/// <returns>Переменную, содержащую результат умножения</returns>
		protected abstract Variable Multiply( string val );
		/// <summary>
		/// Преобразует строку в тип переменной.
		/// </summary>
		/// <param name="source">Строка с которой будет установлено значение переменной.</param>
		public abstract void FromString( string source );
		/// <summary>
		/// Передает пустое ли значение установленно в переменной или нет.
		/// </summary>
		public abstract bool IsEmptyValue { get; }
		/// <summary>
		/// Значение переменной.
		/// </summary>
		public abstract object Value { get; set; }
		#endregion

		#region События
		/// <summary>
		/// Событие, наступающее при изменении переменной
		/// </summary>
		public event VariableChangeHandler Change
		{
		    // Synchronized makes add and remove lock on the instance, so concurrent subscribe and
		    // unsubscribe calls cannot lose a handler from the combined delegate.
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    add { changeHandler += value; }
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    remove { changeHandler -= value; }
		}
		#endregion

		#region Конструктор
		/// <summary>
		/// Инициализация переменной
		/// </summary>
		/// <param name="name">Имя переменной</param>
		protected Variable( string name )
		{
			// Both null and the empty string are rejected, but a name made only of white space is
			// accepted.
			if( name == String.Empty || name == null )
				throw new System.ArgumentException( "Имя переменной не может быть пустым.", "name" );

			this.name = name;
		}
		#endregion

		#region Вызов события
		/// <summary>
		/// Вызывает событие Change, если есть подписанные обработчики
		/// </summary>
		protected void NotifyChange()
		{
			// Each handler receives the changed variable itself. With no subscribers the call does
			// nothing.
			if( changeHandler != null )
				changeHandler( this );
		}
		#endregion

		#region Перегрузка операций
		/// <summary>
		/// Сложить две переменных
		/// </summary>
		/// <param name="var1">Первый операнд</param>
		/// <param name="var2">Второй операнд</param>
		/// <returns>Переменную, содержащую сумму переменных var1 и var2</returns>
		public static Variable operator +( Variable var1, Variable var2 )
		{
			// A null on either side raises ArgumentNullException before Add is reached.
			if( var1 == null )
				throw new ArgumentNullException( "var1", "Попытка сложения пустых значений." );
			if( var2 == null )
				throw new ArgumentNullException( "var2", "Попытка сложения пустых значений." );

			// Only the left operand's Add is called, so the left operand's type decides the result
			// type and which right-hand types are allowed. For example, a + b and b + a can yield
			// different types, or one of them can throw ArgumentException.
			return var1.Add( var2 );
		}

		/// <summary>
		/// Сложить переменную с константой
		/// </summary>
		/// <param name="var">Первый операнд</param>
		/// <param name="val">Второй операнд</param>
		/// <returns>Переменную, содержащую сумму переменной var и константы val</returns>
		public static Variable operator +( Variable var, string val )
		{
			// The string constant is interpreted by the variable's own Add(string), so the
			// variable's type decides how the text is parsed.
			return var.Add( val );
		}

		/// <summary>
		/// Умножить две переменных
		/// </summary>
		/// <param name="var1">Первый операнд</param>
		/// <param name="var2">Второй операнд</param>
		/// <returns>Переменную, содержащую произведение переменных var1 и var2</returns>
		public static Variable operator *( Variable var1, Variable var2 )
		{
			if( var1 == null )
				throw new ArgumentNullException( "var1", "Попытка умножения пустых значений." );
			if( var2 == null )
				throw new ArgumentNullException( "var2", "Попытка умножения пустых значений." );

			// As with addition, only the left operand's Multiply decides the result type and which
			// right-hand types are accepted.
			return var1.Multiply( var2 );
		}

		/// <summary>
		/// Умножить две переменную на константу
		/// </summary>
		/// <param name="var">Первый операнд</param>
		/// <param name="val">Второй операнд</param>
		/// <returns>Переменную, содержащую произведение переменной var с константой val</returns>
		public static Variable operator *( Variable var, string val )
		{
			// The constant is parsed by the variable's own Multiply(string), according to its
			// type.
			return var.Multiply( val );
		}

		/// <summary>
		/// Проверка на равенство объектов
		/// </summary>
		/// <param name="var1">Первый операнд</param>
		/// <param name="var2">Второй операнд</param>
		/// <returns><c>true</c>, если объекты var1 и var2 равны,
		/// иначе <c>false</c></returns>
		public static bool operator ==( Variable var1, Variable var2 )
		{
		    // The casts to object compare references directly, so this overloaded == is not called
		    // again from inside itself.
		    if( (object)var1 == null && (object)var2 == null )
				return true;
			// When only var1 is null the result is false. When only var2 is null, Equals below
			// returns false.
			if( (object)var1 == null )
				return false;

			// Equality is left to Equals, which subclasses can override to compare values.
			return var1.Equals( var2 );
		}

		/// <summary>
		/// Проверка на неравенство объектов
		/// </summary>
		/// <param name="var1">Первый операнд</param>
		/// <param name="var2">Второй операнд</param>
		/// <returns><c>false</c>, если объекты var1 и var2 равны,
		/// иначе <c>true</c></returns>
		public static bool operator !=( Variable var1, Variable var2 )
		{
			// Defined as the exact negation of ==, so the two operators always agree, including on
			// nulls.
			return !( var1 == var2 );
		}

		/// <summary>
		/// Проверяет текущую переменную на равенство с объектом 
		/// <paramref name="obj"/>
		/// </summary>
		/// <param name="obj">Объект, с которым проверяется равенство</param>
		/// <returns><c>true</c>, если объект <paramref name="obj"/> равен объекту, иначе <c>false</c></returns>
		public override bool Equals( object obj )
		{
			// The comparison is handed to obj's own Equals with this as the argument, so the type
			// of obj decides the result. If obj's type does not override Equals, references are compared.
			if( obj == null )
				return false;
			else if( obj.GetType().GetMethod( "Equals", new Type[] { typeof( object ) } ).DeclaringType == typeof( Variable ) )
				return ReferenceEquals( this, obj );
			else
				return obj.Equals( this );
		}

		public override int GetHashCode()
		{
			// A constant hash means any two variables that Equals treats as equal always share a
			// hash code, whatever equality subclasses define. As a result, every variable lands in
			// the same bucket of a hash table.
			return 0;
		}

		#endregion

		#region Свойства
		/// <summary>
		/// Имя переменной времени выполнения
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}
		#endregion
	}
}
