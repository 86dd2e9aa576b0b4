namespace System.Collections.Generic
{
    // net48 的 KeyValuePair 没有 Deconstruct；foreach (var (键, 值) in 字典) 需要它
    internal static class KeyValuePairExtensions
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
