namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Класс (и его наследники) сериализуется дополнительно через <see cref="ICustomBinarySerializer"/>.
	/// </summary>
	[ComVisible(false)]
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class CustomSerializableAttribute : Attribute
	{
	}
}
