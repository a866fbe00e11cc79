using System;
using Quavovel.Automata.QuavovelAutomaton;

namespace Quavovel.Automata
{
	/// <summary>
	/// Исключительная ситуация, связанная с возникновением недопустимого перехода в автомате.
	/// </summary>
	internal class IllegalEdgeException : Exception
	{
		/// <summary>
		/// Создает новый экземпляр IllegalEdgeException.
		/// </summary>
		public IllegalEdgeException() : base()
		{
		}
		/// <summary>
		/// Создает новый экземпляр IllegalEdgeException с указанным сообщением.
		/// </summary>
		/// <param name="message"></param>
		public IllegalEdgeException(string message) : base(message)
		{
		}
		/// <summary>
		/// Создает новый экземпляр IllegalEdgeException с указанным сообщением и внутренней исключительной ситуацией.
		/// </summary>
		/// <param name="message">Сообщение с описанием ошибки.</param>
		/// <param name="innerException">Внутренняя исключительная ситуация.</param>
		public IllegalEdgeException(string message, Exception innerException) 
			: base(message, innerException)
		{
		}
	}
}
