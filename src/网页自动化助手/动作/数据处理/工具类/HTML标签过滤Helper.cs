/*
 * Strips chosen kinds of markup from an HTML string according to a comma-separated list of rule
 * numbers from 0 to 41. 过滤 parses that list with 解析序号 and splits the numbers into tag rules and
 * the whitespace rules 13, 19 and 20. It runs the tag rules first and the whitespace rules after
 * them, each through 应用单条规则. That method maps one number to a regex or string replacement, mostly
 * built on 移除标签 or 移除标签含内容. GetDescription returns a label for each number and must stay in step
 * with that switch.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace 网页自动化助手.动作.数据处理.工具类
{
    /// <summary>
    /// HTML标签过滤助手类
    /// </summary>
    public static class HTML标签过滤Helper
    {
        /// <summary>
        /// 根据序号常量列表过滤HTML标签
        /// </summary>
        /// <param name="html">原始HTML内容</param>
        /// <param name="序号字符串">序号列表字符串，如: "0,1,2,9,13,23"，用英文逗号分隔</param>
        /// <returns>过滤后的HTML字符串</returns>
        public static string 过滤(string html, string 序号字符串)
        {
            // 参数校验
            if (string.IsNullOrWhiteSpace(html) || string.IsNullOrWhiteSpace(序号字符串))
            {
                // Null, empty or whitespace input comes back as given, so a null html stays null
                // rather than becoming an empty string.
                return html; // 参数不合法，返回原始html
            }

            // 将字符串解析为序号数组
            int[] 序号列表 = 解析序号(序号字符串);
            // This happens when every entry is non-numeric or outside 0 to 41, for example "abc,
            // 50".
            if (序号列表.Length == 0)
            {
                return html; // 解析后序号列表为空，直接返回原始html
            }

            // 执行多规则循环过滤
            // 遇到13、19、20的时候，这些规则应该最后执行
            List<int> 基础过滤序号 = new List<int>();   // 普通标签过滤
            List<int> 后置清理序号 = new List<int>();   // 13, 19, 20
            
            // Order inside each group follows the input, so for "13,0,20,2" the tag rules run as 0
            // then 2 and the whitespace rules as 13 then 20. Duplicates are kept and simply run
            // twice.
            foreach (int index in 序号列表)
            {
                // 将空白字符相关规则最后执行
                if (index == 13 || index == 19 || index == 20)
                {
                    后置清理序号.Add(index); // 放入后置队列，等所有基础标签过滤完之后再执行
                    continue;
                }
                基础过滤序号.Add(index);
            }

            string result = html;
            
            // 执行所有基础标签移除
            foreach (int index in 基础过滤序号)
            {
                // Each rule works on the output of the previous one, so later rules see text whose
                // earlier tags are already gone.
                result = 应用单条规则(result, index);
            }
            
            // 执行后置清理 (空白字符处理)
            foreach (int index in 后置清理序号)
            {
                result = 应用单条规则(result, index);
            }

            // 将空白字符压缩为单个空格
            if (后置清理序号.Count > 0)
            {
                // Runs only when a whitespace rule was chosen, so it always gets the last word.
                // Rule 13 alone, for example, still turns "a&nbsp;&nbsp;b" into "a b", because the
                // two spaces collapse here.
                result = Regex.Replace(result, @"\s+", " ").Trim();
            }

            return result;
        }

        /// <summary>
        /// 将数字字符串解析为整数数组
        /// </summary>
        private static int[] 解析序号(string 序号字符串)
        {
            List<int> 列表 = new List<int>();
            // Empty pieces from doubled commas are dropped and each piece is trimmed before
            // parsing, so " 0, 13 ,,2 " yields [0, 13, 2].
            string[] 拆分 = 序号字符串.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in 拆分)
            {
                if (int.TryParse(s.Trim(), out int val))
                {
                    // 规则索引范围: 0-41 (当前共42条规则，索引0-41)
                    if (val >= 0 && val <= 41)
                    {
                        // Values outside 0 to 41 and unparsable pieces are skipped one by one
                        // instead of failing the whole list.
                        列表.Add(val);
                    }
                }
            }
            return 列表.ToArray();
        }

        /// <summary>
        /// 应用单条过滤规则 (0-41)
        /// </summary>
        private static string 应用单条规则(string html, int index)
        {
            // This guards the chain in 过滤: once a rule such as 23 has removed everything, later
            // rules receive an empty string and pass it on.
            if (string.IsNullOrEmpty(html)) return string.Empty;

            // Any exception thrown by a rule returns the text exactly as it was before that rule,
            // so the remaining rules in 过滤 still run.
            try
            {
                switch (index)
                {
                    // 基础标签移除
                    case 0: return 移除标签(html, "a");
                    case 1: return 移除标签(html, "table");
                    case 2: return 移除标签(html, "tr");
                    case 3: return 移除标签(html, "td");
                    case 4: return 移除标签(html, "p");
                    case 5: return 移除标签(html, "font");
                    case 6: return 移除标签(html, "div");
                    case 7: return 移除标签(html, "span");
                    case 8: return 移除标签(html, "tbody");
                    case 9: return 移除标签(html, "img");
                    case 10: return 移除标签含内容(html, "script");
                    case 11: return 移除标签(移除标签(html, "b"), "strong");
                    case 12: return 移除标签(html, "br");
                    
                    // 字符替换
                    case 13: // 空格实体
                        // string.Replace is case-sensitive, so only these exact lowercase entity
                        // names change, and numeric forms such as &#160; stay. The zero-width
                        // entities become nothing and the others become a space.
                        return html.Replace("&nbsp;", " ").Replace("&ensp;", " ").Replace("&emsp;", " ")
                                   .Replace("&thinsp;", " ").Replace("&zwsp;", "").Replace("&zwnj;", "").Replace("&zwj;", "");
                    
                    case 14: // H标签
                        // Only the opening and closing heading tags are removed; the heading text
                        // stays.
                        return Regex.Replace(html, @"<[hH][1-7][^>]*>|<\/[hH][1-7][^>]*>", "", RegexOptions.IgnoreCase);
                    
                    case 15: return 移除标签(html, "hr");
                    case 16: return 移除标签(html, "form");
                    case 17: return 移除标签(html, "frame");
                    case 18: // 列表标签
                        return 移除标签(移除标签(移除标签(移除标签(html, "li"), "ul"), "dd"), "dt");
                    
                    case 19: // 换行符
                        // Line breaks and tabs become spaces, and every whitespace run then
                        // shrinks to one space, so "a\r\n\tb" becomes "a b".
                        return Regex.Replace(html.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " "), @"\s+", " ");
                    
                    case 20: // 去首尾空白并压缩空白
                        return Regex.Replace(html.Trim(), @"\s+", " ").Trim();
                    
                    case 21: return 移除标签(html, "iframe");
                    case 22: return 移除标签(移除标签(html, "sub"), "sup");
                    
                    case 23: // 所有标签 (正常清理)
                        // Script and style blocks go together with their content, then comments,
                        // and only then every remaining tag. Comments are removed first because a
                        // comment such as <!-- x > y --> would otherwise leave " y -->" behind
                        // once the generic tag pattern stopped at the first >.
                        return Regex.Replace(Regex.Replace(移除标签含内容(移除标签含内容(html, "script"), "style"), @"<!--.*?-->", "", RegexOptions.IgnoreCase | RegexOptions.Singleline), @"<[^>]*>", "", RegexOptions.IgnoreCase);
                    
                    case 24: 
                        return Regex.Replace(html, @"<!--.*?-->", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                    // 额外标签规则
                    case 25: return 移除标签(html, "meta");
                    case 26: return 移除标签含内容(html, "style");
                    case 27: return 移除标签含内容(html, "title");
                    case 28: return 移除标签(html, "link");
                    case 29: return 移除标签(html, "base");
                    case 30: return 移除标签含内容(html, "noscript");
                    case 31: return 移除标签含内容(html, "object");
                    case 32: return 移除标签(html, "embed");
                    case 33: return 移除标签(html, "param");
                    case 34: return 移除标签(html, "area");
                    case 35: return 移除标签(html, "map");
                    case 36: return 移除标签含内容(html, "canvas");
                    case 37: return 移除标签含内容(html, "svg");
                    case 38: return 移除标签含内容(html, "audio");
                    case 39: return 移除标签含内容(html, "video");
                    case 40: return 移除标签(html, "source");
                    case 41: return 移除标签(html, "track");

                    // 过滤 never reaches this branch, since 解析序号 keeps only 0 to 41, but any other
                    // number would pass the text through unchanged.
                    default: return html;
                }
            }
            catch
            {
                return html;
            }
        }

        private static string 移除标签(string html, string tag)
        {
            // Removes only the opening and closing tags and keeps what lies between them. The \b
            // after the name stops a short name from matching a longer one, so rule 4 for p leaves
            // <param> alone and rule 11 for b leaves <br> alone.
            return Regex.Replace(html, $@"<{tag}\b[^>]*>|<\/{tag}\b[^>]*>", "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        private static string 移除标签含内容(string html, string tag)
        {
            // Removes the element together with its content. Singleline lets the content span
            // lines, and the lazy .*? stops at the first matching closing tag. An opening tag with
            // no closing tag is left as it is.
            return Regex.Replace(html, $@"<{tag}[^>]*>.*?<\/{tag}[^>]*>", "", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        }

        /// <summary>
        /// 获取序号对应的HTML标签描述（供UI CheckedListBox显示使用）
        /// </summary>
        /// <param name="index">规则序号 0-41</param>
        /// <returns>标签描述字符串，如 "链接 <a>"、"图像 <img>"，未知返回 "未知"</returns>
        public static string GetDescription(int index)
        {
            // The numbers and meanings here mirror the switch in 应用单条规则 and the 0 to 41 range in
            // 解析序号, so adding a rule means changing all three.
            switch (index)
            {
                case 0: return "链接 <a>";
                case 1: return "表格 <table>";
                case 2: return "表格行 <tr>";
                case 3: return "单元格 <td>";
                case 4: return "段落 <p>";
                case 5: return "字体 <font>";
                case 6: return "层 <div>";
                case 7: return "Span <span>";
                case 8: return "表格体 <tbody>";
                case 9: return "图像 <img>";
                case 10: return "脚本 <script>";
                case 11: return "加粗 <b><strong>";
                case 12: return "换行 <br>";
                case 13: return "空格 &nbsp;";
                case 14: return "H标签 <h1-7>";
                case 15: return "水平线 <hr>";
                case 16: return "表单 <form>";
                case 17: return "框架 <frame>";
                case 18: return "列表 <li><ul><dd><dt>";
                case 19: return "换行符 \\r\\n\\t";
                case 20: return "去首尾空白";
                case 21: return "内联框架 <iframe>";
                case 22: return "上下标 <sub><sup>";
                case 23: return "所有标签 <>";
                case 24: return "HTML注释 <!---->";
                case 25: return "Meta <meta>";
                case 26: return "CSS样式 <style>";
                case 27: return "标题 <title>";
                case 28: return "链接样式 <link>";
                case 29: return "Base <base>";
                case 30: return "Noscript <noscript>";
                case 31: return "Object <object>";
                case 32: return "Embed <embed>";
                case 33: return "Param <param>";
                case 34: return "Area <area>";
                case 35: return "Map <map>";
                case 36: return "Canvas <canvas>";
                case 37: return "SVG <svg>";
                case 38: return "Audio <audio>";
                case 39: return "Video <video>";
                case 40: return "Source <source>";
                case 41: return "Track <track>";
                default: return "未知";
            }
        }
    }
}
