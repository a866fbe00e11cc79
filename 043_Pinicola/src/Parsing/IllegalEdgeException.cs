using System;

namespace Pinicola.Parsing
{
	/// <summary>
	/// Исключение, вылетающее на этапе обработки конфигурационного файла, содержащиего некорректные последовательности тегов.
	/// Например: открытый тег записи(Record), внутри тега Snippet; или закрывающий тег конфигурации(/Configuration)
	/// до закрывающего тега документа(/Document).
	/// </summary>
	public class IllegalEdgeException: Exception
	{
		/// <summary>
		/// Создает новый экземпляр класса <see cref="IllegalEdgeException"/>.
		/// </summary>
		public IllegalEdgeException(): base()
		{	}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="IllegalEdgeException"/>. 
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		public IllegalEdgeException(string message): base(message)
		{	}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="IllegalEdgeException"/>. 
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="innerException">Исключение, вызвавшее данное исключение.</param>
		public IllegalEdgeException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
