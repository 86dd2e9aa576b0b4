// net48 没有 KeyValuePair 的 Deconstruct；foreach (var (键, 值) in 字典) 需要它
namespace System.Collections.Generic
{
    internal static class KeyValuePairDeconstruct
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
