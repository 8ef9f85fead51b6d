/*
 * Copies every pair from merge into base in place, overwriting base values for keys that both
 * dictionaries share; merge itself is left unchanged.
 */
namespace Core.Extensions
{
    using System.Collections.Generic;

    public static class DictionaryExtensions
    {
        public static void Merge<TKey, TValue>(this Dictionary<TKey, TValue> @base, Dictionary<TKey, TValue> merge)
        {
            foreach (var keyValuePair in merge)
            {
                @base[keyValuePair.Key] = keyValuePair.Value;
            }
        }
    }
}
