/*
 * Replaces each key stored in the context's 临时变量 dictionary, such as [临时变量2], with its value, null
 * values becoming empty; placeholders with no dictionary entry stay in the text.
 */
using System;

namespace WebAction.标签变数据.处理器
{
    /// <summary>
    /// 标签 "[临时变量N]" —— 替换为上下文中对应的值。
    /// </summary>
    public class 临时变量处理器 : I标签处理器
    {
        public string 处理(string text, 标签上下文 ctx)
        {
            if (!text.Contains("[临时变量") || ctx.临时变量.Count == 0) return text;

            foreach (var 对 in ctx.临时变量)
            {
                if (!text.Contains(对.Key)) continue;
                text = 标签工具.单值替换(text, 对.Key, 对.Value ?? "");
            }
            return text;
        }
    }
}
