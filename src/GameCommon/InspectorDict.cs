/*
 * Stores entries as two lists that must stay the same length and in step: entry i is keys[i] with
 * values[i]. Lookup and enumeration both walk the lists by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// A dictionary the inspector can edit: parallel lists of keys and values.
    /// </summary>
    [Serializable]
    public class InspectorDict<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        public List<TKey> keys = new List<TKey>();
        public List<TValue> values = new List<TValue>();

        public TValue this[TKey key]
        {
            // Lookup is a linear IndexOf, so a duplicated key returns the value at its first
            // occurrence. A missing key gives index -1, which the list indexer rejects with
            // ArgumentOutOfRangeException.
            get { return values[keys.IndexOf(key)]; }
        }

        public int Count
        {
            get { return keys.Count; }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            for (int i = 0; i < keys.Count; i++)
            {
                yield return new KeyValuePair<TKey, TValue>(keys[i], values[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
