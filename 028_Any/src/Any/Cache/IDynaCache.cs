namespace Any.Cache
{
    /// <summary>
    /// A cache of built output under keys.
    /// </summary>
    public interface IDynaCache<TKey, TValue>
    {
        void Add(TKey key, TValue value);

        void Add(TKey key, TValue value, string group);

        TValue Get(TKey key);

        void Clear();
    }
}
