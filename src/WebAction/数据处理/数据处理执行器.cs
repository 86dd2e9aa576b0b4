/*
 * Turns stored rule records into rule instances and runs them as a text chain. 从存储对象加载 resolves
 * each record's name through 规则目录 and builds the instance from its parameter JSON. 执行 then passes
 * each rule's output to the next as input.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using WebAction.日志工具;

namespace WebAction.数据处理
{
    /// <summary>
    /// 按顺序把规则链作用在文本上（前处理、后处理、HTTP 参数、文件名共用）
    /// </summary>
    public static class 数据处理执行器
    {
        /// <summary>把存储对象还原成规则实例；未知的规则名称记日志后跳过</summary>
        public static List<I数据处理规则> 从存储对象加载(List<规则存储对象> 存储列表)
        {
            var 结果 = new List<I数据处理规则>();
            foreach (var 存储 in 存储列表 ?? new List<规则存储对象>())
            {
                var 信息 = 规则目录.查找(存储.规则名称);
                if (信息 == null)
                {
                    数据日志.警告("数据处理执行器", $"未知的规则：{存储.规则名称}");
                    continue;
                }
                var 规则 = string.IsNullOrWhiteSpace(存储.参数JSON)
                    ? null
                    : JsonConvert.DeserializeObject(存储.参数JSON, 信息.规则类型);
                // Blank JSON, or JSON that deserializes to null such as the literal null, falls
                // back to a parameterless instance of the rule type.
                规则 ??= Activator.CreateInstance(信息.规则类型);
                结果.Add((I数据处理规则)规则);
            }
            return 结果;
        }

        /// <summary>依次执行规则，上一条的输出是下一条的输入</summary>
        public static string 执行(List<I数据处理规则> 规则列表, string 输入)
        {
            var 值 = 输入 ?? "";
            foreach (var 规则 in 规则列表)
                值 = 规则.执行(值) ?? "";
            return 值;
        }
    }
}
