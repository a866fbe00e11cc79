/*
 * A key code together with shift, alt and ctrl flags, compared by value so that two instances
 * match only when all four fields are equal.
 */
using System;

namespace Pinicola.Visualization
{
	public class ScanCode
	{
		private int code;
		private bool shift;
		private bool alt;
		private bool ctrl;

		public ScanCode(int code, bool shift, bool alt, bool ctrl)
		{
			this.code = code;
			this.shift = shift;
			this.alt = alt;
			this.ctrl = ctrl;
		}

		#region Overiding operators
		public static bool operator ==(ScanCode var1, ScanCode var2)
		{
			// The operands are cast to object so these null checks do not call this operator
			// again.
			object tmp1 = var1;
			object tmp2 = var2;

			if(tmp1 == null && tmp2 == null)
				return true;
			
			if(tmp1 == null && tmp2 != null)
				return false;

			if(tmp1 != null && tmp2 == null)
				return false;

			return var1.Equals(var2);
		}

		public static bool operator !=(ScanCode var1, ScanCode var2)
		{
			return !(var1 == var2);
		}
		#endregion

		#region Ovverriding standart members
		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;

			ScanCode fVar = obj as ScanCode;
			// A non-null object of another type throws InvalidCastException instead of returning
			// false.
			if(fVar == null)
				throw new InvalidCastException("Попытка сравнения переменных разных типов.");

			if(code == fVar.code && shift == fVar.shift && alt == fVar.alt && ctrl == fVar.ctrl)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// Each modifier flips its own bit above 0xFFFF; code 65 with shift alone gives 65 ^
			// 0x10000 = 65601.
			return code ^ (shift ? 0x10000 : 0) ^ (alt ? 0x20000 : 0) ^ (ctrl ? 0x40000 : 0);
		}
		#endregion
	}
}
