using System.Collections.Generic;

namespace Any.Cache
{
    /// <summary>
    /// The cache, shared by all instances (of the same key and value types) for the life of the
    /// application. Adding a key again replaces its value; Get of a missing key gives the default
    /// (null). The group only names what the entry belongs to: Clear empties the whole cache.
    /// </summary>
    public class DynaCacheManager<TKey, TValue> : IDynaCache<TKey, TValue>
    {
        private static readonly Dictionary<TKey, TValue> Items = new Dictionary<TKey, TValue>();

        public void Add(TKey key, TValue value)
        {
            lock (Items)
            {
                Items[key] = value;
            }
        }

        public void Add(TKey key, TValue value, string group)
        {
            Add(key, value);
        }

        public TValue Get(TKey key)
        {
            TValue value;
            lock (Items)
            {
                return Items.TryGetValue(key, out value) ? value : default(TValue);
            }
        }

        public void Clear()
        {
            lock (Items)
            {
                Items.Clear();
            }
        }
    }
}
