using System;
using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс PaymentsResumeInformationItem.
	/// </summary>
	[ComVisible( false )]
	public class PaymentsResumeInformationItem : InformationItem
	{
		[OrderId( 0 )]
		private DateTime lastPaymentDateTime = DateTime.MinValue;
		
		[OrderId( 1 )]
		private uint totalPaymentsToday = 0;

		/// <summary>
		/// The wire order follows the OrderId values 0 to 4, not the property order.
		/// </summary>
		[OrderId( 2 )]
		private uint totalDenominationsInTerminal = 0;
		
		/// <summary>
		/// This is an unsigned 32-bit amount, so values beyond 4294967295 cannot be represented.
		/// </summary>
		[OrderId( 3 )]
		private uint sumCachInTerminal = 0;
		
		/// <summary>
		/// Like the other counters, this is a uint. It is set by the caller and is never reset or
		/// computed here.
		/// </summary>
		[OrderId( 4 )]
		private uint totalSumCachToday = 0;
		
		/// <summary>
		/// Конструктор класса PaymentsResumeInformationItem.
		/// </summary>
		public PaymentsResumeInformationItem()
		{}
		
		/// <summary>
		/// Получает/устанавливает время проведения последнего успешного платежа.
		/// </summary>
		public DateTime LastPaymentDateTime
		{
			// The default DateTime.MinValue stands for a value that was never set.
			get
			{
				return this.lastPaymentDateTime;
			}
			set
			{
				this.lastPaymentDateTime = value;
			}
		}

		/// <summary>
		/// Получает/устанавливает количество платежей сегодня.
		/// </summary>
		public uint TotalPaymentsToday
		{
			get
			{
				return this.totalPaymentsToday;
			}
			set
			{
				this.totalPaymentsToday = value;
			}
		}
		
		/// <summary>
		/// Получает/устанавливает количество купюр в терминале.
		/// </summary>
		public uint TotalDenominationsInTerminal
		{
			get
			{
				return this.totalDenominationsInTerminal;
			}
			set
			{
				this.totalDenominationsInTerminal = value;
			}
		}
		/// <summary>
		/// Получает/устанавливает сумму наличности в терминале.
		/// </summary>
		public uint SumCachInTerminal
		{
			get
			{
				return this.sumCachInTerminal;
			}
			set
			{
				this.sumCachInTerminal = value;
			}
		}
		
		/// <summary>
		/// Получает/устанавливает оборот за сегодня.
		/// </summary>
		public uint TotalSumCachToday
		{
			get
			{
				return this.totalSumCachToday;
			}
			set
			{
				this.totalSumCachToday = value;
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
				// This flag is 0x100, outside the lower bits shared with
				// TerminalInformationMessageState.
				return InformationType.PaymentsResume;
			}
		}

		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			// Each value is printed in its own quotes. The date uses the culture-dependent "F"
			// pattern.
			return 
				"Сводная статистика по платежам" +
				", вермя последнего платежа '" + this.lastPaymentDateTime.ToString( "F" ) + "'" +
				", платежей сегодня '" + this.totalPaymentsToday + "'" +
				", купюр в терминале '" + this.totalDenominationsInTerminal + "'" +
				", сумма в терминале '" + this.sumCachInTerminal + "'" +
				", оборот за сегодня '" + this.totalSumCachToday + "'" +
				".";
		}
	}
}
