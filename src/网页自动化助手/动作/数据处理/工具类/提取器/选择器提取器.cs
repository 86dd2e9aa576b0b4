/*
 * Converts a subset of CSS selectors to XPath with a tokenizing regex and runs the result on an
 * HtmlAgilityPack node. Supported parts are tag, #id, .class, attribute tests with =, *=, ^=, $=
 * and ~=, the descendant, >, + and ~ combinators, and :first-child, :last-child and :nth-child(n);
 * anything else throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace 网页自动化助手.动作.数据处理.工具类.提取器
{
    /// <summary>
    /// 用CSS选择器（或以 / 开头的XPath）从 HtmlAgilityPack 文档中提取节点
    /// </summary>
    public static class 选择器提取器
    {
        /// <summary>
        /// \G anchors each match at the position passed to Match, so tokens must follow one another
        /// with no gaps.
        /// </summary>
        static readonly Regex 片段 = new Regex(
            @"\G(?:(?<comb>\s*[>+~]\s*|\s+)|(?<tag>\*|[\w-]+)|#(?<id>[\w-]+)|\.(?<cls>[\w-]+)" +
            @"|\[\s*(?<attr>[\w-]+)\s*(?:(?<op>[*^$~]?=)\s*[""']?(?<val>[^""'\]]*)[""']?\s*)?\]" +
            @"|:(?<pseudo>[\w-]+)(?:\(\s*(?<arg>\d+)\s*\))?)");

        public static List<HtmlNode> 选择(HtmlNode root, string selector)
        {
            // Input that starts with '/' after leading whitespace is already treated as XPath.
            string xpath = selector.TrimStart().StartsWith("/") ? selector.Trim() : 转XPath(selector);
            // SelectNodes returns null when nothing matches, which becomes an empty list.
            return root.SelectNodes(xpath)?.ToList() ?? new List<HtmlNode>();
        }

        public static string 转XPath(string css)
        {
            var 分组 = css.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).Select(单个转XPath).ToList();
            if (分组.Count == 0) throw new ArgumentException("选择器为空");
            // Comma groups become an XPath union: 'a, b' gives '//a | //b'.
            return string.Join(" | ", 分组);
        }

        static string 单个转XPath(string css)
        {
            var xpath = new StringBuilder("//");
            string tag = "*";
            var 条件 = new StringBuilder();
            int pos = 0;
            while (pos < css.Length)
            {
                Match m = 片段.Match(css, pos);
                if (!m.Success || m.Length == 0) throw new ArgumentException($"无法解析的选择器: {css.Substring(pos)}");
                pos += m.Length;
                string v = m.Groups["val"].Value;
                if (m.Groups["comb"].Success)
                {
                    // Each combinator closes the current compound: 'div.a > span:first-child'
                    // becomes "//div[contains(concat(' ',normalize-space(@class),' '),' a
                    // ')]/span[not(preceding-sibling::*)]".
                    xpath.Append(tag).Append(条件);
                    tag = "*";
                    条件.Clear();
                    switch (m.Value.Trim())
                    {
                        case ">": xpath.Append("/"); break;
                        // 'h1 + p' gives '//h1/following-sibling::*[1]/self::p': only the
                        // immediately next sibling, and only if it is a p.
                        case "+": xpath.Append("/following-sibling::*[1]/self::"); break;
                        case "~": xpath.Append("/following-sibling::"); break;
                        default: xpath.Append("//"); break;
                    }
                }
                else if (m.Groups["tag"].Success) tag = m.Value.ToLowerInvariant();
                else if (m.Groups["id"].Success) 条件.Append($"[@id='{m.Groups["id"].Value}']");
                else if (m.Groups["cls"].Success) 条件.Append($"[contains(concat(' ',normalize-space(@class),' '),' {m.Groups["cls"].Value} ')]");
                else if (m.Groups["attr"].Success)
                {
                    string a = "@" + m.Groups["attr"].Value;
                    switch (m.Groups["op"].Value)
                    {
                        case "": 条件.Append($"[{a}]"); break;
                        case "=": 条件.Append($"[{a}='{v}']"); break;
                        case "*=": 条件.Append($"[contains({a},'{v}')]"); break;
                        case "^=": 条件.Append($"[starts-with({a},'{v}')]"); break;
                        // An ends-with test: [href$=".pdf"] compares the last 4 characters of
                        // @href with '.pdf'.
                        case "$=": 条件.Append($"[substring({a},string-length({a})-{v.Length}+1)='{v}']"); break;
                        default: 条件.Append($"[contains(concat(' ',normalize-space({a}),' '),' {v} ')]"); break;
                    }
                }
                else
                {
                    switch (m.Groups["pseudo"].Value)
                    {
                        case "first-child": 条件.Append("[not(preceding-sibling::*)]"); break;
                        case "last-child": 条件.Append("[not(following-sibling::*)]"); break;
                        // nth-child(3) means exactly 2 preceding element siblings; without a
                        // numeric argument it falls through to the throwing default.
                        case "nth-child" when m.Groups["arg"].Success: 条件.Append($"[count(preceding-sibling::*)={int.Parse(m.Groups["arg"].Value) - 1}]"); break;
                        default: throw new ArgumentException($"不支持的伪类: {m.Value}");
                    }
                }
            }
            return xpath.Append(tag).Append(条件).ToString();
        }
    }
}
