/*
 * Attaches custom property-grid editing to types in the running assembly and supplies the popup
 * menus those editors use. Register scans every type once. Any type that has a public property
 * with TagEditorAttribute or VariableEditorAttribute, or a string property named 元素路径, gets a
 * TypeDescriptionProvider stacked on its current one. That provider hands out a descriptor whose
 * property list swaps matching properties for wrapper descriptors. 变量编辑器 blocks while a grouped
 * variable menu is open and greys out temporary-variable slots that other steps already use.
 * 标签选择菜单 builds a two-level tag menu from slash-separated group names and reports the chosen tag
 * through a callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WebAction.右键菜单
{
    /// <summary>
    /// 为带标签/变量编辑器特性或元素路径属性的类型注册类型描述提供者
    /// </summary>
    public static class TagEditorProvider
    {
        /// <summary>
        /// Set on the first call so later calls return at once; registering again would push a
        /// second wrapping provider onto each type.
        /// </summary>
        private static bool _registered;

        /// <summary>
        /// Descriptors are only replaced for lookups made after this runs, so it must be called
        /// before any property grid reads these types.
        /// </summary>
        public static void Register()
        {
            if (_registered) return;
            _registered = true;

            // 扫描所有带 [TagEditor] 的属性
            var assembly = Assembly.GetExecutingAssembly();
            foreach (var type in assembly.GetTypes())
            {
                // Per-type flags; one matching public property is enough to register the type.
                bool 标签 = false, 变量 = false, 元素路径 = false;
                foreach (var prop in type.GetProperties())
                {
                    // Inherited attributes are ignored (inherit: false), so only attributes
                    // declared on the property itself count.
                    if (prop.GetCustomAttributes(typeof(TagEditorAttribute), false).Length > 0)
                        标签 = true;
                    if (prop.GetCustomAttributes(typeof(VariableEditorAttribute), false).Length > 0)
                        变量 = true;
                    if (prop.Name == "元素路径" && prop.PropertyType == typeof(string))
                        元素路径 = true;
                }
                if (标签 || 变量 || 元素路径)
                {
                    // AddProvider puts the new provider in front of the existing one for this type
                    // only, not for derived types.
                    TypeDescriptor.AddProvider(
                        new TagEditorTypeDescriptionProvider(type), type);
                }
            }
        }

    }

    /// <summary>
    /// 类型描述提供者：拦截属性描述符，替换 EditorAttribute
    /// </summary>
    internal class TagEditorTypeDescriptionProvider : TypeDescriptionProvider
    {
        private readonly Type _type;

        /// <summary>
        /// The provider that is current before AddProvider runs becomes the parent, so every query
        /// this class does not override falls through to it.
        /// </summary>
        public TagEditorTypeDescriptionProvider(Type type)
            : base(TypeDescriptor.GetProvider(type))
        {
            _type = type;
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // Wraps the parent's descriptor for both type-level and instance-level requests.
            return new TagEditorTypeDescriptor(base.GetTypeDescriptor(objectType, instance));
        }
    }

    /// <summary>
    /// 自定义类型描述符：包装标签、变量及元素路径属性的描述符
    /// </summary>
    internal class TagEditorTypeDescriptor : CustomTypeDescriptor
    {
        public TagEditorTypeDescriptor(ICustomTypeDescriptor parent) : base(parent) { }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return Wrap(base.GetProperties(attributes));
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return Wrap(base.GetProperties());
        }

        /// <summary>
        /// Returns a collection with the same count and order; each slot holds either a wrapper or
        /// the untouched original descriptor.
        /// </summary>
        private static PropertyDescriptorCollection Wrap(PropertyDescriptorCollection props)
        {
            var list = new PropertyDescriptor[props.Count];
            for (int i = 0; i < props.Count; i++)
            {
                var p = props[i];

                // 已指定其它编辑器的属性保持原样
                bool 原版编辑器 = false;
                // 原版编辑器 is true only when the property names some other editor. A property whose
                // EditorAttribute already points to 标签编辑器 or 变量编辑器 is still wrapped.
                if (p.Attributes[typeof(EditorAttribute)] is EditorAttribute ea)
                {
                    原版编辑器 = ea.EditorTypeName != typeof(标签编辑器).AssemblyQualifiedName
                        && ea.EditorTypeName != typeof(变量编辑器).AssemblyQualifiedName;
                }

                // Tag takes precedence over variable when both attributes are present. The 元素路径
                // branch does not look at 原版编辑器.
                if (p.Attributes[typeof(TagEditorAttribute)] != null && !原版编辑器)
                    list[i] = new 标签编辑器属性描述符(p);
                else if (p.Attributes[typeof(VariableEditorAttribute)] != null && !原版编辑器)
                    list[i] = new 变量编辑器属性描述符(p);
                else if (p.Name == "元素路径" && p.PropertyType == typeof(string))
                    list[i] = new 元素路径属性描述符(p);
                else
                    list[i] = p;
            }
            return new PropertyDescriptorCollection(list);
        }
    }

    // ── 变量编辑器 ──

    /// <summary>标记需要变量菜单的属性</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class VariableEditorAttribute : Attribute
    { }

    /// <summary>
    /// 变量编辑器：弹出变量菜单
    /// </summary>
    public class 变量编辑器 : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
            => UITypeEditorEditStyle.Modal;

        /// <summary>
        /// Runs synchronously: it pumps messages until the menu closes, then returns the chosen tag
        /// or the unchanged original text.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext ctx,
            IServiceProvider provider, object value)
        {
            string 原始值 = value?.ToString() ?? "";

            // 收集所有步骤正在占用的临时变量索引（排除当前编辑步骤自身）
            var 占用集合 = new System.Collections.Generic.HashSet<int>();
            // Each step's 数据摘要 is scanned for the first [临时变量N] marker, and the numbers found are
            // collected as occupied.
            var 步骤集合 = ActionForm.ActionEditForm.当前步骤列表;
            if (步骤集合 != null)
            {
                // 当前步骤自身编号
                int 当前编号 = 0;
                // The number in the value being edited is excluded, so its own slot stays
                // selectable. Example: value "[临时变量3]" and steps showing 3 and 5 give an occupied
                // set of {5}. With no marker, 当前编号 stays 0 and slot 0 is never marked occupied.
                var 当前Match = System.Text.RegularExpressions.Regex.Match(原始值, @"\[临时变量(\d+)\]");
                if (当前Match.Success)
                    int.TryParse(当前Match.Groups[1].Value, out 当前编号);

                foreach (var 项 in 步骤集合)
                {
                    var m = System.Text.RegularExpressions.Regex.Match(项.数据摘要 ?? "", @"\[临时变量(\d+)\]");
                    if (m.Success && int.TryParse(m.Groups[1].Value, out int 编号) && 编号 != 当前编号)
                        占用集合.Add(编号);
                }
            }

            string 选中 = null;
            bool 等待完成 = false;

            using var 菜单 = new ContextMenuStrip();
            // Closing the menu, whether by a click or by dismissing it, ends the wait loop below.
            菜单.Closed += (s, e) => 等待完成 = true;

            foreach (var (分组名, 项) in 标签映射表.GetVariableGroups())
            {
                var 分组菜单 = new ToolStripMenuItem(分组名);
                菜单.Items.Add(分组菜单);
                foreach (var entry in 项)
                {
                    // 检查是否被步骤占用
                    var m = System.Text.RegularExpressions.Regex.Match(entry.TagValue, @"\[临时变量(\d+)\]");
                    // An entry is disabled only if its TagValue carries a [临时变量N] number that is
                    // in the occupied set; entries without the marker are always enabled.
                    bool 已占用 = m.Success
                        && int.TryParse(m.Groups[1].Value, out int 编号)
                        && 占用集合.Contains(编号);

                    string 显示名 = 已占用
                        ? entry.DisplayName + "  [已占用]"
                        : entry.DisplayName;

                    var item = new ToolStripMenuItem(显示名);
                    item.Enabled = !已占用;
                    item.ForeColor = 已占用 ? System.Drawing.Color.Gray : System.Drawing.Color.Black;
                    if (!已占用)
                    {
                        string tagValue = entry.TagValue;
                        // Each handler captures its own tagValue. A click records the choice and
                        // also stops the wait loop.
                        item.Click += (s, e) => { 选中 = tagValue; 等待完成 = true; };
                    }
                    分组菜单.DropDownItems.Add(item);
                }
            }
            菜单.Show(Control.MousePosition);
            while (!等待完成) Application.DoEvents();

            // A dismissed menu leaves 选中 null, so the original text is returned and the property
            // does not change.
            return string.IsNullOrEmpty(选中) ? 原始值 : 选中;
        }
    }

    /// <summary>
    /// 标签选择菜单
    /// </summary>
    public static class 标签选择菜单
    {
        /// <summary>
        /// 显示标签选择菜单（放在 ownerControl 下方）。
        /// 点击标签时调用 onTagSelected(tagValue) — 此时菜单已关闭。
        /// </summary>
        public static void Show(Control ownerControl, Action<string> onTagSelected)
        {
            var menu = 构建菜单(onTagSelected);
            // The menu's top-left corner is placed at the owner's bottom-left corner, in screen
            // coordinates.
            var pos = ownerControl.PointToScreen(new Point(0, ownerControl.Height));
            menu.Show(pos);
        }

        /// <summary>
        /// 在屏幕坐标弹出标签菜单
        /// </summary>
        public static void ShowAt(Point screenPoint, Action<string> onTagSelected)
        {
            var menu = 构建菜单(onTagSelected);
            menu.Show(screenPoint);
        }

        /// <summary>
        /// 构建按分组编排的标签菜单。
        /// 调用方负责 Show 和事件绑定。
        /// </summary>
        private static ContextMenuStrip 构建菜单( Action<string> onTagSelected)
        {
            var menu = new ContextMenuStrip();
            // 菜单关闭后（点击事件处理完）释放
            menu.Closed += (s, e) => menu.BeginInvoke(new Action(menu.Dispose));
            var 分组字典 = 标签映射表.GetAllGroups();

            var 一级菜单 = new System.Collections.Generic.Dictionary<string, ToolStripMenuItem>();
            foreach (var (分组名, 标签列表) in 分组字典)
            {
                // Only the first two '/' segments are used: "A/B" goes under top-level "A" in
                // submenu "B"; further segments are ignored.
                var 分组 = 分组名.Split('/');
                string 一级 = 分组[0];
                string 二级 = 分组.Length > 1 ? 分组[1] : null;

                // Top-level items are shared through the dictionary. A second-level item is
                // created anew for every group, so two groups with the same path give two submenus
                // of that name.
                if (!一级菜单.TryGetValue(一级, out var 一级Item))
                {
                    // Name is set to the group text so IndexOfKey can find it below.
                    一级Item = new ToolStripMenuItem(一级) { Name = 一级 };
                    一级菜单[一级] = 一级Item;
                    menu.Items.Add(一级Item);
                }

                ToolStripMenuItem 容器 = 一级Item;
                if (二级 != null)
                {
                    var 二级Item = new ToolStripMenuItem(二级);
                    一级Item.DropDownItems.Add(二级Item);
                    容器 = 二级Item;
                }

                foreach (var entry in 标签列表)
                {
                    var item = new ToolStripMenuItem(entry.DisplayName);
                    string tagValue = entry.TagValue;
                    item.Click += (s, e) =>
                    {
                        // Entries with an empty TagValue do nothing when clicked.
                        if (!string.IsNullOrEmpty(tagValue))
                            onTagSelected(tagValue);  // 菜单已自动关闭，此处插入编辑框即可
                    };
                    容器.DropDownItems.Add(item);
                }
            }

            int 文章数据索引 = menu.Items.IndexOfKey("文章数据");
            // A separator goes before "文章数据" only when that item exists and is not first: -1
            // (absent) and 0 both fail the check.
            if (文章数据索引 > 0)
                menu.Items.Insert(文章数据索引, new ToolStripSeparator());

            return menu;
        }

    }
}
