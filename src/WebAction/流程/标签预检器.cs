// 职责：脚本执行前静态扫描所有步骤的字符串属性，检测是否含产品/文章标签，
//        并验证对应的必要全局变量是否已就绪。

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using WebAction.右键菜单;

namespace WebAction.流程
{
    /// <summary>
    /// Static checker run before a script: it looks through the tagged string properties of enabled
    /// steps for bracketed tags and reports whether the product or article data those tags need is
    /// present. The product and article tag sets are built once, when the class is first used, from
    /// 标签映射表.
    /// </summary>
    public static class 标签预检器
    {
        // ── 正则（匹配 [XXX] 格式的变量标签）───────────────────────────
        private static readonly Regex _标签正则 = new(@"\[.+?\]", RegexOptions.Compiled);

        // ── 标签集合：启动时从 标签映射表 静态构建，O(1) 查找 ─────────
        // 产品相关：分类以 "产品数据/" 开头的所有 TagValue
        private static readonly HashSet<string> _产品标签集合 =
            构建产品标签集合();

        // 文章相关：分类 = "文章数据" 的所有 TagValue
        private static readonly HashSet<string> _文章标签集合 =
            构建文章标签集合();

        /// <summary>
        /// Takes every group whose key starts with "产品数据/". One TagValue can hold several bracket
        /// tokens, and each is added on its own, so "[A][B]" adds both "[A]" and "[B]". Ordinal
        /// comparison means tags that differ only in case are treated as different.
        /// </summary>
        private static HashSet<string> 构建产品标签集合()
        {
            var set = new HashSet<string>(StringComparer.Ordinal);
            foreach (var kv in 标签映射表.GetAllGroups())
            {
                if (!kv.Key.StartsWith("产品数据/", StringComparison.Ordinal)) continue;
                foreach (var tag in kv.Value)
                    提取并加入(tag.TagValue, set);
            }
            return set;
        }

        private static HashSet<string> 构建文章标签集合()
        {
            var set = new HashSet<string>(StringComparer.Ordinal);
            // Only the exact key "文章数据" is used. If it is absent, the set stays empty and 预检 can
            // never mark an article as needed.
            if (!标签映射表.GetAllGroups().TryGetValue("文章数据", out var tags))
                return set;
            foreach (var tag in tags)
                提取并加入(tag.TagValue, set);
            return set;
        }

        private static void 提取并加入(string tagValue, HashSet<string> set)
        {
            if (string.IsNullOrEmpty(tagValue)) return;
            // The lazy pattern takes the shortest bracket run, so "[a][b]" yields "[a]" and "[b]".
            // An empty "[]" is not matched because .+ needs at least one character.
            foreach (Match m in _标签正则.Matches(tagValue))
                set.Add(m.Value);
        }

        // ── [TagEditor] 属性缓存（反射结果按类型缓存，避免重复扫描）────
        // Key = Type，Value = 带 [TagEditor] 标记的字符串属性列表
        private static readonly Dictionary<Type, PropertyInfo[]>
            _属性缓存 = new();
        private static readonly object _缓存锁 = new();

        private static PropertyInfo[] 获取标签属性(Type type)
        {
            // The dictionary is static and shared, so reads and writes go under the lock. Doing
            // the reflection inside the lock also means each type is scanned once.
            lock (_缓存锁)
            {
                if (_属性缓存.TryGetValue(type, out var cached)) return cached;

                var list = new List<PropertyInfo>();
                foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.PropertyType != typeof(string)) continue;
                    if (!p.CanRead) continue;
                    if (p.GetCustomAttribute<TagEditorAttribute>() == null) continue;
                    list.Add(p);
                }
                var result = list.ToArray();
                // An empty array is cached too, so types with no tagged properties are not scanned
                // again.
                _属性缓存[type] = result;
                return result;
            }
        }

        // ── 核心方法 ─────────────────────────────────────────────────

        /// <summary>
        /// 脚本执行前预检：
        /// 扫描所有步骤的字符串属性，检测是否含 [产品XXX]、[文章XXX]，
        /// 验证对应数据 Store 是否已就绪。
        /// </summary>
        /// <returns>(所有必需数据已就绪, 错误提示文本)</returns>
        public static (bool 通过, string 提示) 预检(
            IReadOnlyList<步骤包装>     步骤列表,
            MyChrom.Entity.产品                        产品对象,
            MyChrom.Entity.TemporaryData.临时标题       标题对象,
            MyChrom.Entity.文章                        文章对象)
        {
            // Each flag only goes from false to true. All three loops stop once both are set,
            // because the result can no longer change.
            bool 需要产品 = false, 需要文章 = false;

            foreach (var step in 步骤列表)
            {
                // Tags inside disabled steps, or steps with no action, do not require any data.
                if (!step.已启用 || step.动作 == null) continue;
                var props = 获取标签属性(step.动作.GetType());
                foreach (var prop in props)
                {
                    string? val;
                    // If a getter throws, only that property is skipped and the scan goes on.
                    try { val = prop.GetValue(step.动作) as string; }
                    catch { continue; }
                    // This cheap test skips the regex for values that contain no '['.
                    if (string.IsNullOrEmpty(val) || !val.Contains('[')) continue;

                    // 匹配所有 [...] 标签，与标签集合 O(1) 比对
                    foreach (Match m in _标签正则.Matches(val))
                    {
                        var 标签 = m.Value;
                        // A tag found in both sets sets both flags.
                        if (!需要产品 && _产品标签集合.Contains(标签)) 需要产品 = true;
                        if (!需要文章 && _文章标签集合.Contains(标签)) 需要文章 = true;
                        if (需要产品 && 需要文章) break; // 已确认两类都需要
                    }
                    if (需要产品 && 需要文章) break;
                }
                if (需要产品 && 需要文章) break;
            }

            if (需要产品)
            {
                // The checks run in order: a missing product or a blank name is reported first,
                // and the title is checked only after that passes.
                if (产品对象 == null || string.IsNullOrWhiteSpace(产品对象.CP_ChanPinMingCheng))
                    return (false, "步骤中包含产品标签，但当前未选择产品。\n请先在左侧选择产品后再执行。");
                if (标题对象 == null || string.IsNullOrWhiteSpace(标题对象.CP_NowPinBiaoTi))
                    return (false, "步骤中包含产品标签，但产品标题数据未加载或标题为空。\n请重新切换一次产品标题后再执行。");
            }

            if (需要文章)
            {
                // The article needs both a non-blank title and a non-blank category.
                if (文章对象 == null || string.IsNullOrWhiteSpace(文章对象.文章标题) || string.IsNullOrWhiteSpace(文章对象.文章分类))
                    return (false, "步骤中包含文章标签，但当前未选择文章（或文章数据不完整）。\n请先在左侧选择文章后再执行。");
            }

            return (true, "");
        }
    }
}
