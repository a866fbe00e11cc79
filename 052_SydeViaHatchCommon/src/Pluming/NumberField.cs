/*
 * Holds an int as a big-endian field of 1 to 3 bytes. Read folds size bytes into val and returns
 * size so the caller can advance its position. Write splits val into its shortest big-endian bytes
 * and pads them on the left with zeros up to size.
 */
namespace SydeVia.Hatch.Common.Pluming
{
	using System.Runtime.InteropServices;
	using System;

	/// <summary>
	/// Класс описывает сериализуемое целое число как поле фрейма.
	/// Обеспечивает необходимые типы преобразований.
	/// </summary>
	[ComVisible(false)]	
	public class NumberField : Field
	{
		private int val;

        /// <summary>
        /// The base receives 0 and size is stored only after the checks, so an invalid size never
        /// reaches the field.
        /// </summary>
        public NumberField(byte size)
            :base(0)
        {
            if (size <= 0)
                throw new ArgumentException("Размер поля должен быть больше нуля.", "size");
            if (size > 3)
                throw new ArgumentException("Размер поля не может превышать 3 байта.", "size");
            val = 0;
            this.size = size;
        }

        public override  int Read(byte[] bytes, int position)
        {
	        // Requires position + size <= bytes.Length.
	        if (bytes.Length - position - size < 0)
                throw new ArgumentException("Длинна заданного участка массива меньше длинны поля.");
            byte[] item = new byte[size];
            for (int i = position; i < position+size; i++)
            {
                item[i - position] = bytes[i];
            }
            // For example, bytes {0x01, 0x02} give 1*256 + 2 = 258.
            val = BytesToInt(item);
            return (int)size;               
        }

        public override  byte[] Write()
        {
	        byte[] bytes = new byte[size];
	        byte[] temp = IntToBytes(val);
	        // For example, 70000 becomes {0x01, 0x11, 0x70}, so with size 2 this throws; with size
	        // 3 the output is unchanged, and with size 4 it gains one leading 0x00.
	        if (temp.Length > bytes.Length)
		        throw new InvalidOperationException("Значение не помещается в поле заданного размера.");
	        for (int i = 0; i < bytes.Length; i++)
	        {
                if (i < bytes.Length - temp.Length)
			        bytes[i] = 0x00;
		        else
			        bytes[i] = temp[i - (bytes.Length - temp.Length)];
	        }
	        return bytes;
        }

        /// <summary>
        /// Byte access is not offered here; use AsInt or AsString.
        /// </summary>
        public override  byte AsByte
        {
            get {
                    throw new NotSupportedException("Данный аксессор не доступен для поля типа NumberField.");
                }
            set {
                    throw new NotSupportedException("Данный аксессор не доступен для поля типа NumberField.");
                }
        }

        public override  int AsInt
        {
            get { return val; }
            set { val = value; }
        }
        public override  string AsString
        {
            get { return Convert.ToString(val); }
            set
            {
                // Overflow and format errors are rethrown as FieldAssignmentException; a null
                // string gives 0.
                try
                {
                    val = Convert.ToInt32(value);
                }
                catch(OverflowException)
                {
                    throw new FieldAssignmentException("Ошибка присвоения поля типа NumberField.");
                }
                catch(FormatException)
                {
                    throw new FieldAssignmentException("Ошибка присвоения поля типа NumberField.");
                }
            }
        }

        private int BytesToInt (byte[] bytes) 
        {
    	    int result = 0;
            int ri = 1;
    	    for (int i = bytes.Length-1; i >= 0; i--)
    	    {
    		    result += bytes[i] * ri;
    		    ri *= 256;
    	    }
    	    return result;
        }

        private byte[] IntToBytes(int val)
        {
	        byte[] result = new byte[0];
	        int ri = 1;
            byte b = 0;
            // Each pass takes the byte whose weight is ri and stops once ri exceeds val, so a val
            // of 0 yields an empty array and Write emits all zeros.
            for (; val / ri > 0; ri*=256)
            {
                b = (byte)((val % (ri * 256)) / ri);
                result = InsertByte(result, b);
            }
	        return result;
        }

        /// <summary>
        /// Prepends b, so the byte found last, the most significant, ends up first.
        /// </summary>
        private byte[] InsertByte(byte[] dest, byte b)
        {
	        byte[] res = new byte[dest.Length+1];
	        res[0] = b;
	        for (int i = 0; i < dest.Length; i++)    		
		        res[i+1] = dest[i];
	        return res;
        }
	}
}
