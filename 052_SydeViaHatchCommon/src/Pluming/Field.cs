namespace SydeVia.Hatch.Common.Pluming
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Класс описывает сериализуемое поле фиксированного размера в составе фрейма Плюм.
	/// </summary>
	[ComVisible(false)]
	public abstract class Field
	{
		/// <summary>
		/// Десериализатор из массива байтов. Извлекается один элемент.
		/// </summary>
		/// <returns>возвращает количество пройденных байтов</returns>
		public abstract int Read(byte[] bytes, int position);
		/// <summary>
		/// Сериализатор в массив байтов. 
		/// </summary>
		/// <returns>возвращает массив байтов поля</returns>
		public abstract byte[] Write();

		protected byte size;

		/// <summary>
		/// Size is a byte, so a field is at most 255 bytes long.
		/// </summary>
		public Field(byte size)
		{
			this.size = size;
		}

		public byte Size
		{
			get {return size;}
		}

		//The following properties and methods contain abstractions
		//and they should be child-overridden.
		public abstract  byte AsByte { get; set; } 
		/// <summary>
		/// Subclasses throw NotSupportedException for any accessor that does not fit their stored
		/// type.
		/// </summary>
		public abstract  int AsInt { get; set; } 
		public abstract  string AsString { get; set; } 
	}
}
