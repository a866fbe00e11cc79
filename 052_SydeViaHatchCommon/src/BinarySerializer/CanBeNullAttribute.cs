namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	[AttributeUsage(AttributeTargets.Field)]
	public class CanBeNullAttribute : Attribute
	{
		private bool canBeNull;

		/// <summary>
		/// canBeNull - может ли значение поля быть null.
		/// </summary>
		public CanBeNullAttribute(bool canBeNull)
		{
			this.canBeNull = canBeNull;
		}

		public bool CanBeNull
		{
			get { return canBeNull; }
		}
	}
}
