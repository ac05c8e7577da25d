using System;
using System.Collections;
using System.Collections.Generic;

namespace Fury.General
{
    /// <summary>
    /// A list that only Fury changes; others read, count and search it.
    /// </summary>
    public class ReadOnlyList<T> : IEnumerable<T>
    {
        readonly List<T> Items = new List<T>();

        public int Count { get { return Items.Count; } }

        public T this[int index] { get { return Items[index]; } }

        /// <summary>
        /// The first item that matches, or default(T) (null for classes) when none does.
        /// </summary>
        public T First(Func<T, bool> predicate)
        {
            foreach (var item in Items)
                if (predicate(item))
                    return item;
            return default(T);
        }

        internal void Add(T item)
        {
            Items.Add(item);
        }

        internal void Remove(T item)
        {
            Items.Remove(item);
        }

        internal void Clear()
        {
            Items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
