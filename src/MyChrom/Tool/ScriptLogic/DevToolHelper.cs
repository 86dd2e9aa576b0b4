/*
 * Resolves a CSS selector to a DevTools DOM node id. An optional "||n" suffix picks the zero-based
 * n-th match instead of the first. ParseSelectorWithIndex splits the suffix off.
 * FindNodeIdBySelector then uses QuerySelector for a plain selector, or QuerySelectorAll plus the
 * index, and returns null when nothing matches.
 */
using System;
using System.Threading.Tasks;
using CefSharp.DevTools;

namespace MyChrom.Tool.ScriptLogic
{
    /// <summary>
    /// DevTools 元素查找：CSS 选择器（支持 selector||index）→ nodeId
    /// </summary>
    public static class DevToolHelper
    {
        public static (string selector, int? index) ParseSelectorWithIndex(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
                return (raw, null);

            // 支持格式：selector||index
            var parts = raw.Split(new[] { "||" }, StringSplitOptions.None);

            // Only the first two parts are read: "a||2||x" gives selector "a" and index 2.
            if (parts.Length < 2)
                return (raw, null);

            string selector = parts[0];
            string indexPart = parts[1].Trim();

            // 去掉可能的 + 符号
            if (indexPart.StartsWith("+"))
                indexPart = indexPart.Substring(1);

            if (int.TryParse(indexPart, out int index))
            {
                if (index >= 0)
                    return (selector, index);
            }

            // An index that is not a non-negative integer, such as "div||-1" or "div||x", leaves
            // the whole raw string as the selector with no index.
            return (raw, null);
        }

        public static async Task<int?> FindNodeIdBySelector(DevToolsClient client, int rootNodeId, string rawSelector)
        {
            // 拆索引
            var (selector, index) = ParseSelectorWithIndex(rawSelector);

            // 无索引（单个匹配）
            if (index == null)
            {
                var result = await client.DOM.QuerySelectorAsync(rootNodeId, selector).ConfigureAwait(false);
                // QuerySelector reports no match as node id 0, which is turned into null here.
                if (result.NodeId == 0) return null;
                return result.NodeId;
            }

            // 有索引 —— 多匹配
            var all = await client.DOM.QuerySelectorAllAsync(rootNodeId, selector).ConfigureAwait(false);
            var ids = all.NodeIds;

            // Example: "li||+2" with five matches returns the third id. With only two matches it
            // returns null.
            if (ids != null && index.Value >= 0 && index.Value < ids.Length)
                return ids[index.Value];

            return null;
        }
    }
}
