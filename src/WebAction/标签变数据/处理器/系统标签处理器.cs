/*
 * Expands system tags: the current time, the application startup folder, and the dynamic
 * [随机数{M,N}], [随机小数{M,N}] and [循环数{M,N}] forms. Each dynamic form is found by regex, its distinct
 * matches are collected, and each occurrence is replaced one at a time so repeated tags get
 * independent random values. [循环数] is computed exactly like [随机数] after renaming the tag, so it
 * also yields a random value here.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace WebAction.标签变数据.处理器
{
    /// <summary>[当前时间] / [软件目录] / [随机数{M,N}] / [随机小数{M,N}] / [循环数{M,N}]</summary>
    public class 系统标签处理器 : I标签处理器
    {
        public string 处理(string text, 标签上下文 ctx)
        {
            if (!text.Contains("[")) return text;
            if (text.Contains("[当前时间]")) text = 标签工具.单值替换(text, "[当前时间]", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            if (text.Contains("[软件目录]")) text = 标签工具.单值替换(text, "[软件目录]", System.Windows.Forms.Application.StartupPath);

            if (text.Contains("[随机数{"))
            {
                // The optional *K suffix multiplies the result; for example [随机数{1,3}*10] yields
                // 10, 20 or 30.
                var 模式集合 = 标签工具.提取动态标签(text, @"\[随机数\{\d+,\d+\}(?:\*\d+)?\]");
                foreach (var 模式 in 模式集合)
                    while (text.Contains(模式))
                    {
                        // Replacing only the first occurrence per pass, instead of all at once,
                        // gives each occurrence its own draw.
                        int idx = text.IndexOf(模式, StringComparison.Ordinal);
                        text = text.Substring(0, idx) + 计算随机整数(模式) + text.Substring(idx + 模式.Length);
                    }
            }
            if (text.Contains("[随机小数{"))
            {
                // Decimal bounds allow only digits and dots, so a minus sign or a *K suffix
                // prevents a match and the tag stays in the text.
                var 模式集合 = 标签工具.提取动态标签(text, @"\[随机小数\{[0-9.]+,[0-9.]+\}\]");
                foreach (var 模式 in 模式集合)
                    while (text.Contains(模式))
                    {
                        int idx = text.IndexOf(模式, StringComparison.Ordinal);
                        text = text.Substring(0, idx) + 计算随机小数(模式) + text.Substring(idx + 模式.Length);
                    }
            }
            if (text.Contains("[循环数{"))
            {
                var 模式集合 = 标签工具.提取动态标签(text, @"\[循环数\{\d+,\d+\}(?:\*\d+)?\]");
                foreach (var 模式 in 模式集合)
                    while (text.Contains(模式))
                    {
                        int idx = text.IndexOf(模式, StringComparison.Ordinal);
                        text = text.Substring(0, idx) + 计算随机整数(模式.Replace("循环数", "随机数")) + text.Substring(idx + 模式.Length);
                    }
            }
            return text;
        }

        private static string 计算随机整数(string 标签)
        {
            var match = Regex.Match(标签, @"\{(\d+),(\d+)\}(?:\*(\d+))?");
            if (!match.Success) return 标签;
            // \d+ accepts any number of digits, so a bound beyond the range of long makes
            // long.Parse throw OverflowException.
            long min = long.Parse(match.Groups[1].Value);
            long max = long.Parse(match.Groups[2].Value);
            // Reversed bounds are swapped, so {9,3} behaves like {3,9}.
            if (min > max) (min, max) = (max, min);
            // NextDouble lies in [0,1), so the offset runs from 0 to max-min inclusive; for {3,5}
            // the result is 3 plus floor(x*3), which is 3, 4 or 5.
            long 结果 = min + (long)(标签工具.随机源.NextDouble() * (max - min + 1));
            // A multiplier too large for long fails TryParse and the unscaled value is returned.
            if (match.Groups[3].Success && long.TryParse(match.Groups[3].Value, out long 倍数))
                结果 *= 倍数;
            return 结果.ToString();
        }

        private static string 计算随机小数(string 标签)
        {
            var match = Regex.Match(标签, @"\{([0-9.]+),([0-9.]+)\}");
            if (!match.Success) return 标签;
            double min = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            double max = double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            // The bounds are not swapped here, but {5,2} still yields values between 2 and 5
            // because the negative span runs downward from 5.
            double 结果 = min + 标签工具.随机源.NextDouble() * (max - min);
            // Rounded to two places and formatted with the invariant culture, so the separator is
            // a dot; for example 3.14159 becomes 3.14.
            return Math.Round(结果, 2).ToString(CultureInfo.InvariantCulture);
        }
    }
}
