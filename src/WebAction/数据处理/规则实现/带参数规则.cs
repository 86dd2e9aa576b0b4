/*
 * Rule types that each inherit their settings from a 参数_ class, and most hand the input to a
 * helper method. The conditional mapping rule instead evaluates its own list of conditions in
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MyChrom.Tool;
using WebAction.实体类;
using 网页自动化助手.动作.数据处理.工具类;

namespace WebAction.数据处理.规则实现
{
    public class 字符替换规则 : 参数_字符替换, I数据处理规则
    {
        public string 执行(string 输入) => 数据处理Helper.字符替换(输入, 替换前, 替换后);
    }

    public class 字符截取规则 : 参数_字符截取, I数据处理规则
    {
        public string 执行(string 输入) => 数据处理Helper.字符截取(输入, 截取长度);
    }

    public class 长度限制规则 : 参数_长度限制, I数据处理规则
    {
        /// <summary>
        /// Reuses the same truncation helper as 字符截取, with 最大长度 as the length.
        /// </summary>
        public string 执行(string 输入) => 数据处理Helper.字符截取(输入, 最大长度);
    }

    public class 字符前追加规则 : 参数_字符前追加, I数据处理规则
    {
        public string 执行(string 输入) => 追加文字 + 输入;
    }

    public class 字符后追加规则 : 参数_字符后追加, I数据处理规则
    {
        public string 执行(string 输入) => 输入 + 追加文字;
    }

    public class 每行前追加规则 : 参数_每行前追加, I数据处理规则
    {
        public string 执行(string 输入) => 数据处理Helper.每行追加(输入, 追加文字, 1);
    }

    public class 每行后追加规则 : 参数_每行后追加, I数据处理规则
    {
        public string 执行(string 输入) => 数据处理Helper.每行追加(输入, 追加文字, 2);
    }

    public class 正则提取规则 : 参数_正则提取, I数据处理规则
    {
        public string 执行(string 输入) => 数据处理Helper.正则提取(输入, 表达式, 取第几项);
    }

    public class 批量过滤规则 : 参数_批量过滤, I数据处理规则
    {
        public string 执行(string 输入) => 数据处理Helper.批量过滤(输入, 过滤词集合);
    }

    /// <summary>只对文本中实际出现的分词做去重，出现位置由分词API的字典树匹配得出</summary>
    public class 分词去重规则 : 参数_分词去重, I数据处理规则
    {
        public string 执行(string 输入)
        {
            // Empty input or an empty word set skips the word-lookup call and returns the input as
            // is.
            if (string.IsNullOrEmpty(输入) || 分词集合.Count == 0) return 输入;
            return 数据处理Helper.分词去重复(输入, 分词API.GetApi(输入, 分词集合));
        }
    }

    public class HTML过滤规则 : 参数_HTML过滤, I数据处理规则
    {
        public string 执行(string 输入) => HTML标签过滤Helper.过滤(输入, 过滤标签序号);
    }

    /// <summary>
    /// 条件映射：按顺序判断，第一条成立的条件给出返回值；都不成立时取第一个非空的否则返回值，没有则原样返回
    /// </summary>
    public class 条件映射规则 : I数据处理规则
    {
        /// <summary>
        /// Evaluated in list order; the first condition that holds decides the result.
        /// </summary>
        public List<逻辑判断规则> 条件列表 { get; set; } = new List<逻辑判断规则>();

        /// <summary>
        /// Names of the comparisons 成立 understands; any other 判断条件 value never matches.
        /// </summary>
        public static readonly string[] 判断条件列表 = { "包含", "不包含", "等于", "不等于", "开头是", "结尾是", "正则匹配", "为空", "不为空" };

        public string 执行(string 输入)
        {
            // Null input is tested as empty, but when nothing matches and no fallback exists the
            // original null is returned.
            var 命中 = 条件列表.FirstOrDefault(c => 成立(输入 ?? "", c));
            // A matching condition's 返回值 is returned as is, even when empty or null.
            if (命中 != null) return 命中.返回值;
            // The fallback may come from any condition, not just the last: with A (否则 empty) and B
            // (否则 "x") both failing, the result is "x".
            var 否则 = 条件列表.Select(c => c.否则返回值).FirstOrDefault(v => !string.IsNullOrEmpty(v));
            return 否则 ?? 输入;
        }

        private static bool 成立(string 值, 逻辑判断规则 条件)
        {
            var 判断值 = 条件.判断值 ?? "";
            switch (条件.判断条件)
            {
                case "包含": return 值.Contains(判断值);
                case "不包含": return !值.Contains(判断值);
                case "等于": return 值 == 判断值;
                case "不等于": return 值 != 判断值;
                case "开头是": return 值.StartsWith(判断值);
                case "结尾是": return 值.EndsWith(判断值);
                // 判断值 is used as a regex pattern, and an invalid pattern makes Regex.IsMatch
                // throw.
                case "正则匹配": return Regex.IsMatch(值, 判断值);
                // Whitespace-only text counts as empty here.
                case "为空": return string.IsNullOrWhiteSpace(值);
                case "不为空": return !string.IsNullOrWhiteSpace(值);
                default: return false;
            }
        }
    }
}
