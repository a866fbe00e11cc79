namespace SydeVia.Hatch.Common.BinarySerializer
{
	/// <summary>
	/// Кодировка строкового поля.
	/// </summary>
	public enum EncodingType
	{
		ASCII,
		Ascii = ASCII,
		BigEndianUnicode,
		Unicode,
		UTF7,
		UTF8,
		WIN_1251
	}
}
