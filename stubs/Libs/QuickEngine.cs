// Stands in for QuickEngine.Extensions: the Dictionary TryAddKey extension.
using System.Collections.Generic;

namespace QuickEngine.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>Adds the pair only when the key is absent; returns whether it was added.</summary>
        public static bool TryAddKey<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
        {
            return dict.TryAdd(key, value);
        }
    }
}
