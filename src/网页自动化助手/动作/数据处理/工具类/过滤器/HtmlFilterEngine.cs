/*
 * Parses a comma-separated list of rule numbers and checks each number against
 * HTML标签过滤Helper.GetDescription, logging each one that passes. Only when all of them pass does it
 * hand the HTML and the rejoined numbers to HTML标签过滤Helper.过滤. A number whose description is "未知"
 * throws HtmlFilterException carrying that number, and nothing is filtered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace 网页自动化助手.动作.数据处理.工具类.过滤器
{
    /// <summary>
    /// 按序号移除HTML标签的过滤器，序号即 HTML标签过滤Helper 的规则号，如 "0,2,5"
    /// </summary>
    public class RemoveHtmlFilter
    {
        public string Indexs { get; set; } = "";

        /// <summary>
        /// Blank or non-integer pieces are dropped silently, and a null Indexs gives an empty
        /// array. Order and duplicates are kept, so " 0, x,,2,2" yields 0, 2, 2.
        /// </summary>
        public int[] GetIndexArray()
        {
            var list = new List<int>();
            foreach (string s in (Indexs ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(s.Trim(), out int index))
                {
                    list.Add(index);
                }
            }
            return list.ToArray();
        }
    }

    public class HtmlFilterException : Exception
    {
        public int FilterIndex { get; }

        public HtmlFilterException(int filterIndex, string message) : base(message)
        {
            FilterIndex = filterIndex;
        }
    }

    /// <summary>
    /// HTML过滤引擎：校验规则序号后交给 HTML标签过滤Helper 执行
    /// </summary>
    public class HtmlFilterEngine
    {
        public string ApplyFilters(string html, RemoveHtmlFilter removeFilter, Action<string> log)
        {
            // Null html comes back as "", and a null filter returns the html unchanged.
            if (string.IsNullOrEmpty(html) || removeFilter == null)
            {
                return html ?? "";
            }

            int[] indexes = removeFilter.GetIndexArray();
            // One unknown number stops the call before any filtering, but the log lines for the
            // numbers ahead of it have already been written.
            foreach (int index in indexes)
            {
                if (GetFilterDescription(index) == "未知")
                {
                    throw new HtmlFilterException(index, $"不存在序号为 {index} 的过滤规则");
                }
                log?.Invoke($"应用过滤规则 {index}: {GetFilterDescription(index)}");
            }

            // The helper receives the parsed list, so spaces and non-numeric pieces from Indexs
            // never reach it.
            return HTML标签过滤Helper.过滤(html, string.Join(",", indexes));
        }

        public string GetFilterDescription(int index)
        {
            return HTML标签过滤Helper.GetDescription(index);
        }
    }
}
