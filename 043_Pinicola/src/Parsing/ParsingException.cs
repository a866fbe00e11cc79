using System;

namespace Pinicola.Parsing
{
	/// <summary>
	/// Исключение, вылетающее на этапе обработки содержимого конфигурационного файла, если содержимое этого файла не верно и 
	/// его обработка каким-либо образом не может быть продолжена. Например: при чтении из файла, некорректно написанного 
	/// тега в окружении валидного xml.
	/// </summary>
	public class ParsingException: Exception
	{
		/// <summary>
		/// Создает новый экземпляр класса <see cref="ParsingException"/>
		/// </summary>
		public ParsingException(): base()
		{	}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="ParsingException"/>. 
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		public ParsingException(string message): base(message)
		{	}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="ParsingException"/>. 
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="innerException">Исключение, вызвавшее данное исключение.</param>
		public ParsingException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
