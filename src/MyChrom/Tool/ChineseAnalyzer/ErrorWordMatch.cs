/*
 * Builds a character trie from a word list and scans text for the words stored in it. Each word
 * found is returned once, in order of first appearance. LoadTrieData builds a fresh trie and swaps
 * the root in one assignment. MatchErrorWord reads the root once per call, so a scan already
 * running keeps the trie it started with.
 */
namespace MyChrom.Tool.ChineseAnalyzer;

/// <summary>
/// 词表字典树：装入一组词后，在文本中找出出现过的词
/// </summary>
public class ErrorWordMatch
{
    private class 节点
    {
        public readonly Dictionary<char, 节点> 子节点 = new();
        public string 词;
    }

    private static readonly ErrorWordMatch _实例 = new();
    private 节点 _根 = new();

    public static ErrorWordMatch Singleton() => _实例;

    /// <summary>用新词表替换字典树，空词跳过</summary>
    public void LoadTrieData(List<string> words)
    {
        var 根 = new 节点();
        foreach (var 词 in words ?? new List<string>())
        {
            if (string.IsNullOrEmpty(词)) continue;
            var 当前 = 根;
            foreach (var c in 词)
            {
                if (!当前.子节点.TryGetValue(c, out var 下一个))
                    当前.子节点[c] = 下一个 = new 节点();
                当前 = 下一个;
            }
            // The end node keeps the whole word, so a match can report it without rebuilding it
            // from the path. A word that is a prefix of another marks an inner node.
            当前.词 = 词;
        }
        _根 = 根;
    }

    /// <summary>
    /// 返回文本中出现的词（按首次出现顺序、不重复）。最长匹配时每个位置只取最长的词并跳过它，
    /// 否则每个位置起始的词都算
    /// </summary>
    public List<string> MatchErrorWord(string txt, bool 最长匹配)
    {
        var 结果 = new List<string>();
        if (string.IsNullOrEmpty(txt)) return 结果;
        var 根 = _根;
        int i = 0;
        while (i < txt.Length)
        {
            string 最长 = null;
            var 当前 = 根;
            // Walks from position i only while the next character has a child. TryGetValue
            // overwrites 当前, and the loop stops at the first miss.
            for (int j = i; j < txt.Length && 当前.子节点.TryGetValue(txt[j], out 当前); j++)
            {
                if (当前.词 == null) continue;
                最长 = 当前.词;
                if (!最长匹配 && !结果.Contains(最长)) 结果.Add(最长);
            }
            if (最长匹配 && 最长 != null)
            {
                if (!结果.Contains(最长)) 结果.Add(最长);
                // Example: the words are "ab" and "abc" and the text is "abcx". In longest mode
                // only "abc" is recorded at position 0, and i jumps to 3. Otherwise both "ab" and
                // "abc" are added and i moves on by one.
                i += 最长.Length;
            }
            else i++;
        }
        return 结果;
    }
}
