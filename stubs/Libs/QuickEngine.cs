// Stands in for QuickEngine.Extensions: the Dictionary TryAddKey extension (adds only an absent key).
using System.Collections.Generic;

namespace QuickEngine.Extensions
{
    public static class DictionaryExtensions
    {
        public static bool TryAddKey<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
        {
            return dict.TryAdd(key, value);
        }
    }
}
