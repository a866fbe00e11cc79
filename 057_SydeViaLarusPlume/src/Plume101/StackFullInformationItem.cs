using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс StackFullInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class StackFullInformationItem : InformationItem
	{		
		/// <summary>
		/// Конструктор класса StackFullInformationItem.
		/// </summary>
		public StackFullInformationItem()
		{}

		/// <summary>
		/// Получает тип информационного сообщения.
		/// </summary>
		public override InformationType InformationType
		{
			// The item carries no fields; the type flag alone is the whole message.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return InformationType.StackFull;
			}
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			// The text is fixed because the item has no data of its own.
			return "Заполнение стекера (стекер полностью заполнен купюрами).";
		}
	}
}
