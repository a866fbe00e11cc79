using System;
using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume10
{
    /// <summary>
    /// Описывает сообщение типа MessageType.Information.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class TerminalInformationMessage : BaseTerminalMessage
    {
        /// <summary>
        /// Состояние терминала.
        /// </summary>
        [OrderId(0)]
        private TerminalInformationMessageState state;

        /// <summary>
        /// Интервал ожидания следующего сигнала Ping.
        /// </summary>
        [OrderId(1)]
        private int pingTimeOut;

        /// <summary>
        /// Код ошибки купюроприемника.
        /// Используется совместно с состоянием TerminalInformationMessageState.BillAccepterError.
        /// </summary>
        [OrderId(2)]
        int billAccepterErrorCode;

        /// <summary>
        /// Процент заполнения купюроприемника.
        /// </summary>
        [OrderId(3)]
        byte billAccepterPercentFilling;

        /// <summary>
        /// Признак нажатия транкпорта в рабочем состоянии.
        /// Используется совместно с состоянием TerminalInformationMessageState.TerminalEnabled.
        /// </summary>
        [OrderId(4)]
        bool terminalEnabled;

        /// <summary>
        /// Код ошибки принтера.
        /// Используется совместно с состоянием TerminalInformationMessageState.PrinterError.
        /// </summary>
        [OrderId(5)]
        int printerErrorCode;

        /// <summary>
        /// Время момента открытия купюроприемника.
        /// Используется совместно с состоянием TerminalInformationMessageState.BillAccepterOpened.
        /// </summary>
        [OrderId(6)]
        long billAccepterOpenedTime;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public TerminalInformationMessage()
        {
            // All flags are clear initially; the code setters below turn on the matching flags.
            state = TerminalInformationMessageState.Unknown;
            pingTimeOut = 0;
            billAccepterErrorCode = 0;
            billAccepterPercentFilling = 0;
            terminalEnabled = false;
            printerErrorCode = 0;
            billAccepterOpenedTime = 0;
        }

        /// <summary>
        /// Исключает указанный признак.
        /// </summary>
        /// <param name="flag">Признак.</param>
        private void ExcludeFlag(TerminalInformationMessageState flag)
        {
            // Setting the flag first and then XOR-ing it clears it whether it was set or not; for
            // example, with state 0b0110 and flag 0b0010 the result is 0b0100.
            state = (state | flag) ^ flag;
        }

        /// <summary>
        /// Включает указанный признак.
        /// </summary>
        /// <param name="flag">Признак.</param>
        private void IncludeFlag(TerminalInformationMessageState flag)
        {
            state |= flag;
        }

        /// <summary>
        /// Обновляет указанный признак.
        /// </summary>
        /// <param name="flag">Признак.</param>
        /// <param name="include">Значение.</param>
        private void UpdateFlag(TerminalInformationMessageState flag, bool include)
        {
            if (include)
            {
                IncludeFlag(flag);
            }
            else
            {
                ExcludeFlag(flag);
            }
        }

        /// <summary>
        /// Проверяет наличие признака.
        /// </summary>
        /// <param name="flag">Признак.</param>
        /// <returns>Наличие признака.</returns>
        private bool ContansFlag(TerminalInformationMessageState flag)
        {
            // The cast to ushort means only the low 16 bits of state and flag are compared.
            return (ushort)(flag) == ((ushort)(state) & (ushort)(flag));
        }

        #region IsMethods

        /// <summary>
        /// Признак ошибки купюроприемника.
        /// </summary>
        public bool IsBillAccepterError
        {
            get
            {
                return ContansFlag(TerminalInformationMessageState.BillAccepterError);
            }

            set
            {
                UpdateFlag(TerminalInformationMessageState.BillAccepterError, value);
            }
        }

        /// <summary>
        /// Признак окончания бумаги принтера.
        /// </summary>
        public bool IsPrinterPaperEnded
        {
            get
            {
                return ContansFlag(TerminalInformationMessageState.PrinterPaperEnded);
            }

            set
            {
                UpdateFlag(TerminalInformationMessageState.PrinterPaperEnded, value);
            }
        }

        /// <summary>
        /// Признак малого количества бумаги принтера.
        /// </summary>
        public bool IsPrinterPaperLow
        {
            get
            {
                return ContansFlag(TerminalInformationMessageState.PrinterPaperLow);
            }

            set
            {
                UpdateFlag(TerminalInformationMessageState.PrinterPaperLow, value);
            }
        }

        /// <summary>
        /// Признак переполнения контейнера для денег.
        /// </summary>
        public bool IsStackFull
        {
            get
            {
                return ContansFlag(TerminalInformationMessageState.StackFull);
            }

            set
            {
                UpdateFlag(TerminalInformationMessageState.StackFull, value);
            }
        }

        /// <summary>
        /// Признак ошибки принтера. Код выпавшей ошибки сопровождает сообщение.
        /// </summary>
        public bool IsPrinterError
        {
            get
            {
                return ContansFlag(TerminalInformationMessageState.PrinterError);
            }

            set
            {
                UpdateFlag(TerminalInformationMessageState.PrinterError, value);
            }
        }

        /// <summary>
        /// Признак нажатия транкпорта в рабочем состоянии.
        /// </summary>
        public bool IsTerminalEnabled
        {
            get
            {
                return ContansFlag(TerminalInformationMessageState.TerminalEnabled);
            }

            set
            {
                UpdateFlag(TerminalInformationMessageState.TerminalEnabled, value);
            }
        }

        /// <summary>
        /// Признак открытия купюроприемника.
        /// </summary>
        public bool IsBillAccepterOpened
        {
            get
            {
                return ContansFlag(TerminalInformationMessageState.BillAccepterOpened);
            }

            set
            {
                UpdateFlag(TerminalInformationMessageState.BillAccepterOpened, value);
            }
        }
        #endregion

        /// <summary>
        /// Состояние терминала.
        /// </summary>
        public TerminalInformationMessageState State
        {
            get { return state; }
        }

        /// <summary>
        /// Интервал ожидания следующего сигнала Ping.
        /// </summary>
        public int PingTimeOut
        {
            get { return pingTimeOut; }

            set { pingTimeOut = value; }
        }

        /// <summary>
        /// Код ошибки купюроприемника.
        /// ВНИМАНИЕ: параметр устанавливает признак TerminalInformationMessageState.BillAccepterError.
        /// </summary>
        public int BillAccepterErrorCode
        {
            get { return billAccepterErrorCode; }

            set
            {
                // Assigning a code always sets the BillAccepterError flag, even when the value is
                // 0; clear the flag afterwards through IsBillAccepterError if needed.
                billAccepterErrorCode = value;
                UpdateFlag(TerminalInformationMessageState.BillAccepterError, true);
            }
        }

        /// <summary>
        /// Процент заполнения купюроприемника.
        /// </summary>
        public byte BillAccepterPercentFilling
        {
            get { return billAccepterPercentFilling; }

            set { billAccepterPercentFilling = value; }
        }

        /// <summary>
        /// Признак нажатия транкпорта в рабочем состоянии.
        /// ВНИМАНИЕ: параметр устанавливает признак TerminalInformationMessageState.TerminalEnabled.
        /// </summary>
        public bool TerminalEnabled
        {
            get { return terminalEnabled; }

            set
            {
                // The flag is set even when value is false; the flag means the field is present,
                // not that the terminal is enabled.
                terminalEnabled = value;
                UpdateFlag(TerminalInformationMessageState.TerminalEnabled, true);
            }
        }

        /// <summary>
        /// Код ошибки принтера.
        /// ВНИМАНИЕ: параметр устанавливает признак TerminalInformationMessageState.PrinterError.
        /// </summary>
        public int PrinterErrorCode
        {
            get { return printerErrorCode; }

            set
            {
                // Assigning a code always sets the PrinterError flag, even when the value is 0.
                printerErrorCode = value;
                UpdateFlag(TerminalInformationMessageState.PrinterError, true);
            }
        }

        /// <summary>
        /// Время момента открытия купюроприемника.
        /// ВНИМАНИЕ: параметр устанавливает признак TerminalInformationMessageState.BillAccepterOpened.
        /// </summary>
        public DateTime BillAccepterOpenedTime
        {
            get
            {
                try
                {
                    // The raw ticks come from the terminal; an out-of-range value is reported as
                    // MinValue instead of throwing.
                    return new DateTime(billAccepterOpenedTime);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return DateTime.MinValue;
                }
            }

            set
            {
                // Stored as ticks and setting it also sets the BillAccepterOpened flag.
                billAccepterOpenedTime = value.Ticks;
                UpdateFlag(TerminalInformationMessageState.BillAccepterOpened, true);
            }
        }
    }
}
