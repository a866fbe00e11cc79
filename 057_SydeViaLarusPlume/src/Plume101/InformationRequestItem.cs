using System;
using System.Collections;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Информационный запрос: описывает элемент в сообщении Request.
    /// </summary>
    [CustomSerializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class InformationRequestItem : RequestItem, IEnumerable, ICustomBinarySerializer
    {
        /// <summary>
        /// Дескриптор элемента сообщения.
        /// </summary>
        private class ItemDescriptor
        {
            /// <summary>
            /// Тип элемента.
            /// </summary>
            private InformationType itemType;

            /// <summary>
            /// Реализация типа элемента.
            /// </summary>
            private Type itemInstanceType;

            /// <summary>
            /// Создает новый экземпляр класса.
            /// </summary>
            /// <param name="itemType">Тип элемента.</param>
            /// <param name="itemInstanceType">Реализация типа элемента.</param>
            public ItemDescriptor(
                InformationType itemType,
                Type itemInstanceType)
            {
                // Maps one information flag bit to the item class that is read when that bit is
                // set.
                this.itemType = itemType;
                this.itemInstanceType = itemInstanceType;
            }

            /// <summary>
            /// Тип элемента.
            /// </summary>
            public InformationType ItemType
            {
                get { return itemType; }
            }

            /// <summary>
            /// Реализация типа элемента.
            /// </summary>
            public Type ItemInstanceType
            {
                get { return itemInstanceType; }
            }
        }

        /// <summary>
        /// Компаратор для сравнения элементов по их типу.
        /// </summary>
        private abstract class ItemTypeComparer : IComparer
        {
            /// <summary>
            /// Возвращает тип элемента.
            /// </summary>
            /// <param name="instance">Объект.</param>
            /// <returns>Тип элемента.</returns>
            protected abstract InformationType GetItemType(object instance);

            #region IComparer

            /// <summary>
            /// Сравнивает элементы.
            /// </summary>
            /// <param name="x">Первый элемент для сравнения.</param>
            /// <param name="y">Второй элемент для сравнения.</param>
            /// <returns>Значение, указывающее на порядок элементов.</returns>
            public int Compare(object x, object y)
            {
                // Items are ordered by the numeric value of their InformationType, which is their
                // order on the wire.
                return GetItemType(x).CompareTo(GetItemType(y));
            }

            #endregion
        }

        /// <summary>
        /// Компаратор для сравнения дескрипторов элементов по их типу.
        /// </summary>
        private class ItemDescriptorComparer : ItemTypeComparer
        {
            protected override InformationType GetItemType(object instance)
            {
                return ((ItemDescriptor)instance).ItemType;
            }
        }

        /// <summary>
        /// Компаратор для сравнения элементов по их типу.
        /// </summary>
        private class InformationItemComparer : ItemTypeComparer
        {
            protected override InformationType GetItemType(object instance)
            {
                return ((InformationItem)instance).InformationType;
            }
        }

        /// <summary>
        /// Интервал ожидания следующего сигнала Ping.
        /// </summary>
        [OrderId(0)]
        private int pingTimeOut;

        /// <summary>
        /// Процент заполнения купюро-приемника.
        /// </summary>
        [OrderId(1)]
        private byte billAccepterPercentFilling;

        /// <summary>
        /// Тип сообщения.
        /// </summary>
        [OrderId(2)]
        private InformationType informationType;

        /// <summary>
        /// Список типов информационных сообщений.
        /// </summary>
        [NotSerializable]
        private ArrayList items;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public InformationRequestItem()
        {
            pingTimeOut = 0;
            billAccepterPercentFilling = 0;
            items = new ArrayList();

            // With no items, this yields InformationType.Unknown; informationType is always
            // derived from the items.
            informationType = GetInformationType();
        }

        /// <summary>
        /// Очищает сообщение от всех типов данных.
        /// </summary>
        public void Clear()
        {
            items.Clear();

            // проверка типа
            informationType = GetInformationType();
        }

        /// <summary>
        /// Удаляет данные указанного типа.
        /// </summary>
        /// <param name="index">Индекс.</param>
        public void RemoveAt(int index)
        {
            // An out-of-range index, including the -1 returned by IndexOf when nothing matches, is
            // ignored.
            if ((index >= 0) && (index < items.Count))
            {
                items.RemoveAt(index);

                // проверка типа
                informationType = GetInformationType();
            }
        }

        /// <summary>
        /// Удаляет данные указанного типа.
        /// </summary>
        /// <param name="informationType">Тип данных.</param>
        public void Remove(InformationType informationType)
        {
            RemoveAt(IndexOf(informationType));
        }

        /// <summary>
        /// Удаляет указанные данные.
        /// </summary>
        /// <param name="item">Объект для удаления.</param>
        public void Remove(InformationItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Removes whichever stored item has the same type, keeping at most one item per
            // InformationType.
            Remove(item.InformationType);
        }

        /// <summary>
        /// Добавляет объект в коллкцию.
        /// </summary>
        /// <param name="item">Объект.</param>
        /// <returns>Индекс объекта.</returns>
        public int Add(InformationItem item)
        {
            // удалить старый
            Remove(item);

            // вставить новый
            items.Add(item);

            // сортировка в порядке следования
            items.Sort(new InformationItemComparer());

            // проверка типа запроса
            informationType = GetInformationType();

            // The index is taken after sorting, so it is the item's final position.
            return IndexOf(item);
        }

        /// <summary>
        /// Возвращает индекс объекта указанного типа.
        /// </summary>
        /// <param name="informationType">Тип объекта.</param>
        /// <returns>Индекс объекта.</returns>
        public int IndexOf(InformationType informationType)
        {
            for (int index = 0; index < items.Count; index++)
            {
                if (informationType == ((InformationItem)items[index]).InformationType)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Возвращает индекс указанного объекта.
        /// </summary>
        /// <param name="item">Объект.</param>
        /// <returns>Индекс указанного данных.</returns>
        public int IndexOf(InformationItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return IndexOf(item.InformationType);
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
        /// Процент заполнения купюро-приемника.
        /// </summary>
        public byte BillAccepterPercentFilling
        {
            get { return billAccepterPercentFilling; }

            set { billAccepterPercentFilling = value; }
        }

        /// <summary>
        /// Тип предыдущего запроса.
        /// </summary>
        public override RequestType RequestType
        {
            get { return RequestType.Information; }
        }

        /// <summary>
        /// Тип сообщения.
        /// </summary>
        public InformationType InformationType
        {
            get { return informationType; }
        }

        /// <summary>
        /// Возвращает количество элементов в сообщении.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Возвращает элемент по указанному индексу.
        /// </summary>
        public InformationItem this[int index]
        {
            get
            {
                return (InformationItem)items[index];
            }
        }

        /// <summary>
        /// Возвращает объект для простой итерации по элементам указанной коллекции.
        /// </summary>
        /// <returns>Энумератор.</returns>
        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Сериализует элементы объекта.
        /// </summary>
        /// <param name="serializer">Объект сериализации.</param>
        public virtual void Serialize(IBinarySerializer serializer)
        {
            // Only the items are written here; pingTimeOut, billAccepterPercentFilling and
            // informationType go through the OrderId fields before this.
            for (int index = 0; index < items.Count; index++)
            {
                serializer.Serialize(items[index]);
            }
        }

        /// <summary>
        /// Десериализует элементы объекта.
        /// </summary>
        /// <param name="deserializer">Объект десериализации.</param>
        public virtual void Deserialize(IBinaryDeserializer deserializer)
        {
            // кэширование элементов
            ArrayList itemDescriptors = new ArrayList();
            // This table is the full set of readable information item types; a flag with no entry
            // here is not read and is later dropped from informationType.
            itemDescriptors.Add(new ItemDescriptor(InformationType.BillAccepterError,
                typeof(BillAccepterErrorInformationItem)));
            itemDescriptors.Add(new ItemDescriptor(InformationType.PrinterPaperEnded,
                typeof(PrinterPaperEndedInformationItem)));
            itemDescriptors.Add(new ItemDescriptor(InformationType.PrinterPaperLow,
                typeof(PrinterPaperLowInformationItem)));
            itemDescriptors.Add(new ItemDescriptor(InformationType.StackFull,
                typeof(StackFullInformationItem)));
            itemDescriptors.Add(new ItemDescriptor(InformationType.PrinterError,
                typeof(PrinterErrorInformationItem)));
            itemDescriptors.Add(new ItemDescriptor(InformationType.TerminalEnabled,
                typeof(TerminalEnabledInformationItem)));
            itemDescriptors.Add(new ItemDescriptor(InformationType.BillAccepterOpened,
                typeof(BillAccepterOpenedInformationItem)));
			// The indentation uses tabs here unlike the surrounding lines; the entry itself
			// behaves like the others.
			itemDescriptors.Add(new ItemDescriptor(InformationType.RebootCompleted,
				typeof(RebootCompletedInformationItem)));
            itemDescriptors.Add(new ItemDescriptor(InformationType.PaymentsResume,
                typeof(PaymentsResumeInformationItem)));

            // сортировка в порядке следования
            itemDescriptors.Sort(new ItemDescriptorComparer());

            // десериализация
            foreach (ItemDescriptor itemDescriptor in itemDescriptors)
            {
                // An item is read only when all of its bits are present in informationType, which
                // was read from the field with OrderId 2.
                if ((uint)(itemDescriptor.ItemType) ==
                    ((uint)(informationType) & (uint)(itemDescriptor.ItemType)))
                {
                    // The descriptor order, sorted by type, must match the sorted order used in
                    // Serialize, or item fields would be misread.
                    items.Add(deserializer.Deserialize(itemDescriptor.ItemInstanceType));
                }
            }

            // сортировка в порядке следования
            items.Sort(new InformationItemComparer());

            // проверка типа запроса
            informationType = GetInformationType();
        }

        /// <summary>
        /// Возвращает строку, которая представляет текущий объект.
        /// </summary>
        /// <returns>Строка, представляющая текущий объект.</returns>
        public override string ToString()
        {
            string text = "Ответ терминала (иформационный)." + Environment.NewLine;
            text += "Тип информационного сообщения терминала '" + informationType.ToString() + "'." + Environment.NewLine;
            // The label gives the timeout in milliseconds.
            text += "Интервал ожидания следующего сигнала Ping в милисекундах '" + pingTimeOut + "'." + Environment.NewLine;
            text += "Процент заполнения купюро-приемника '" + billAccepterPercentFilling + "'." + Environment.NewLine;
            text += "Элементов '" + items.Count + "'." + Environment.NewLine;
            for (int index = 0; index < items.Count; index++)
            {
                text += "Элемент '" + index + "':" + Environment.NewLine;
                text += items[index].ToString() + Environment.NewLine;
            }

            return text;
        }

        /// <summary>
        /// Возвращает информацию.
        /// </summary>
        /// <returns>Информация.</returns>
        private InformationType GetInformationType()
        {
            // ORs the flags of all items; an empty list yields Unknown.
            InformationType result = InformationType.Unknown;
            for (int index = 0; index < items.Count; index++)
            {
                result |= ((InformationItem)items[index]).InformationType;
            }

            return result;
        }
    }
}
