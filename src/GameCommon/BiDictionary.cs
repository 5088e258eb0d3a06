using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// A dictionary that can also be looked up from value to key.
    /// </summary>
    public class BiDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public Dictionary<TValue, TKey> Inverse()
        {
            var inverse = new Dictionary<TValue, TKey>();
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                inverse[pair.Value] = pair.Key;
            }
            return inverse;
        }
    }
}
