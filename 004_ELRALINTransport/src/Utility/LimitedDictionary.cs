/*
 * Caps how many keys a wrapped dictionary may hold. The indexer setter and both Add overloads
 * check for room before writing, while every read, removal, Clear and enumeration passes straight
 * to the inner dictionary, which holds all the state. Writes made to the inner dictionary directly
 * are not checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ELRALIN.Transport.Utility
{
    /// <summary>
    /// Writes through to the dictionary it wraps, and calls onOverflow instead of adding a key
    /// beyond the maximum count.
    /// </summary>
    public class LimitedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly IDictionary<TKey, TValue> inner;
        private readonly int max;
        private readonly Action onOverflow;

        /// <summary>
        /// Only inner is checked for null here. onOverflow is first called when a new key would go
        /// past max, and a max of zero or less makes every new key call it.
        /// </summary>
        public LimitedDictionary(IDictionary<TKey, TValue> inner, int max, Action onOverflow)
        {
            if (inner == null)
                throw new ArgumentNullException("inner");
            this.inner = inner;
            this.max = max;
            this.onOverflow = onOverflow;
        }

        private void CheckRoom(TKey key)
        {
            // A key already present is a replacement, not growth. With max 2 and keys a and b
            // held, setting a again passes, while setting c calls onOverflow. The caller's write
            // still runs after onOverflow returns.
            if (inner.Count >= max && !inner.ContainsKey(key))
                onOverflow();
        }

        public TValue this[TKey key]
        {
            get { return inner[key]; }
            set
            {
                CheckRoom(key);
                inner[key] = value;
            }
        }

        public void Add(TKey key, TValue value)
        {
            CheckRoom(key);
            inner.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public ICollection<TKey> Keys { get { return inner.Keys; } }

        public ICollection<TValue> Values { get { return inner.Values; } }

        public int Count { get { return inner.Count; } }

        public bool IsReadOnly { get { return inner.IsReadOnly; } }

        public bool ContainsKey(TKey key) { return inner.ContainsKey(key); }

        public bool Contains(KeyValuePair<TKey, TValue> item) { return inner.Contains(item); }

        public bool TryGetValue(TKey key, out TValue value) { return inner.TryGetValue(key, out value); }

        public bool Remove(TKey key) { return inner.Remove(key); }

        public bool Remove(KeyValuePair<TKey, TValue> item) { return inner.Remove(item); }

        public void Clear() { inner.Clear(); }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { inner.CopyTo(array, arrayIndex); }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return inner.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return inner.GetEnumerator(); }
    }
}
