using System.Collections;
using System.Collections.Generic;

namespace Fury.General
{
    /// <summary>
    /// Values by key that only Fury changes; enumerating it gives the values, e.g. a commander's
    /// units by identifier.
    /// </summary>
    public class ReadOnlyDictionary<TKey, TValue> : IEnumerable<TValue>
    {
        readonly Dictionary<TKey, TValue> Items = new Dictionary<TKey, TValue>();

        public IEnumerable<TValue> Values { get { return Items.Values; } }

        internal void Add(TKey key, TValue value)
        {
            Items[key] = value;
        }

        internal void Remove(TKey key)
        {
            Items.Remove(key);
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return Items.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
