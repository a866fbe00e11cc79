namespace SydeVia.Hatch.Common.Pluming
{
	using System;

	/// <summary>
	/// Исключение, возникающее при ошибках работы с полями фреймов протокола Плюм.
	/// </summary>
	public class FieldAssignmentException : Exception
	{
		/// <summary>
		/// Raised by NumberField.AsString when the text is not a number or does not fit in an int.
		/// </summary>
		public FieldAssignmentException(string message) 
			: base (message)
		{
		}
	}
}
