/*
 * Static, stateless text transforms for scraped web content: replacing, cutting, filtering, regex
 * extraction, percent encoding and decoding, finding or removing links, and turning plain text
 * into HTML. Each method takes a string or list and returns a new value without shared state, so
 * calls can be chained in any order. Only 过滤违禁词 touches the file system, and it reads its word
 * list again on every call. Several methods guard against null or empty input by returning it
 * unchanged or as an empty string, while the rest expect a non-null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace 网页自动化助手.动作.数据处理.工具类
{
    public static class 数据处理Helper
    {
        public static string 字符替换(string value, string 替换前, string 替换后)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(替换前))
                return value;
            // Any single line-break form as the search text replaces every kind of break, so
            // replacing "\n" with "|" turns "a\r\nb\rc" into "a|b|c".
            if (替换前 == "\n" || 替换前 == "\r" || 替换前 == "\r\n")
            {
                return Regex.Replace(value, @"(\r\n|\n|\r)", 替换后);
            }
            return value.Replace(替换前, 替换后);
        }
        public static string 字符截取(string value, int 长度)
        {
            // A zero or negative length gives an empty string, and a length past the end returns
            // the whole value, so Substring never goes out of range.
            if (string.IsNullOrEmpty(value) || 长度 <= 0)
                return string.Empty;
            if (value.Length <= 长度)
                return value;
            return value.Substring(0, 长度);
        }

        public static string 每行追加(string value, string 追加文字, int 位置)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(追加文字) || 位置 <= 0)
                return value;
            // Splitting on all three break forms and rejoining with Environment.NewLine also makes
            // every line ending the same.
            var lines = value.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None).ToList();
            for (int i = 0; i < lines.Count; i++)
            {
                // Only 位置 1 prepends the text, and any other positive value appends it.
                lines[i] = 位置 == 1 ? 追加文字 + lines[i] : lines[i] + 追加文字;
            }
            return string.Join(Environment.NewLine, lines);
        }
        public static string 正则提取(string value, string 表达式, int 取第几项)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(表达式))
                return value;
            try
            {
                var regex = new Regex(表达式, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // Group 0 is always present, so more than one group number means the pattern has
                // at least one capture group.
                var hasGroups = regex.GetGroupNumbers().Length > 1; // Check if there are any non-zero groups

                var matchesList = new List<string>();
                foreach (Match match in regex.Matches(value))
                {
                    if (match.Success)
                    {
                        // Item 0 takes group 1 when the pattern captures, else the whole match; a
                        // positive item takes that group if it exists, else falls back to the
                        // whole match.
                        if (取第几项 == 0)
                        {
                            // If has groups, user expects value extracted from Group 1 (usually) or the whole match if no parens
                            string val = (hasGroups && match.Groups.Count > 1) ? match.Groups[1].Value : match.Value;
                            matchesList.Add(val.Trim());
                        }
                        else
                        {
                            if (取第几项 < match.Groups.Count)
                                matchesList.Add(match.Groups[取第几项].Value.Trim());
                            else
                                matchesList.Add(match.Value.Trim());
                        }
                    }
                }
                // Hits are trimmed and joined with "\n", so no match and an invalid pattern
                // (caught below) both give an empty string.
                return matchesList.Count > 0 ? string.Join("\n", matchesList) : "";
            }
            catch
            {
                return "";
            }
        }
        public static string 批量过滤(string value, List<string> 过滤词)
        {
            if (过滤词 == null || 过滤词.Count == 0)
                return value;
            // Words are removed in list order, so removing one word can join text around it into
            // an occurrence of a later word.
            foreach (var word in 过滤词)
            {
                if (!string.IsNullOrEmpty(word))
                    value = value.Replace(word, "");
            }
            // Collapsing whitespace also turns line breaks into single spaces, so multi-line input
            // comes back as one line.
            return Regex.Replace(value, @"\s+", " ").Trim();
        }

        public static string 过滤违禁词(string value)
        {
            // The list is read from a Plus folder under the application base directory; if the
            // file is missing the text passes through unchanged.
            string filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plus", "违禁词.txt");
            if (!System.IO.File.Exists(filePath)) return value;
            // Blank lines are skipped but the rest are not trimmed, so spaces around a word stay
            // part of what is removed.
            var blocked = System.IO.File.ReadAllLines(filePath).Where(l => !string.IsNullOrWhiteSpace(l)).ToList();
            foreach (var word in blocked)
            {
                value = value.Replace(word, "");
            }
            return value;
        }
        public static string 过滤HTML标签(string value)
        {
            // The lazy match removes each tag up to its first ">", and because "." does not match
            // a line break here, a tag that spans lines is left in place.
            return Regex.Replace(value, "<.*?>", string.Empty);
        }

        public static string 过滤特殊字符(string value)
        {
            // Keeps ASCII letters and digits, CJK ideographs from U+4E00 to U+9FA5, and
            // whitespace; all other punctuation and symbols go.
            return Regex.Replace(value, @"[^a-zA-Z0-9\u4e00-\u9fa5\s]", "");
        }

        public static string 过滤英文(string value)
        {
            // Only whole ASCII-letter words go, so "abc 中文" becomes "中文" while "abc123" stays
            // because no word boundary falls between letter and digit.
            return Regex.Replace(Regex.Replace(value, @"\b[A-Za-z]+\b", ""), @"\s+", " ").Trim();
        }

        public static string 转大写(string value)
        {
            // Upper- and lower-case conversion use the current culture's rules.
            return value.ToUpper();
        }

        public static string 转小写(string value)
        {
            return value.ToLower();
        }

        public static string 去除空格(string value)
        {
            // Removes every whitespace character, including line breaks and tabs, rather than
            // collapsing them.
            return Regex.Replace(value, @"\s+", string.Empty);
        }

        public static string 去除换行(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            // Unlike 去除空格, whitespace runs become one space, so "a\n\n b" becomes "a b".
            return Regex.Replace(value.Trim(), @"\s+", " ").Trim();
        }

        public static string 去除空行(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            var lines = value.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            // Whitespace-only lines count as empty, and the kept lines are joined with "\n"
            // whatever their original break.
            return string.Join("\n", lines.Where(line => !string.IsNullOrWhiteSpace(line)));
        }

        public static string 转化成一行(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            // Breaks are removed without a space in their place, so "a\r\nb" becomes "ab".
            return Regex.Replace(value, @"[\r\n]+", "").Trim();
        }

        public static string 字符去重复(string value)
        {
            // Distinct keeps each character at its first position, so "aabca" gives "abc"; it
            // works on UTF-16 chars.
            return new string(value.Distinct().ToArray());
        }

        public static string 分词去重复(string value, List<string> 分词集合)
        {
            if (string.IsNullOrEmpty(value) || 分词集合 == null || 分词集合.Count == 0)
                return value;

            // The value is updated as each word is processed, so later words see the text left by
            // earlier ones.
            foreach (var word in 分词集合)
            {
                if (string.IsNullOrEmpty(word)) continue;

                if (value.Contains(word))
                {
                    // 找到第一个出现位置，从第二个出现位置开始清理
                    int firstIndex = value.IndexOf(word);
                    int nextSearchStart = firstIndex + word.Length;

                    // IndexOf starts from just after the first hit each time, and since removed
                    // text shifts the rest left, the same start finds the next copy; for "ab" in
                    // "abXabYab" the result is "abXY".
                    while (nextSearchStart < value.Length)
                    {
                        int nextIndex = value.IndexOf(word, nextSearchStart);
                        if (nextIndex < 0) break;

                        // 移除后续重复项
                        value = value.Remove(nextIndex, word.Length);
                    }
                }
            }
            return value;
        }

        public static string Escape加密(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                // Only RFC 3986 unreserved characters pass through as they are; everything else is
                // UTF-8 encoded and each byte written as %XX, so "é" becomes "%C3%A9" and a space
                // "%20".
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
                {
                    sb.Append(c);
                }
                else
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(c.ToString());
                    foreach (byte b in bytes)
                    {
                        sb.Append($"%{b:X2}");
                    }
                }
            }
            return sb.ToString();
        }

        public static string Escape解密(string value)
        {
            try
            {
                // "+" becomes a space before unescaping, so a literal plus that was encoded as %2B
                // still comes back as "+"; if unescaping throws, the input is returned.
                return Uri.UnescapeDataString(value.Replace("+", " "));
            }
            catch
            {
                return value;
            }
        }

        public static List<string> 提取连接(string value)
        {
            var regex = @"(https?://[^\s""'<>]+|www\.[^\s""'<>]+\.[^\s""'<>]+)";
            return Regex.Matches(value, regex).Cast<Match>().Select(m => m.Value).ToList();
        }

        public static string 去除连接(string value)
        {
            var regex = @"(https?://[^\s""'<>]+|www\.[^\s""'<>]+\.[^\s""'<>]+)";
            var matches = Regex.Matches(value, regex);
            // Matches are removed from last to first so that the indexes of earlier matches stay
            // valid as the string shortens.
            foreach (Match match in matches.Cast<Match>().Reverse())
            {
                int start = match.Index;
                int length = match.Length;
                int end = start + length;

                // 检查是否在 <img ... > 或 <video ... > 标签内
                int lastImgStart = value.LastIndexOf("<img", start);
                int lastVideoStart = value.LastIndexOf("<video", start);
                // The nearest "<img" or "<video" before the URL is found; the URL is kept when
                // that tag's first ">" lies after the URL's end.
                int tagStart = Math.Max(lastImgStart, lastVideoStart);

                if (tagStart >= 0)
                {
                    int tagEnd = value.IndexOf(">", tagStart);
                    if (tagEnd >= 0 && tagEnd > end)
                    {
                        // 说明该 URL 在标签内，保留
                        continue;
                    }
                }

                value = value.Remove(start, length);
            }
            return value;
        }

        public static List<string> 获取图片链接(string value)
        {
            // The extension may appear anywhere in the URL, so query strings and trailing characters
            // are kept up to a space, quote or angle bracket.
            var regex = @"(https?://[^\s""'<>]+\.(jpg|jpeg|png|gif|bmp|webp)[^\s""'<>]*)";
            return Regex.Matches(value, regex).Cast<Match>().Select(m => m.Value).ToList();
        }

        public static string 列表转换行字符串(List<string> list)
        {
            // A null or empty list gives an empty string.
            if (list?.Count > 0)
                return string.Join(Environment.NewLine, list);
            return string.Empty;
        }

        public static string 段落添加P标签(string value)
        {
            StringBuilder sb = new StringBuilder();
            // Only Environment.NewLine splits paragraphs, so other break forms stay inside one
            // paragraph, and empty lines become empty p elements.
            foreach (var paragraph in value.Split(new[] { Environment.NewLine }, StringSplitOptions.None))
            {
                sb.Append($"<p>{paragraph}</p>");
            }
            return sb.ToString();
        }

        public static string 文章转HtmlV1(string value)
        {
            var sb = new StringBuilder();
            // Splitting on "\n" and "\r" separately and dropping empty entries means a "\r\n" pair
            // does not create blank lines.
            var lines = value.Split(new[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            bool inOrderedList = false;
            bool inUnorderedList = false;

            for (int i = 0; i < lines.Length; i++)
            {
                string trimmedLine = lines[i].Trim();
                // If the first entry is whitespace only it is skipped here, so no h1 heading is
                // written at all.
                if (string.IsNullOrEmpty(trimmedLine)) continue;

                // 标题处理：第一段视为 h1
                if (i == 0)
                {
                    sb.AppendLine($"<h1>{trimmedLine}</h1>");
                    continue;
                }

                // 以数字编号开头的行放入 <ol> 有序列表
                if (Regex.IsMatch(trimmedLine, @"^\d+[\.\、]"))
                {
                    if (!inOrderedList)
                    {
                        // Switching between list types closes the open list first, so at most one
                        // of the two flags is true at a time.
                        if (inUnorderedList) { sb.AppendLine("</ul>"); inUnorderedList = false; }
                        sb.AppendLine("<ol>");
                        inOrderedList = true;
                    }
                    sb.AppendLine($"<li>{Regex.Replace(trimmedLine, @"^\d+[\.\、]\s*", "")}</li>");
                }
                // 以 - 或 • 开头的行放入 <ul> 无序列表
                else if (trimmedLine.StartsWith("-") || trimmedLine.StartsWith("•"))
                {
                    if (!inUnorderedList)
                    {
                        if (inOrderedList) { sb.AppendLine("</ol>"); inOrderedList = false; }
                        sb.AppendLine("<ul>");
                        inUnorderedList = true;
                    }
                    sb.AppendLine($"<li>{trimmedLine.TrimStart('-', '•').Trim()}</li>");
                }
                else
                {
                    // 段落处理
                    if (inOrderedList) { sb.AppendLine("</ol>"); inOrderedList = false; }
                    if (inUnorderedList) { sb.AppendLine("</ul>"); inUnorderedList = false; }

                    // 如果很短且不像正文，视为 h2 标题
                    if (trimmedLine.Length <= 30 && !Regex.IsMatch(trimmedLine, @"[，。！？,\.!?]"))
                    {
                        sb.AppendLine($"<h2>{trimmedLine}</h2>");
                    }
                    else
                    {
                        sb.AppendLine($"<p>{trimmedLine}</p>");
                    }
                }
            }

            // A list still open at the end is closed so the output stays balanced.
            if (inOrderedList) sb.AppendLine("</ol>");
            if (inUnorderedList) sb.AppendLine("</ul>");

            return sb.ToString();
        }

    }
}
