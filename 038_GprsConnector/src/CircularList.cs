using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GprsConnector
{
    /// <summary>
    /// A list with a current position that wraps to index 0 after the last element.
    /// </summary>
    class CircularList : ICollection
    {

        #region Local data

        private ArrayList list;
        private Int32 curIndex = 0;

        #endregion

        #region Constructors

        public CircularList()
        {
            list = new ArrayList();
        }

        public CircularList(ICollection c)
        {
            list = new ArrayList(c);
        }

        public CircularList(Int32 capacity)
        {
            list = new ArrayList(capacity);
        }

        #endregion
        /// <summary>
        /// Перемещается к следующему элементу и возвращает его. В случае если пустой,
        /// то возвращает null
        /// </summary>
        public Object Next()
        {
            if (list.Count == 0)
            {
                // With an empty list the position goes back to 0, so a later Add starts from the
                // first element.
                curIndex = 0;
                return null;
            }
            curIndex++;
            if (curIndex >= list.Count)
            {
                curIndex = 0;
            }
            return list[curIndex];
        }

        public int Add(Object item)
        {
            return list.Add(item);
        }

        public void Remove(Object item)
        {
            if (list.Count > 0)
            {
                list.Remove(item);
                // Keeps the index inside the list after removal. When the list becomes empty it
                // becomes 0, so a later Add starts from the first element.
                if (curIndex > list.Count - 1)
                {
                    curIndex = Math.Max(list.Count - 1, 0);
                }
            }
        }

        /// <summary>
        /// Очищает коллекцию.
        /// </summary>
        public void RemoveAll()
        {
            // curIndex is reset so a later Add starts from the first element.
            list.Clear();
            curIndex = 0;
        }

        public object CurrentItem
        {
            get
            {
                if (list.Count == 0)
                {
                    return null;
                }
                return list[curIndex];
            }
        }

        #region ICollection Member
        public int Count
        {
            get { return list.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
        public IEnumerator GetEnumerator(int index, int count)
        {
            return list.GetEnumerator(index, count);
        }

        public bool IsSynchronized
        {
            get { return list.IsSynchronized; }
        }

        public void CopyTo(Array array, int index)
        {
            list.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return list.SyncRoot; }
        }

        #endregion
    }

}
