/*
 * Inserts tag placeholder strings into text controls and provides a property-grid editor that
 * opens a tag editing dialog. 标签映射表 holds a static table of tag groups, each a list of display
 * name and tag value pairs, and also a flat index by display name. 构建标签菜单 turns that table into a
 * context menu of up to two levels, whose items pass their tag value to a caller-supplied
 * callback. 标签插入器.InsertTag splices a value into a control at its caret, replacing any selection,
 * by trying known control types first, then reflection, and finally appending to Text. Three
 * PropertyDescriptor wrappers forward every member to the descriptor they wrap and also carry an
 * EditorAttribute, so a property grid offers 标签编辑器, 变量编辑器 or an editor named by a type string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using CefSharp.WinForms;
using WinHtmlEditor;
using MyChrom.Entity.TemporaryData;
using WebAction.标签变数据;
using WebAction.ActionForm;

namespace WebAction.右键菜单
{
    /// <summary>
    /// 将指定文本值插入到目标控件的当前光标位置（或替换选中内容）。
    /// 支持 Sunny UI 文本控件与标准文本框。
    /// </summary>
    public static class 标签插入器
    {
        /// <summary>
        /// Checks run in a fixed order: the Sunny UI types, then TextBox and RichTextBox, then the
        /// reflection path, then a plain append to Text. A null control or an empty tag returns at
        /// once. Any exception from any step is caught and dropped, so the caller gets no sign that
        /// an insert failed.
        /// </summary>
        public static void InsertTag(string tagValue, Control targetControl)
        {
            if (targetControl == null || string.IsNullOrEmpty(tagValue)) return;
            try
            {
                var controlType = targetControl.GetType();

                // IsAssignableFrom also matches subclasses of each Sunny UI type, so a derived
                // control takes the same path as its base.
                if (typeof(Sunny.UI.UITextBox).IsAssignableFrom(controlType))
                { 插入到UITextBox((Sunny.UI.UITextBox)targetControl, tagValue); return; }

                if (typeof(Sunny.UI.UIEdit).IsAssignableFrom(controlType))
                { 插入到UIEdit((Sunny.UI.UIEdit)targetControl, tagValue); return; }

                if (typeof(Sunny.UI.UIRichTextBox).IsAssignableFrom(controlType))
                { 插入到UIRichTextBox((Sunny.UI.UIRichTextBox)targetControl, tagValue); return; }

                if (targetControl is TextBox tb) { 插入到TextBox(tb, tagValue); return; }
                if (targetControl is RichTextBox rtb) { 插入到RichTextBox(rtb, tagValue); return; }

                // The reflection path returns false only when there is no public Text property or
                // when it throws. Only in those cases does the append below run.
                if (插入通过反射(targetControl, tagValue)) return;

                var textProp = controlType.GetProperty("Text",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                // This last fallback ignores the selection and always appends at the end. A null
                // Text counts as empty because concatenating with a null string yields just the
                // tag.
                if (textProp != null)
                    textProp.SetValue(targetControl, textProp.GetValue(targetControl)?.ToString() + tagValue);
            }
            catch (Exception) { }
        }

        // ════════════════════════════════════════
        // 各控件插入方法
        // ════════════════════════════════════════

        private static void 插入到UITextBox(Sunny.UI.UITextBox tb, string tag)
        {
            // Worked example: text "abcdef", start 2, length 3 and tag "[X]" give "ab" + "[X]" +
            // "f" = "ab[X]f", and the caret moves to 5, right after the tag. The other typed
            // insert methods use the same steps.
            var (text, start, len) = 安全读取(tb.Text, tb.SelectionStart, tb.SelectionLength);
            tb.Text = text.Substring(0, start) + tag + text.Substring(start + len);
            tb.SelectionStart = start + tag.Length;
            tb.SelectionLength = 0;
            // Of the typed insert methods, only this one calls Refresh after the edit.
            tb.Refresh();
        }

        private static void 插入到UIEdit(Sunny.UI.UIEdit edit, string tag)
        {
            var (text, start, len) = 安全读取(edit.Text, edit.SelectionStart, edit.SelectionLength);
            edit.Text = text.Substring(0, start) + tag + text.Substring(start + len);
            edit.SelectionStart = start + tag.Length;
            edit.SelectionLength = 0;
        }

        private static void 插入到UIRichTextBox(Sunny.UI.UIRichTextBox rtb, string tag)
        {
            var (text, start, len) = 安全读取(rtb.Text, rtb.SelectionStart, rtb.SelectionLength);
            rtb.Text = text.Substring(0, start) + tag + text.Substring(start + len);
            rtb.SelectionStart = start + tag.Length;
            rtb.SelectionLength = 0;
        }

        private static void 插入到TextBox(TextBox tb, string tag)
        {
            var (text, start, len) = 安全读取(tb.Text, tb.SelectionStart, tb.SelectionLength);
            tb.Text = text.Substring(0, start) + tag + text.Substring(start + len);
            tb.SelectionStart = start + tag.Length;
            tb.SelectionLength = 0;
        }

        private static void 插入到RichTextBox(RichTextBox rtb, string tag)
        {
            var (text, start, len) = 安全读取(rtb.Text, rtb.SelectionStart, rtb.SelectionLength);
            rtb.Text = text.Substring(0, start) + tag + text.Substring(start + len);
            rtb.SelectionStart = start + tag.Length;
            rtb.SelectionLength = 0;
        }

        // ════════════════════════════════════════
        // 通用反射兜底
        // ════════════════════════════════════════

        private static bool 插入通过反射(Control ctrl, string tag)
        {
            // Handles any control type that has a public Text property, using SelectionStart and
            // SelectionLength when it also has them.
            try
            {
                var type = ctrl.GetType();
                var txtProp = type.GetProperty("Text",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                var selStartProp = type.GetProperty("SelectionStart",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                var selLenProp = type.GetProperty("SelectionLength",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                // Without a Text property the caller's final fallback finds nothing either, so the
                // control is left unchanged.
                if (txtProp == null) return false;

                var currentText = txtProp.GetValue(ctrl)?.ToString() ?? "";
                // Without SelectionStart the caret is taken as the end of the text, so the tag is
                // appended. A property that is not an int makes the cast throw, and the catch then
                // returns false.
                var selStart = selStartProp != null ? (int)(selStartProp.GetValue(ctrl) ?? 0) : currentText.Length;
                var selLen = selLenProp != null ? (int)(selLenProp.GetValue(ctrl) ?? 0) : 0;
                var (text, start, len) = 安全读取(currentText, selStart, selLen);

                var newText = text.Substring(0, start) + tag + text.Substring(start + len);
                txtProp.SetValue(ctrl, newText);
                // When the control has no selection properties, these setters are skipped and only
                // Text changes.
                selStartProp?.SetValue(ctrl, start + tag.Length);
                selLenProp?.SetValue(ctrl, 0);
                return true;
            }
            catch { return false; }
        }

        /// <summary>安全读取内容、选中起始位置与长度，自动裁剪越界值。</summary>
        private static (string text, int start, int len) 安全读取(string raw, int start, int len)
        {
            // Clamps the values so the Substring calls in the insert methods cannot go out of
            // range. For example, text of length 4 with start 10 and length 5 becomes start 4 and
            // length 0. A negative start becomes 0, and a null text becomes empty.
            var text = raw ?? "";
            start = Math.Max(0, Math.Min(start, text.Length));
            len = Math.Max(0, Math.Min(len, text.Length - start));
            return (text, start, len);
        }
    }

    /// <summary>
    /// 标签条目：显示名称 + 替换值
    /// </summary>
    public sealed record TagEntry(string DisplayName, string TagValue);

    /// <summary>
    /// 标签映射表：静态注册所有可用标签，支持分组结构。
    /// </summary>
    public static class 标签映射表
    {
        /// <summary>
        /// A key written as "top/sub" becomes a top-level menu with a submenu in 构建标签菜单, and a key
        /// without "/" becomes a top-level menu only. Entries hold the literal text that gets
        /// inserted, including parameter forms such as "{1,10}" and whole HTML snippets.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, IReadOnlyList<TagEntry>> _分组数据 =
            new Dictionary<string, IReadOnlyList<TagEntry>>
            {
                // ── 产品数据 ──
                ["产品数据/当前产品"] = new[]
                {
                    new TagEntry("当前标题",       "[当前标题]"),
                    new TagEntry("当前关键词",     "[当前关键词]"),
                    new TagEntry("当前用途",       "[当前用途]"),
                    new TagEntry("当前型号",       "[当前型号]"),
                    new TagEntry("当前后缀",       "[当前后缀]"),
                    new TagEntry("当前特性",       "[当前特性]"),
                    new TagEntry("当前城市",       "[当前城市]"),
                },
                ["产品数据/随机产品"] = new[]
                {
                    new TagEntry("随机标题",       "[随机标题]"),
                    new TagEntry("随机关键词",     "[随机关键词]"),
                    new TagEntry("随机用途",       "[随机用途]"),
                    new TagEntry("随机型号",       "[随机型号]"),
                    new TagEntry("随机后缀",       "[随机后缀]"),
                    new TagEntry("随机城市",       "[随机城市]"),
                    new TagEntry("随机特性",       "[随机特性]"),
                    new TagEntry("随机网页链接",   "[随机网页链接]"),
                    new TagEntry("随机图片链接",   "[随机图片链接]"),
                    new TagEntry("随机视频链接",   "[随机视频链接]"),
                },
                ["产品数据/文本信息"] = new[]
                {
                    new TagEntry("附加二",         "[附加2]"),
                    new TagEntry("附加三",         "[附加3]"),
                    new TagEntry("附加四",         "[附加4]"),
                    new TagEntry("附加五",         "[附加5]"),
                    new TagEntry("附加六",         "[附加6]"),
                    new TagEntry("产品模板",       "[产品模板]"),
                },
                ["文章数据"] = new[]
                {
                    new TagEntry("当前文章标题",   "[当前文章标题]"),
                    new TagEntry("当前文章内容",   "[当前文章内容]"),
                    new TagEntry("随机文章标题",   "[随机文章标题]"),
                    new TagEntry("随机文章内容",   "[随机文章内容]"),
                },

                // ── 系统数据 ──
                ["系统数据"] = new[]
                {
                    new TagEntry("当前时间",       "[当前时间]"),
                    new TagEntry("随机数",         "[随机数{1,10}]"),
                    new TagEntry("随机小数",       "[随机小数{1.58,10.55}]"),
                },
                ["常用标签"] = new[]
                {
                    new TagEntry("图片标签",       "<P><IMG src=\"[随机图片链接]\" style=\"max-width: 100%; height: auto;\"><BR></P>"),
                    new TagEntry("视频标签",       "<video autoplay=\"\" controls=\"\" loop=\"\" muted=\"\" src=\"[随机视频链接]\" style=\"max-width: 100%; height: auto;\"><p>您的浏览器不支持video标签。</p></video>"),
                    new TagEntry("循环变量",       "[循环数{1,50}]"),
                },

                // ── 临时变量 ──
                ["临时变量"] = new[]
                {
                    new TagEntry("临时变量1",    "[临时变量1]"),
                    new TagEntry("临时变量2",    "[临时变量2]"),
                    new TagEntry("临时变量3",    "[临时变量3]"),
                    new TagEntry("临时变量4",    "[临时变量4]"),
                    new TagEntry("临时变量5",    "[临时变量5]"),
                    new TagEntry("临时变量6",    "[临时变量6]"),
                    new TagEntry("临时变量7",    "[临时变量7]"),
                    new TagEntry("临时变量8",    "[临时变量8]"),
                    new TagEntry("临时变量9",    "[临时变量9]"),
                    new TagEntry("临时变量10",   "[临时变量10]"),
                },

                // ── 自定义标签 ──
                ["自定义标签"] = new[]
                {
                    new TagEntry("软件目录",        "[软件目录]"),
                },
            };

        // ── 扁平查找字典 ──
        private static readonly Dictionary<string, string> _扁平字典 = 构建扁平字典();

        /// <summary>
        /// Static field initializers run in textual order, so this depends on _分组数据 being declared
        /// above _扁平字典. If a display name appears in more than one group, the first one seen is
        /// kept and later ones are skipped.
        /// </summary>
        private static Dictionary<string, string> 构建扁平字典()
        {
            var dict = new Dictionary<string, string>();
            foreach (var entries in _分组数据.Values)
                foreach (var entry in entries)
                    if (!dict.ContainsKey(entry.DisplayName)) dict.Add(entry.DisplayName, entry.TagValue);
            return dict;
        }

        /// <summary>根据显示名称查询对应的标签值（O(1)），找不到返回空字符串。</summary>
        public static string GetTagValue(string displayName)
        {
            // Unknown names give an empty string. A null name throws from TryGetValue.
            return _扁平字典.TryGetValue(displayName, out var value) ? value : string.Empty;
        }

        /// <summary>获取所有标签分组数据（只读）。</summary>
        public static IReadOnlyDictionary<string, IReadOnlyList<TagEntry>> GetAllGroups()
            => _分组数据;

        /// <summary>仅获取临时变量分组（只读）。</summary>
        public static IReadOnlyDictionary<string, IReadOnlyList<TagEntry>> GetVariableGroups()
        {
            // Each call builds a new dictionary that holds only the "临时变量" group. The entry list
            // itself is the same instance as in the table.
            var varGroup = new Dictionary<string, IReadOnlyList<TagEntry>>();
            if (_分组数据.TryGetValue("临时变量", out var vars))
                varGroup["临时变量"] = vars;
            return varGroup;
        }
    }

    /// <summary>
    /// 标记属性可以显示标签编辑器。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TagEditorAttribute : Attribute { }

    /// <summary>标签编辑器属性描述符 —— 为属性注入 Editor(标签编辑器) 特性</summary>
    internal class 标签编辑器属性描述符 : PropertyDescriptor
    {
        /// <summary>
        /// Wraps an existing descriptor. The base constructor takes the wrapped descriptor's
        /// attributes together with the added EditorAttribute, and every value operation is passed
        /// through to _inner.
        /// </summary>
        readonly PropertyDescriptor _inner;
        public 标签编辑器属性描述符(PropertyDescriptor inner)
            : base(inner, new Attribute[] { new EditorAttribute(typeof(标签编辑器), typeof(UITypeEditor)) })
        { _inner = inner; }
        public override Type ComponentType => _inner.ComponentType;
        public override bool IsReadOnly => _inner.IsReadOnly;
        public override Type PropertyType => _inner.PropertyType;
        public override bool CanResetValue(object component) => _inner.CanResetValue(component);
        public override object GetValue(object component) => _inner.GetValue(component);
        public override void ResetValue(object component) => _inner.ResetValue(component);
        public override void SetValue(object component, object value) => _inner.SetValue(component, value);
        public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(component);
    }

    /// <summary>变量编辑器属性描述符</summary>
    internal class 变量编辑器属性描述符 : PropertyDescriptor
    {
        /// <summary>
        /// Same wrapper pattern, but it attaches 变量编辑器 instead of 标签编辑器.
        /// </summary>
        readonly PropertyDescriptor _inner;
        public 变量编辑器属性描述符(PropertyDescriptor inner)
            : base(inner, new Attribute[] { new EditorAttribute(typeof(变量编辑器), typeof(UITypeEditor)) })
        { _inner = inner; }
        public override Type ComponentType => _inner.ComponentType;
        public override bool IsReadOnly => _inner.IsReadOnly;
        public override Type PropertyType => _inner.PropertyType;
        public override bool CanResetValue(object component) => _inner.CanResetValue(component);
        public override object GetValue(object component) => _inner.GetValue(component);
        public override void ResetValue(object component) => _inner.ResetValue(component);
        public override void SetValue(object component, object value) => _inner.SetValue(component, value);
        public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(component);
    }

    /// <summary>元素路径属性描述符</summary>
    internal class 元素路径属性描述符 : PropertyDescriptor
    {
        /// <summary>
        /// Same wrapper pattern. Here the editor is named by an assembly-qualified type string,
        /// which the component model resolves at run time instead of through a compile-time type
        /// reference.
        /// </summary>
        readonly PropertyDescriptor _inner;
        public 元素路径属性描述符(PropertyDescriptor inner)
            : base(inner, new Attribute[] {
                new EditorAttribute("WebAction.ActionForm.元素路径UITypeEditor, 网页自动化助手", typeof(UITypeEditor).AssemblyQualifiedName)
            })
        { _inner = inner; }
        public override Type ComponentType => _inner.ComponentType;
        public override bool IsReadOnly => _inner.IsReadOnly;
        public override Type PropertyType => _inner.PropertyType;
        public override bool CanResetValue(object component) => _inner.CanResetValue(component);
        public override object GetValue(object component) => _inner.GetValue(component);
        public override void ResetValue(object component) => _inner.ResetValue(component);
        public override void SetValue(object component, object value) => _inner.SetValue(component, value);
        public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(component);
    }

    // ════════════════════════════════════════
    // 标签编辑器
    // ════════════════════════════════════════

    public class 标签编辑器 : UITypeEditor
    {
        /// <summary>
        /// Modal makes the property grid show an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
            => UITypeEditorEditStyle.Modal;

        /// <summary>
        /// Shows the dialog with the current text, the element path of the edited action and the
        /// browser from the editing form. It returns the dialog's text on OK and the original text
        /// otherwise.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            var currentText = value?.ToString() ?? "";

            // 浏览器实例：从当前编辑表单获取
            var browser = ActionEditForm.当前浏览器;

            // 元素路径：从当前动作实例获取
            string 元素路径 = "";
            // ctx or its Instance can be null when the editor is used outside a property grid. The
            // element path then stays empty.
            if (ctx?.Instance != null)
            {
                var 动作 = ctx.Instance;
                // 剥离必填包装代理，获取真实的动作实例
                if (动作 is ActionForm.I必填包装代理 代理) 动作 = 代理.GetInner();
                // The action type may have no 元素路径 property, or it may be null. Either way this
                // yields an empty string.
                元素路径 = 动作.GetType().GetProperty("元素路径", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                        ?.GetValue(动作)?.ToString() ?? "";
            }

            using var dialog = new 标签编辑对话框(currentText, 元素路径, browser);
            if (dialog.ShowDialog() == DialogResult.OK)
                return dialog.结果文本;

            return currentText;
        }

        /// <summary>构建标签右键菜单。</summary>
        internal static ContextMenuStrip 构建标签菜单(Action<string> onSelected)
        {
            // Builds the menu in a single pass over the groups, creating each top-level item the
            // first time its name appears.
            var menu = new ContextMenuStrip();
            var groups = 标签映射表.GetAllGroups();
            var topLevelItems = new Dictionary<string, ToolStripMenuItem>();

            foreach (var (groupName, entries) in groups)
            {
                // For example, "产品数据/当前产品" gives the top item "产品数据" and the submenu "当前产品". Any
                // segments after the second are ignored.
                var parts = groupName.Split('/');
                var topName = parts[0];
                var subName = parts.Length > 1 ? parts[1] : null;

                // Groups that share a prefix reuse the same top item, so the three 产品数据 groups
                // appear under one menu.
                if (!topLevelItems.TryGetValue(topName, out var topMenu))
                {
                    topMenu = new ToolStripMenuItem(topName);
                    topLevelItems[topName] = topMenu;
                    menu.Items.Add(topMenu);
                }

                var parent = topMenu;
                if (subName != null)
                {
                    // A new submenu is created for each group. Two groups with the same full key
                    // cannot occur because dictionary keys are unique.
                    var subMenu = new ToolStripMenuItem(subName);
                    topMenu.DropDownItems.Add(subMenu);
                    parent = subMenu;
                }

                foreach (var entry in entries)
                {
                    var item = new ToolStripMenuItem(entry.DisplayName);
                    // Each click handler captures the value of its own entry and passes it to
                    // onSelected.
                    var tagValue = entry.TagValue;
                    item.Click += (_, _) => onSelected(tagValue);
                    parent.DropDownItems.Add(item);
                }
            }

            return menu;
        }
    }
}
