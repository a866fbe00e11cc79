using System;
using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume10
{
    /// <summary>
    /// Описывает сообщение типа MessageType.Security.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class TerminalSecurityMessage : BaseTerminalMessage
    {
        /// <summary>
        /// Характеризует событие.
        /// </summary>
        [OrderId(0)]
        private TerminalSecurityMessageState state;

        /// <summary>
        /// Дата и время, когда произошло нарушение (инициализируется терминалом).
        /// </summary>
        [OrderId(1)]
        private long time;

        /// <summary>
        /// Количество купюр в денежном рухлене на момент инкассации.
        /// Используется совместно с состоянием TerminalSecurityMessageState.CashCollection.
        /// </summary>
        [OrderId(2)]
        private UInt16 quantityDenominations;

        /// <summary>
        /// Сумма в денежном рухлене на момент инкассации в копейках.
        /// Используется совместно с состоянием TerminalSecurityMessageState.CashCollection.
        /// </summary>
        [OrderId(3)]
        private System.UInt32 sumCach;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public TerminalSecurityMessage()
        {
            // The Unknown state and zero counts describe an empty event; setting the counts later
            // forces the state to CashCollection.
            state = TerminalSecurityMessageState.Unknown;
            time = 0;
            quantityDenominations = 0;
            sumCach = 0;
        }

        /// <summary>
        /// Возвращает признак того что в сообщении содержится информации об инкассации.
        /// </summary>
        public bool IsCashCollection
        {
            // State is compared as a single value, not as a flag set, so exactly one of these Is
            // properties can be true at a time.
            get { return TerminalSecurityMessageState.CashCollection == state; }
        }

        /// <summary>
        /// Возвращает признак того что в сообщении содержится информации об вскрытии терминала.
        /// </summary>
        public bool IsTerminalOpening
        {
            get { return TerminalSecurityMessageState.TerminalOpening == state; }
        }

        /// <summary>
        /// Возвращает признак того что в сообщении содержится информации об вскрытии сейфа терминала.
        /// </summary>
        public bool IsSafeOpening
        {
            get { return TerminalSecurityMessageState.SafeOpening == state; }
        }

        /// <summary>
        /// Возвращает признак того что в сообщении содержится информации о наклоне или переворачивании терминала.
        /// </summary>
        public bool IsTerminalInclination
        {
            get { return TerminalSecurityMessageState.TerminalInclination == state; }
        }

        /// <summary>
        /// Возвращает признак того что в сообщении содержится информации о открытии крышки купюроприемника.
        /// </summary>
        public bool IsBillAccepterOpened
        {
            get { return TerminalSecurityMessageState.BillAccepterOpened == state; }
        }

        /// <summary>
        /// Описывает событие.
        /// </summary>
        public TerminalSecurityMessageState State
        {
            get { return state; }

            set
            {
                state = value;

                // проверить инкассацию
                if (TerminalSecurityMessageState.CashCollection != state)
                {
                    quantityDenominations = 0;
                    sumCach = 0;
                }
            }
        }

        /// <summary>
        /// Время события. Если время неверное то возвращается DateTime.MinValue.
        /// </summary>
        public DateTime Time
        {
            get
            {
                try
                {
                    // The raw ticks come from the terminal; a value outside the DateTime range
                    // throws here and is reported as MinValue instead.
                    return new DateTime(time);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return DateTime.MinValue;
                }
            }

            set
            {
                time = value.Ticks;
            }
        }

        /// <summary>
        /// Количество купюр в денежном рухлене на момент инкассации.
        /// ВНИМАНИЕ: параметр устанавливает состояние TerminalSecurityMessageState.CashCollection.
        /// </summary>
        public ushort QuantityDenominations
        {
            get { return quantityDenominations; }

            set
            {
                quantityDenominations = value;
                // Setting a count forces the CashCollection state; assigning State afterwards to
                // another value would clear it again.
                state = TerminalSecurityMessageState.CashCollection;
            }
        }

        /// <summary>
        /// Сумма в денежном рухлене на момент инкассации в копейках.
        /// ВНИМАНИЕ: параметр устанавливает состояние TerminalSecurityMessageState.CashCollection.
        /// </summary>
        public uint SumCach
        {
            get { return sumCach; }

            set
            {
                sumCach = value;
                // Forces CashCollection like QuantityDenominations; both fields must be set after
                // State, or the State setter resets them.
                state = TerminalSecurityMessageState.CashCollection;
            }
        }
    }
}
