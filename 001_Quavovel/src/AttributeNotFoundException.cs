using System;

namespace Quavovel
{
	/// <summary>
	/// Исключение, возникающее в случае, если не найден данный атрибут.
	/// </summary>
	internal class AttributeNotFoundException : System.ApplicationException
	{
        /// <summary>
        /// Создает новый объект AttributeNotFoundException, не содержащий
        /// сообщения об ошибке, и не связанный ни с каким исключением-причиной.
        /// </summary>
		public AttributeNotFoundException()
		{}

        /// <summary>
        /// Создает новый объект AttributeNotFoundException с указанным именем
        /// атрибута, описывающего причину ошибки. Не связан ни с каким исключением-причиной.
        /// </summary>
        /// <param name="attributeName">Имя атрибута, описывающего причину ошибки.</param>
		public AttributeNotFoundException( string attributeName )
			: base( "Не найден атрибут " + attributeName + "." )
		{}

	}
}
