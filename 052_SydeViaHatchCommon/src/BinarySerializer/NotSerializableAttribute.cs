namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Поле не сериализуется.
	/// </summary>
	[ComVisible(false)]
	[AttributeUsage(AttributeTargets.Field)]
	public class NotSerializableAttribute : Attribute
	{
	}
}
