/*
 * Holds the serializer's message templates in a static Hashtable that the static constructor fills
 * once. GetString looks a template up by its key, and the caller fills the {0} and {1}
 * placeholders.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System.Collections;

	/// <summary>
	/// Тексты сообщений сериализатора по их именам.
	/// </summary>
	internal class StringResourceManager
	{
		private static readonly Hashtable strings = new Hashtable();

		static StringResourceManager()
		{
			strings["IllegalLengthType"] = "Тип '{0}' не может быть типом длины: допустимы только целые типы.";
			strings["NoOrderId"] = "Поле '{1}' класса '{0}' не имеет ни OrderId, ни NotSerializable.";
			strings["NullValue"] = "Значение не может быть null.";
			strings["UnsupportedType"] = "Тип '{0}' не поддерживается сериализатором.";
			strings["SerializeError"] = "Ошибка сериализации объекта типа '{0}'.";
			strings["DeserializeError"] = "Ошибка десериализации объекта типа '{0}'.";
		}

		private StringResourceManager()
		{
		}

		public static string GetString(string name)
		{
			// An unknown name gives null rather than an exception.
			return (string)strings[name];
		}
	}
}
