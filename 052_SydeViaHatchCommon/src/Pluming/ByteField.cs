/*
 * Reads and writes a single byte of a frame: Read copies one byte out of a buffer and Write
 * returns it as a one-element array. Only the AsByte accessor is usable, and AsInt and AsString
 * always throw NotSupportedException.
 */
namespace SydeVia.Hatch.Common.Pluming
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Поле фрейма размером в один байт.
	/// </summary>
	[ComVisible(false)]
	public class ByteField : Field
	{
		private byte val;

		public ByteField()
			: base(1)
		{
		}

		public override int Read(byte[] bytes, int position)
		{
			// Rejects a position too close to the end of the array: with a 4-byte array, position
			// 3 gives 4-3-1=0 and passes, while position 4 gives -1 and throws.
			if (bytes.Length - position - size < 0)
				throw new ArgumentException("Длинна заданного участка массива меньше длинны поля.");
			val = bytes[position];
			return (int)size;
		}

		public override byte[] Write()
		{
			return new byte[] { val };
		}

		public override byte AsByte
		{
			get { return val; }
			set { val = value; }
		}

		public override int AsInt
		{
			get { throw new NotSupportedException("Данный аксессор не доступен для поля типа ByteField."); }
			set { throw new NotSupportedException("Данный аксессор не доступен для поля типа ByteField."); }
		}

		public override string AsString
		{
			get { throw new NotSupportedException("Данный аксессор не доступен для поля типа ByteField."); }
			set { throw new NotSupportedException("Данный аксессор не доступен для поля типа ByteField."); }
		}
	}
}
