/*
 * Tags a field with an integer order id; any int is accepted, including negative or repeated
 * values.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	[AttributeUsage(System.AttributeTargets.Field)]
	public class OrderIdAttribute : System.Attribute
	{
		private int id;

		public OrderIdAttribute(int id)
		{
			this.id = id;
		}

		public int Id
		{
			get { return id; }
		}
	}
}
