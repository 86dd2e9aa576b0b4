/*
 * Builds the static tree of context-menu entries for page actions, returned by 构建 as a fresh list
 * of top-level category submenus on every call. Most entries are fixed, but the four data-input
 * submenus come from 带标签子菜单, which reads the groups in 标签映射表 at call time. Later changes to those
 * groups appear only when 构建 is called again. Each leaf pairs a display title with an action-type
 * string, and 一键带参 leaves also carry a preset parameter dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using WebAction.右键菜单;

namespace WebAction.Cef页面菜单
{
    public static class 页面菜单定义
    {
        /// <summary>
        /// Builds one submenu of tag entries for an action. Each tag becomes a 一键带参 leaf whose
        /// dictionary maps 数据属性名 to the tag's TagValue, so callers can pick the parameter key, for
        /// example "HTML内容" for 设置HTML. Groups keep the order in which GetAllGroups yields them.
        /// </summary>
        private static 菜单项 带标签子菜单(string 标题, string 动作类型, string 数据属性名 = "数据值")
        {
            // Holds the top-level children under 标题; group submenus are added to it, or nested one
            // level inside it.
            var 动态子 = new List<菜单项>();

            foreach (var (分组名, 标签列表) in 标签映射表.GetAllGroups())
            {
                // ToList materialises the leaves at once, so the same item objects are used for
                // this group's submenu.
                var 子项 = 标签列表.Select(t => 菜单项.一键带参(
                    t.DisplayName, 动作类型,
                    new Dictionary<string, object> { [数据属性名] = t.TagValue }
                )).ToList();

                // Group names may carry a '/' path; only the first and last segments are used, so
                // "A/B/C" becomes submenu "C" under a first-level "A" and the middle "B" does not
                // appear.
                var 路径段 = 分组名.Split('/');
                var 实际分组名 = 路径段[路径段.Length - 1];

                // A name without '/' gives one segment, so 实际分组名 is the whole name and the group
                // goes directly into 动态子.
                if (路径段.Length > 1)
                {
                    var 一级名 = 路径段[0];
                    // Only the top level of 动态子 is searched, so groups that share a first segment,
                    // such as "A/X" and "A/Y", merge under one "A". A flat group named "A" added
                    // earlier also matches here and gets "X" appended inside it.
                    var 一级菜单 = 动态子.Find(x => x.是子菜单 && x.标题 == 一级名);
                    if (一级菜单 == null)
                    {
                        一级菜单 = 菜单项.子菜单(一级名);
                        动态子.Add(一级菜单);
                    }
                    // The parent is looked up again for each group, so children are appended in
                    // the order the groups arrive.
                    一级菜单.子项.Add(菜单项.子菜单(实际分组名, 子项.ToArray()));
                }
                else
                {
                    // A group with no tags still gets an empty submenu here.
                    动态子.Add(菜单项.子菜单(实际分组名, 子项.ToArray()));
                }
            }

            // The separator and the 编辑 entry are always appended, even when 标签映射表 has no groups,
            // so the submenu is never empty.
            动态子.Add(菜单项.分隔());
            // The 编辑 entry has an empty title and uses the same action type as the tag leaves.
            动态子.Add(菜单项.编辑("", 动作类型));

            // The fixed 标题 wraps everything collected above; this value is what 构建 places inside
            // "⌨ 数据输入".
            return 菜单项.子菜单(标题, 动态子.ToArray());
        }

        /// <summary>
        /// Top-level categories are added in the order they appear on screen; reorder the Add calls
        /// to reorder the menu.
        /// </summary>
        public static List<菜单项> 构建()
        {
            var 菜单 = new List<菜单项>();

            // Every tag leaf below uses action type "区域指定HTML标签随机点击" with key "HTML标签" set to the
            // leaf's own title. The separators only group tags visually, and the final 编辑 entry
            // uses the same action type for tags not listed.
            菜单.Add(菜单项.子菜单("🖱 鼠标操作",
                菜单项.一键("🖱 点击", "点击"),
                菜单项.一键("🖼 区域图片随机点击", "区域图片随机点击"),
                菜单项.编辑("🔤 根据字符点击", "根据字符点击"),
                菜单项.子菜单("🏷 区域指定HTML标签随机点击",
                    菜单项.一键带参("p", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "p" }),
                    菜单项.一键带参("span", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "span" }),
                    菜单项.一键带参("div", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "div" }),
                    菜单项.一键带参("h1", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "h1" }),
                    菜单项.一键带参("h2", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "h2" }),
                    菜单项.一键带参("h3", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "h3" }),
                    菜单项.一键带参("h4", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "h4" }),
                    菜单项.一键带参("h5", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "h5" }),
                    菜单项.一键带参("h6", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "h6" }),
                    菜单项.一键带参("strong", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "strong" }),
                    菜单项.一键带参("em", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "em" }),
                    菜单项.一键带参("b", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "b" }),
                    菜单项.一键带参("i", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "i" }),
                    菜单项.一键带参("label", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "label" }),
                    菜单项.分隔(),
                    菜单项.一键带参("img", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "img" }),
                    菜单项.一键带参("video", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "video" }),
                    菜单项.一键带参("audio", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "audio" }),
                    菜单项.一键带参("canvas", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "canvas" }),
                    菜单项.一键带参("svg", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "svg" }),
                    菜单项.分隔(),
                    菜单项.一键带参("a", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "a" }),
                    菜单项.一键带参("button", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "button" }),
                    菜单项.一键带参("input", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "input" }),
                    菜单项.一键带参("select", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "select" }),
                    菜单项.一键带参("textarea", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "textarea" }),
                    菜单项.分隔(),
                    菜单项.一键带参("li", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "li" }),
                    菜单项.一键带参("ul", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "ul" }),
                    菜单项.一键带参("ol", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "ol" }),
                    菜单项.一键带参("dt", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "dt" }),
                    菜单项.一键带参("dd", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "dd" }),
                    菜单项.分隔(),
                    菜单项.一键带参("td", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "td" }),
                    菜单项.一键带参("th", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "th" }),
                    菜单项.一键带参("tr", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "tr" }),
                    菜单项.分隔(),
                    菜单项.一键带参("section", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "section" }),
                    菜单项.一键带参("article", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "article" }),
                    菜单项.一键带参("aside", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "aside" }),
                    菜单项.一键带参("header", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "header" }),
                    菜单项.一键带参("footer", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "footer" }),
                    菜单项.一键带参("nav", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "nav" }),
                    菜单项.一键带参("figure", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "figure" }),
                    菜单项.一键带参("figcaption", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "figcaption" }),
                    菜单项.一键带参("blockquote", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "blockquote" }),
                    菜单项.一键带参("pre", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "pre" }),
                    菜单项.一键带参("code", "区域指定HTML标签随机点击", new Dictionary<string, object> { ["HTML标签"] = "code" }),
                    菜单项.分隔(),
                    菜单项.编辑("自定义标签...", "区域指定HTML标签随机点击")
                ),
                菜单项.分隔(),
                菜单项.一键("📜 滚动到指定位置", "滚动到指定位置"),
                菜单项.一键("📜 鼠标悬停", "鼠标悬停"),
                菜单项.一键("🔃 鼠标滚动", "鼠标滚动")
            ));

            // All four entries go through 带标签子菜单; "设置数据" uses the default key "数据值", and the
            // others pass their own parameter key.
            菜单.Add(菜单项.子菜单("⌨ 数据输入",
                带标签子菜单("📝 设置数据", "设置数据"),
                带标签子菜单("🌐 设置HTML", "设置HTML", "HTML内容"),
                带标签子菜单("✏ 逐字输入", "逐字输入", "输入文本"),
                带标签子菜单("➕ 设置追加数据", "设置追加数据", "追加数据")
            ));

            // Every entry here is an 编辑 item; the separator sets the two AI-backed actions apart
            // from the DOM-based ones.
            菜单.Add(菜单项.子菜单("📊 数据获取",
                菜单项.编辑("📊 获取数据", "获取数据"),
                菜单项.编辑("📋 获取元素文本内容", "获取元素文本内容"),
                菜单项.编辑("📥 全选获取数据", "全选获取数据"),
                菜单项.编辑("📑 获取外部HTML", "获取外部HTML"),
                菜单项.编辑("📄 获取内部HTML", "获取内部HTML"),
                菜单项.编辑("🖼 获取区域图片", "获取区域图片"),
                菜单项.编辑("🔗 获取区链接", "获取区链接"),
                菜单项.编辑("🌍 获取当前URL", "获取当前URL"),
                菜单项.分隔(),
                菜单项.编辑("🧠 DeepSeek获取数据", "DeepSeek获取数据"),
                菜单项.编辑("🤖 本地AI获取数据", "本地AI获取数据")
            ));

            菜单.Add(菜单项.子菜单("📋 表单控件",
                菜单项.编辑("📋 下拉选择", "下拉选择"),
                菜单项.一键("🎲 下拉随机选择", "下拉随机选择")
            ));

            菜单.Add(菜单项.子菜单("💬 弹窗处理",
                菜单项.一键("✅ 弹窗自动确定", "弹窗自动确定"),
                菜单项.一键("❌ 弹窗自动拒绝", "弹窗自动拒绝"),
                菜单项.一键("❌ 输入框自动拒绝", "输入框自动拒绝"),
                菜单项.编辑("✏ 输入框自动确定输入", "输入框自动确定输入")
            ));

            菜单.Add(菜单项.子菜单("🌐 页面操作",
                菜单项.编辑("🔗 打开URL", "打开URL"),
                菜单项.一键("🔄 刷新页面", "刷新页面"),
                菜单项.编辑("📎 本地上传", "本地上传")
            ));

            菜单.Add(菜单项.子菜单("⚙ 系统操作",
                菜单项.一键("📰 切换标题", "切换标题"),
                菜单项.一键("📖 切换文章", "切换文章"),
                菜单项.一键("🗑 清空临时变量", "清空临时变量"),
                菜单项.编辑("💾 保存变量为txt", "保存变量为txt")
            ));

            菜单.Add(菜单项.子菜单("🔁 流程控制",
                菜单项.编辑("🔄 循环开始", "循环开始"),
                菜单项.一键("⏹ 循环结束", "循环结束")
            ));

            菜单.Add(菜单项.子菜单("📡 网络请求",
                菜单项.编辑("📤 HTTP请求", "HTTP请求"),
                菜单项.编辑("🌐 浏览器HTTP请求", "浏览器HTTP请求")
            ));

            // Every entry is built anew on each call, so callers may change the returned list
            // without affecting later calls.
            return 菜单;
        }
    }
}
