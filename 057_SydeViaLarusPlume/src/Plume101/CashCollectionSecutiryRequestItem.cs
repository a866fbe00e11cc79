using System;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Запрос, в котором содержится информация об инкассации:
    /// тип запроса: RequestType.Security;
    /// инкассация: выемка основного денежного резервуара терминала;.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class CashCollectionSecutiryRequestItem : SecutiryRequestItem
    {
        /// <summary>
        /// Количество купюр в денежном рухлене на момент инкассации.
        /// </summary>
        [OrderId(1)]
        private System.UInt16 quantityDenominations;

        /// <summary>
        /// Сумма в денежном рухлене на момент инкассации в копейках.
        /// </summary>
        [OrderId(2)]
        private System.UInt32 sumCach;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public CashCollectionSecutiryRequestItem()
            : base(RequestType.CashCollectionSecutiry)
        {
            // Written after the base class's DateTime, per OrderId 1 and 2; the counts default to
            // zero until the terminal supplies them.
            quantityDenominations = 0;
            sumCach = 0;
        }

        /// <summary>
        /// Количество купюр в денежном рухлене на момент инкассации.
        /// </summary>
        public ushort QuantityDenominations
        {
            get { return quantityDenominations; }

            set { quantityDenominations = value; }
        }

        /// <summary>
        /// Сумма в денежном рухлене на момент инкассации в копейках.
        /// </summary>
        public uint SumCach
        {
            // The amount is in kopecks; for example, 150000 stands for 1500 roubles.
            get { return sumCach; }

            set { sumCach = value; }
        }

        /// <summary>
        /// The value shown is the raw kopeck sum, not a rouble amount.
        /// </summary>
        public override string ToString()
        {
            return
                "Факт инкассации, время факта инкассации '" + DateTime.ToString("F") + "', " +
                "количество купюр '" + quantityDenominations + "', " +
                "сумма '" + sumCach + "'.";
        }
    }
}
