/*
 * Holds the data that tag handlers read, namely product, current title, article and a
 * temporary-variable dictionary, plus the string helpers they share. Temporary variables are
 * stored under their full placeholder text, such as [临时变量3], so a handler can replace dictionary
 * keys directly in the text. 标签工具 supplies occurrence counting, single-value and shuffled
 * multi-value replacement, line splitting and regex tag extraction, all drawing randomness from
 * one shared Random.
 */
using MyChrom.Entity;
using MyChrom.Entity.TemporaryData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebAction.标签变数据
{
    /// <summary>
    /// 标签执行上下文：提供产品、当前标题、文章与临时变量，供各标签处理器取值。
    /// </summary>
    public class 标签上下文
    {
        public 产品 产品                 { get; set; }
        public 临时标题 当前标题         { get; set; }
        public 文章 文章                  { get; set; }

        /// <summary>写入 [临时变量N] 的值</summary>
        public void 设置临时变量(int 编号, string 值)
        {
            // Setting the same number again overwrites the earlier value; null is stored as an
            // empty string.
            临时变量[$"[临时变量{编号}]"] = 值 ?? "";
        }

        /// <summary>读取 [临时变量N] 的值；未存在 → ""（不抛异常）</summary>
        public string 获取临时变量(int 编号)
        {
            if (!临时变量.TryGetValue($"[临时变量{编号}]", out var 值))
                return "";
            return 值;
        }

        public void 从老系统临时变量导入(MyChrom.Entity.TemporaryData.临时变量 老变量)
        {
            if (老变量 == null) return;
            // Only slots 1 to 10 are imported; a null field becomes an empty string and so still
            // creates its key.
            设置临时变量(1,  老变量.CP_Var1?.ToString()  ?? "");
            设置临时变量(2,  老变量.CP_Var2?.ToString()  ?? "");
            设置临时变量(3,  老变量.CP_Var3?.ToString()  ?? "");
            设置临时变量(4,  老变量.CP_Var4?.ToString()  ?? "");
            设置临时变量(5,  老变量.CP_Var5?.ToString()  ?? "");
            设置临时变量(6,  老变量.CP_Var6?.ToString()  ?? "");
            设置临时变量(7,  老变量.CP_Var7?.ToString()  ?? "");
            设置临时变量(8,  老变量.CP_Var8?.ToString()  ?? "");
            设置临时变量(9,  老变量.CP_Var9?.ToString()  ?? "");
            设置临时变量(10, 老变量.CP_Var10?.ToString() ?? "");
        }

        /// <summary>临时变量：键为占位符 "[临时变量N]" → 值</summary>
        public Dictionary<string, string> 临时变量
        {
            // The setter allows replacing the whole dictionary; the handler substitutes any key
            // literally, even one not in [临时变量N] form, once the text contains [临时变量.
            get; set;
        } = new Dictionary<string, string>();
    }

    internal static class 标签工具
    {
        /// <summary>
        /// A single instance shared by every handler and every call.
        /// </summary>
        internal static readonly Random 随机源 = new Random();

        public static int 统计出现次数(string text, string tag)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(tag)) return 0;
            int count = 0, idx = 0;
            // The search resumes after each match, so overlapping occurrences are not counted; the
            // tag aa in aaaa counts 2.
            while ((idx = text.IndexOf(tag, idx, StringComparison.Ordinal)) >= 0)
            { count++; idx += tag.Length; }
            return count;
        }

        /// <summary>按出现次数随机取值，依次替换每个出现位置</summary>
        public static string 多值顺序替换(string text, string tag, IList<string> values)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains(tag) || values == null || values.Count == 0) return text;
            // Each pass replaces the leftmost remaining tag, so an inserted value that itself
            // contains the tag text is found and replaced again on the next pass.
            int count = 统计出现次数(text, tag);
            var list = 随机取N个(values, count);
            foreach (var v in list)
            {
                int idx = text.IndexOf(tag, StringComparison.Ordinal);
                if (idx < 0) break;
                text = text.Substring(0, idx) + v + text.Substring(idx + tag.Length);
            }
            return text;
        }

        /// <summary>把所有出现位置替换为同一个值</summary>
        public static string 单值替换(string text, string tag, string value)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains(tag)) return text;
            // string.Replace with strings compares ordinally and gives every occurrence the same
            // value.
            return text.Replace(tag, value ?? "");
        }

        public static List<string> 随机取N个(IList<string> source, int n)
        {
            var result = new List<string>(n);
            if (source == null || source.Count == 0 || n <= 0) return result;
            // Blank entries are dropped before shuffling, so an all-blank source returns an empty
            // list.
            var pool = source.Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
            if (pool.Count == 0) return result;
            // Ordering by random keys shuffles the pool, and i % count wraps the index, so every
            // value appears once before any repeats; a pool of a and b with n 3 gives the shuffled
            // pair plus its first item again.
            var shuffled = pool.OrderBy(_ => 随机源.Next()).ToList();
            for (int i = 0; i < n; i++)
                result.Add(shuffled[i % shuffled.Count]);
            return result;
        }

        public static List<string> 解析多行(string multiline)
        {
            if (string.IsNullOrEmpty(multiline)) return new List<string>();
            // Splitting on both CR and LF with empty entries removed handles \r\n, \n and \r line
            // ends alike.
            return multiline.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                            .Where(s => !string.IsNullOrWhiteSpace(s))
                            .ToList();
        }

        public static List<string> 提取动态标签(string text, string pattern)
        {
            var result = new List<string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text, pattern))
                if (!result.Contains(m.Value)) result.Add(m.Value);
            return result;
        }
    }
}
