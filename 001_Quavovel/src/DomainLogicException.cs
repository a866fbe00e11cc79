using System;

namespace Quavovel
{
	/// <summary>
	/// Исключение, генерируемое доменным кодом.
	/// </summary>
	public class DomainLogicException : ApplicationException
	{
		#region Constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		public DomainLogicException()
			: base()
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Сообщение.</param>
		public DomainLogicException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Сообщение.</param>
		/// <param name="innerException">Внутреннее исключение.</param>
		public DomainLogicException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		#endregion
	}
}
