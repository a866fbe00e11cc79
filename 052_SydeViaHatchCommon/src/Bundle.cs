namespace SydeVia.Hatch.Common
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Класс описывает сборную солянку из массивов байтов и байтов размером произвольной длинны.
	/// Часто возникает необходимость объединения двух или более массивов байт в один новый.
	/// Для простоты этого можно добиться использованием данного класса.
	/// </summary>
	[ComVisible(false)]
	public class Bundle
	{
		/// <summary>
		/// Переменная array это массив. Массив служит для хранения байт произвольной длинны.
		/// </summary>
		private byte[] array;

		/// <summary>
		/// Starts empty, so ToByteArray never returns null for this constructor.
		/// </summary>
		public Bundle()
		{
			array = new byte[0];
		}

		public Bundle(byte[] array)
		{
			// The array is kept by reference, not copied, until the first Append replaces it.
			this.array = array;
		}

		/// <summary>
		/// Zero length returns before position is checked, so even an empty addend is accepted. A
		/// length past the end is cut down to what remains.
		/// </summary>
		public void Append(byte[] addend, int position, int length)
		{
			//Если добавляется ноль байтов - ничего не делаем
			if (length == 0) 
				return;
			if (position < 0 || position > addend.Length-1) 
				throw new ArgumentOutOfRangeException("position", position, "Позиция в массиве не может быть меньше нуля и больше длины массива.");
			if (length < 0)
				throw new ArgumentOutOfRangeException("length", length, "Количество добавляемых байт не может быть меньше нуля.");
			//Если количество добавляемых байт больше, чем байт в массиве, то добавляем до конца
			if (length > addend.Length - position)
				length = addend.Length - position;

			byte[] result = new byte[array.Length+length];

			// Each append allocates a new array, so building from n pieces costs time quadratic in
			// total size.
			array.CopyTo(result, 0);
			Buffer.BlockCopy(addend, position, result, array.Length, length);

			array = result;
		}

		public void Append(byte[] addend)
		{
			Append(addend, 0, addend.Length);
		}

		public void Append(byte b)
		{
			byte[] result = new byte[array.Length+1];

			array.CopyTo(result, 0);
			result[result.Length-1] = b;

			array = result;
		}

		public byte[] ToByteArray()
		{
			// Returns the internal array itself; changes to it alter the bundle's contents.
			return array;
		}

		/// <summary>
		/// Position must point inside the array and length must be at least 1; a length that runs
		/// past the end is cut down.
		/// </summary>
		public byte[] Subarray(int position, int length)
		{
			if (position < 0 || position > array.Length-1) 
				throw new ArgumentOutOfRangeException("position", position, "Позиция в массиве не может быть меньше нуля и больше длины массива.");
			if (length <= 0)
				throw new ArgumentOutOfRangeException("length", length, "Количество вырезаемых байт не может быть меньше нуля.");
			//Если количество вырезаемых байт больше, чем байт в массиве, то вырезаем до конца
			if (length > array.Length - position)
				length = array.Length - position;
			
			byte[] result = new byte[length];
			Buffer.BlockCopy(array, position, result, 0, length);

			return result;	
		}

		public byte GetByte(int position)
		{
			if (position < 0 || position > array.Length-1) 
				throw new ArgumentOutOfRangeException("position", position, "Позиция в массиве не может быть меньше нуля и больше длины массива.");

			return array[position];
		}

		public int Length
		{
			get {return array.Length;}
		}
	}
}
