/*
 * Runs a fixed chain of six handlers over a string, each receiving the previous one's output, so
 * tags produced by an earlier handler, such as a product template containing [随机标题], are expanded
 * by later ones. The chain stops early once no [ remains. The second overload builds a context
 * from separate objects, optionally imports old-style temporary variables, and then runs the same
 * chain.
 */
using System;
using System.Collections.Generic;
using MyChrom.Entity;
using MyChrom.Entity.TemporaryData;

namespace WebAction.标签变数据
{
    /// <summary>
    /// 标签引擎 —— 调度入口，按固定顺序依次调用各标签处理器替换字符串中的标签。
    ///
    /// 替换链固定顺序：当前产品 → 产品模板 → 随机产品 → 文章 → 临时变量 → 系统标签。
    /// 调整顺序会改变求值结果。
    /// </summary>
    public static class 标签引擎
    {
        /// <summary>
        /// Order matters: 产品模板 runs after 当前产品, so a [当前标题] inside a template is not expanded,
        /// while a [随机标题] inside it is.
        /// </summary>
        private static readonly IReadOnlyList<I标签处理器> _处理链 = new List<I标签处理器>
        {
            new 处理器.当前产品处理器(),
            new 处理器.产品模板处理器(),
            new 处理器.随机产品处理器(),
            new 处理器.文章处理器(),
            new 处理器.临时变量处理器(),
            new 处理器.系统标签处理器(),
        };

        /// <summary>对外入口：原地替换。</summary>
        public static string 替换(string text, 标签上下文 ctx)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains("[")) return text;
            if (ctx == null) return text;
            foreach (var 处理器 in _处理链)
            {
                // The check between handlers skips the rest once every [ is gone; any leftover [
                // keeps the remaining handlers running.
                if (!text.Contains("[")) break;
                text = 处理器.处理(text, ctx);
            }
            return text;
        }

        /// <summary>重载：从独立参数装配上下文并替换</summary>
        public static string 替换(string text, 产品 产品, 临时标题 当前标题, 文章 文章, 临时变量 老系统临时变量 = null)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains("[")) return text;
            var ctx = new 标签上下文 { 产品 = 产品, 当前标题 = 当前标题, 文章 = 文章 };
            if (老系统临时变量 != null) ctx.从老系统临时变量导入(老系统临时变量);
            return 替换(text, ctx);
        }

    }
}
