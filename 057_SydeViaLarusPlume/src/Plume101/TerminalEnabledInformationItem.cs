using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс TerminalEnabledInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class TerminalEnabledInformationItem : InformationItem
	{
		/// <summary>
		/// This is the single serialized field, at OrderId 0. Its default false reports the
		/// terminal as blocked until it is set.
		/// </summary>
		[OrderId( 0 )]
		private bool enabled = false;
		
		/// <summary>
		/// Конструктор класса TerminalEnabledInformationItem.
		/// </summary>
		public TerminalEnabledInformationItem()
		{}
		
		/// <summary>
		/// Получает/устанавливает статус терминала (заблокирован/разблокирован).
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
			}
		}
		
		/// <summary>
		/// Получает тип информационного сообщения.
		/// </summary>
		public override InformationType InformationType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This flag must stay distinct from the other InformationType bits because the
				// enum is combined as flags.
				return InformationType.TerminalEnabled;
			}
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			// The bool prints as True or False.
			return "Состояние терминала (заблокирован/разблокирован) '" + this.enabled + "'.";
		}
	}
}
