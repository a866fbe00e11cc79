using System;
using System.Collections;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
    /// <summary>
    /// Сообщение запрос терминала Plume1.01.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class Request : Header, IEnumerable
    {
        /// <summary>
        /// Дескриптор элемента сообщения.
        /// </summary>
        private class ItemDescriptor
        {
            /// <summary>
            /// Тип сообщения.
            /// </summary>
            private RequestType itemType;

            /// <summary>
            /// Реализация типа сообщения.
            /// </summary>
            private Type itemInstanceType;

            /// <summary>
            /// Создает новый экземпляр класса.
            /// </summary>
            /// <param name="itemType">Тип сообщения.</param>
            /// <param name="itemInstanceType">Реализация типа сообщения.</param>
            public ItemDescriptor(
                RequestType itemType,
                Type itemInstanceType)
            {
                // A descriptor maps one request flag bit to the concrete item class that is read
                // when that bit is set.
                this.itemType = itemType;
                this.itemInstanceType = itemInstanceType;
            }

            /// <summary>
            /// Тип сообщения.
            /// </summary>
            public RequestType ItemType
            {
                get { return itemType; }
            }

            /// <summary>
            /// Реализация типа сообщения.
            /// </summary>
            public Type ItemInstanceType
            {
                get { return itemInstanceType; }
            }
        }

        /// <summary>
        /// Компаратор для сравнения элементов по их типу сообщения.
        /// </summary>
        private abstract class ItemTypeComparer : IComparer
        {
            /// <summary>
            /// Возвращает тип сообщения.
            /// </summary>
            /// <param name="instance">Объект.</param>
            /// <returns>Тип сообщения.</returns>
            protected abstract RequestType GetItemType(object instance);

            #region IComparer

            /// <summary>
            /// Сравнивает элементы.
            /// </summary>
            /// <param name="x">Первый элемент для сравнения.</param>
            /// <param name="y">Второй элемент для сравнения.</param>
            /// <returns>Значение, указывающее на порядок элементов.</returns>
            public int Compare(object x, object y)
            {
                // Items are ordered by the numeric value of their RequestType, which is the order
                // they appear in on the wire.
                return GetItemType(x).CompareTo(GetItemType(y));
            }

            #endregion
        }

        /// <summary>
        /// Компаратор для сравнения дескрипторов элементов по их типу сообщения.
        /// </summary>
        private class ItemDescriptorComparer : ItemTypeComparer
        {
            protected override RequestType GetItemType(object instance)
            {
                return ((ItemDescriptor)instance).ItemType;
            }
        }

        /// <summary>
        /// Компаратор для сравнения типов сообщений по их типу сообщения.
        /// </summary>
        private class RequestItemComparer : ItemTypeComparer
        {
            protected override RequestType GetItemType(object instance)
            {
                return ((RequestItem)instance).RequestType;
            }
        }

        /// <summary>
        /// Тип сообщения.
        /// </summary>
        [OrderId(2)]
        private RequestType requestType;

        /// <summary>
        /// Список типов сообщений.
        /// </summary>
        [NotSerializable]
        private ArrayList items;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public Request()
        {
            items = new ArrayList();

            // With no items yet, this yields RequestType.Unknown; requestType is always rebuilt
            // from the item list and is never set directly.
            requestType = GetRequestType();
        }

        /// <summary>
        /// Сериализует элементы объекта.
        /// </summary>
        /// <param name="serializer">Объект сериализации.</param>
        public override void Serialize(
            IBinarySerializer serializer)
        {
            base.Serialize(serializer);

            // Items are written in list order, which Add keeps sorted by type, so the reader can
            // rely on ascending flag order.
            for (int index = 0; index < items.Count; index++)
            {
                serializer.Serialize(items[index]);
            }
        }

        /// <summary>
        /// Десериализует элементы объекта.
        /// </summary>
        /// <param name="deserializer">Объект десериализации.</param>
        public override void Deserialize(
            IBinaryDeserializer deserializer)
        {
            base.Deserialize(deserializer);

            // кэширование элементов
            ArrayList itemDescriptors = new ArrayList();
            // This table is the set of item types a Request can carry; a RequestType flag with no
            // entry here is read as part of requestType but no item is deserialized for it.
            itemDescriptors.Add(new ItemDescriptor(RequestType.CashCollectionSecutiry,
                typeof(CashCollectionSecutiryRequestItem)));
            itemDescriptors.Add(new ItemDescriptor(RequestType.TerminalOpeningSecutiry,
                typeof(TerminalOpeningSecutiryRequestItem)));
            itemDescriptors.Add(new ItemDescriptor(RequestType.SafeOpeningSecutiry,
                typeof(SafeOpeningSecutiryRequestItem)));
            itemDescriptors.Add(new ItemDescriptor(RequestType.TerminalInclinationSecutiry,
                typeof(TerminalInclinationSecutiryRequestItem)));
            itemDescriptors.Add(new ItemDescriptor(RequestType.BillAccepterOpenedSecutiry,
                typeof(BillAccepterOpenedSecutiryRequestItem)));
            itemDescriptors.Add(new ItemDescriptor(RequestType.Information,
                typeof(InformationRequestItem)));

            // сортировка в порядке следования
            itemDescriptors.Sort(new ItemDescriptorComparer());

            // десериализация
            foreach (ItemDescriptor itemDescriptor in itemDescriptors)
            {
                // An item is read only when all of its flag bits are set in requestType, which was
                // read from the header field with OrderId 2.
                if ((uint)(itemDescriptor.ItemType) ==
                    ((uint)(requestType) & (uint)(itemDescriptor.ItemType)))
                {
                    // Reading happens in the sorted descriptor order, which must match the
                    // ascending order used when writing, or fields would be assigned to the wrong
                    // item.
                    items.Add(deserializer.Deserialize(itemDescriptor.ItemInstanceType));
                }
            }

            // сортировка в порядке следования
            items.Sort(new RequestItemComparer());

            // проверка типа запроса
            requestType = GetRequestType();
        }

        /// <summary>
        /// Очищает сообщение от всех типов запросов.
        /// </summary>
        public void Clear()
        {
            items.Clear();

            // проверка типа запроса
            requestType = GetRequestType();
        }

        /// <summary>
        /// Удаляет запрос указанного типа.
        /// </summary>
        /// <param name="index">Индекс.</param>
        public void RemoveAt(int index)
        {
            // An out-of-range index, including the -1 returned by IndexOf when nothing matches, is
            // silently ignored.
            if ((index >= 0) && (index < items.Count))
            {
                items.RemoveAt(index);

                // проверка типа запроса
                requestType = GetRequestType();
            }
        }

        /// <summary>
        /// Удаляет запрос указанного типа.
        /// </summary>
        /// <param name="requestType">Тип сообщения.</param>
        public void Remove(RequestType requestType)
        {
            RemoveAt(IndexOf(requestType));
        }

        /// <summary>
        /// Удаляет указанный запрос.
        /// </summary>
        /// <param name="item">Запрос.</param>
        public void Remove(RequestItem item)
        {
            // At most one item per RequestType is kept, so removing by item removes whichever
            // stored item has the same type, not necessarily this instance.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            Remove(item.RequestType);
        }

        /// <summary>
        /// Добавляет запрос.
        /// </summary>
        /// <param name="item">Запрос.</param>
        /// <returns>Индекс запроса.</returns>
        public int Add(RequestItem item)
        {
            // удалить старый
            Remove(item);

            // вставить новый
            items.Add(item);

            // сортировка в порядке следования
            items.Sort(new RequestItemComparer());

            // проверка типа запроса
            requestType = GetRequestType();

            // The index is looked up after sorting, so it reflects the item's final position.
            return IndexOf(item);
        }

        /// <summary>
        /// Возвращает индекс запроса указанного типа сообщений.
        /// </summary>
        /// <param name="requestType">Тип сообщения.</param>
        /// <returns>Индекс запроса.</returns>
        public int IndexOf(RequestType requestType)
        {
            for (int index = 0; index < items.Count; index++)
            {
                if (requestType == ((RequestItem)items[index]).RequestType)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Возвращает индекс указанного запроса.
        /// </summary>
        /// <param name="item">Запрос.</param>
        /// <returns>Индекс указанного запроса.</returns>
        public int IndexOf(RequestItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return IndexOf(item.RequestType);
        }

        /// <summary>
        /// Возвращает тип запроса.
        /// </summary>
        public RequestType RequestType
        {
            get { return requestType; }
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
        public RequestItem this[int index]
        {
            get
            {
                return (RequestItem)items[index];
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
        /// Возвращает строку, которая представляет текущий объект.
        /// </summary>
        /// <returns>Строка, представляющая текущий объект.</returns>
        public override string ToString()
        {
            // The heading text calls this a response even though the class is a request.
            string text = "Ответ терминала." + Environment.NewLine;
            text += "Версия '" + Version + "'." + Environment.NewLine;
            text += "Резерв '" + Reserved + "'." + Environment.NewLine;
            text += "Тип сообщения терминала '" + requestType.ToString() + "'." + Environment.NewLine;
            text += "Элементов '" + items.Count + "'." + Environment.NewLine;
            for (int index = 0; index < items.Count; index++)
            {
                text += "Элемент '" + index + "':" + Environment.NewLine;
                text += items[index].ToString() + Environment.NewLine;
            }

            return text;
        }

        /// <summary>
        /// Возвращает тип запроса.
        /// </summary>
        /// <returns>Тип запроса.</returns>
        private RequestType GetRequestType()
        {
            // ORs the type flags of all items together; for example, items of two different types
            // yield a value with both flags set, and an empty list yields Unknown.
            RequestType result = RequestType.Unknown;
            for (int index = 0; index < items.Count; index++)
            {
                result |= ((RequestItem)items[index]).RequestType;
            }

            return result;
        }
    }
}
