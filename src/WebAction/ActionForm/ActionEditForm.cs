/*
 * User control for choosing and editing one automation action. A category combo feeds an action
 * combo from 动作工厂. The chosen action instance is shown in a PropertyGrid through a wrapper that
 * stars required properties. 保存 checks the required fields before passing the step to a callback.
 * The constructor puts the browser, the step list and itself into static properties, so property
 * editors can reach them. 必填包装代理 forwards property reads and writes to the real action, and
 * editors that receive the wrapper unwrap it through I必填包装代理.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CefSharp.WinForms;
using MyChrom.Entity;
using WebAction.实体类;
using WebAction.流程;

namespace WebAction.ActionForm
{
    /// <summary>
    /// 动作编辑器：按分类选动作（动作工厂），在属性网格中编辑，保存时校验必填项后交给回调
    /// </summary>
    public class ActionEditForm : UserControl
    {
        /// <summary>最近获得焦点的编辑器</summary>
        public static ActionEditForm 当前激活实例 { get; set; }

        /// <summary>属性编辑器（元素选择器、截图、标签预览等）所用的浏览器</summary>
        public static ChromiumWebBrowser 当前浏览器 { get; private set; }

        /// <summary>当前流程的步骤列表（跳转步骤选择、变量占用）</summary>
        public static List<步骤列表项> 当前步骤列表 { get; private set; }

        private readonly ComboBox cmb分类;
        private readonly ComboBox cmb动作;
        private readonly PropertyGrid 属性网格;
        private readonly Button btn保存;
        private Action<步骤包装> _保存回调;
        /// <summary>
        /// The step being built. It is a new 步骤包装 unless 预填充动作 replaces it with a given step.
        /// </summary>
        private 步骤包装 _步骤 = new 步骤包装();
        /// <summary>
        /// True while 显示动作 sets the combos. It stops their change handlers from creating a fresh
        /// action and overwriting the one being shown.
        /// </summary>
        private bool _装载中;

        public ActionEditForm(项目管理 项目, List<步骤列表项> 步骤列表, ChromiumWebBrowser cwb, Action<步骤包装> 保存回调)
        {
            // These statics are overwritten by each new editor, so the editor built last is the
            // one they point to.
            当前浏览器 = cwb;
            当前步骤列表 = 步骤列表 ?? new List<步骤列表项>();
            当前激活实例 = this;
            _保存回调 = 保存回调;
            Font = new Font("微软雅黑", 9.5f);

            var 顶部 = new Panel { Dock = DockStyle.Top, Height = 40 };
            cmb分类 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 50, Top = 8, Width = 130 };
            cmb动作 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 240, Top = 8, Width = 220 };
            顶部.Controls.AddRange(new Control[]
            {
                new Label { Text = "分类", AutoSize = true, Left = 10, Top = 12 }, cmb分类,
                new Label { Text = "动作", AutoSize = true, Left = 200, Top = 12 }, cmb动作
            });

            属性网格 = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.Categorized };

            var 底部 = new Panel { Dock = DockStyle.Bottom, Height = 44 };
            btn保存 = new Button { Text = "保存", Width = 90, Height = 30, Top = 7, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var btn取消 = new Button { Text = "取消", Width = 90, Height = 30, Top = 7, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            底部.Controls.AddRange(new Control[] { btn保存, btn取消 });
            // The buttons are right-aligned by hand on each layout pass: 取消 sits 10 px from the
            // right edge, and 保存 sits 8 px to its left.
            底部.Layout += (s, e) =>
            {
                btn取消.Left = 底部.Width - btn取消.Width - 10;
                btn保存.Left = btn取消.Left - btn保存.Width - 8;
            };

            Controls.Add(属性网格);
            Controls.Add(顶部);
            Controls.Add(底部);

            cmb分类.SelectedIndexChanged += (s, e) =>
            {
                cmb动作.Items.Clear();
                cmb动作.Items.AddRange(动作工厂.获取动作列表(cmb分类.SelectedItem as string ?? ""));
                // Choosing a category selects its first action, and that creates a new action.
                // This is skipped while an existing action is being loaded.
                if (!_装载中 && cmb动作.Items.Count > 0) cmb动作.SelectedIndex = 0;
            };
            cmb动作.SelectedIndexChanged += (s, e) =>
            {
                if (_装载中) return;
                // Each action selection creates a new instance from 动作工厂, so values entered in the
                // grid for the previous action are not carried over.
                var 动作 = 动作工厂.创建(cmb动作.SelectedItem as string ?? "");
                if (动作 == null) return;
                _步骤.动作 = 动作;
                属性网格.SelectedObject = new 必填包装代理(动作);
            };
            btn保存.Click += (s, e) => 保存();
            btn取消.Click += (s, e) => FindForm()?.Close();

            cmb分类.Items.AddRange(动作工厂.所有分类);
            // Selecting the first category here starts the editor with that category's first
            // action.
            cmb分类.SelectedIndex = 0;
        }

        /// <summary>新增模式下带入已建好的动作（如右键菜单带入的元素路径）</summary>
        public void 预填充动作(步骤包装 步骤)
        {
            if (步骤?.动作 == null) return;
            _步骤 = 步骤;
            显示动作(步骤.动作);
        }

        /// <summary>编辑已有步骤：保存时交给 更新回调，步骤的编号与序号不变</summary>
        public void 加载步骤用于编辑(步骤包装 步骤, Action<步骤包装> 更新回调)
        {
            _保存回调 = 更新回调;
            // Only the callback and the button text change. The same step object is handed back to
            // the callback, which is why its other fields stay as they were.
            btn保存.Text = "保存修改";
            预填充动作(步骤);
        }

        private void 显示动作(动作基类 动作)
        {
            _装载中 = true;
            // A category or action type that is missing from the lists is added, so the loaded
            // action can still be selected and shown.
            if (!cmb分类.Items.Contains(动作.动作分类)) cmb分类.Items.Add(动作.动作分类);
            cmb分类.SelectedItem = 动作.动作分类;
            if (!cmb动作.Items.Contains(动作.动作类型)) cmb动作.Items.Add(动作.动作类型);
            cmb动作.SelectedItem = 动作.动作类型;
            _装载中 = false;
            // The grid is set after the flag is cleared. During loading, the combo handlers left
            // the action unchanged.
            属性网格.SelectedObject = new 必填包装代理(动作);
        }

        private void 保存()
        {
            if (_步骤.动作 == null) return;
            // 校验必填 returns the message to show. It is null or empty when nothing is missing.
            string 缺失 = _步骤.动作.校验必填();
            if (!string.IsNullOrEmpty(缺失))
            {
                MessageBox.Show(缺失, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _保存回调?.Invoke(_步骤);
        }

        protected override void Dispose(bool disposing)
        {
            // Clears the static reference only if it still points to this editor, so a newer
            // editor stays registered.
            if (disposing && 当前激活实例 == this) 当前激活实例 = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// 属性网格中包在动作外层的必填包装：必填项的显示名前加 ★；属性、编辑器与取值照旧交给动作
    /// </summary>
    internal class 必填包装代理 : CustomTypeDescriptor, I必填包装代理
    {
        private readonly object _动作;

        /// <summary>
        /// The base descriptor comes from the action's own type description, so attributes and
        /// other members behave as they do for the action.
        /// </summary>
        public 必填包装代理(object 动作) : base(TypeDescriptor.GetProvider(动作).GetTypeDescriptor(动作)) => _动作 = 动作;

        public object GetInner() => _动作;

        /// <summary>
        /// The wrapper reports itself as the owner of every property. The property descriptors
        /// unwrap it before they touch the action.
        /// </summary>
        public override object GetPropertyOwner(PropertyDescriptor pd) => this;

        public override PropertyDescriptorCollection GetProperties() => GetProperties(null);

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var 列表 = new List<PropertyDescriptor>();
            // Each of the action's properties that passes the grid's attribute filter is wrapped
            // in a 代理属性描述符.
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(_动作, attributes))
                列表.Add(new 代理属性描述符(p));
            return new PropertyDescriptorCollection(列表.ToArray());
        }

        private class 代理属性描述符 : PropertyDescriptor
        {
            private readonly PropertyDescriptor _inner;
            public 代理属性描述符(PropertyDescriptor inner) : base(inner) => _inner = inner;
            /// <summary>
            /// Unwraps a wrapper to its action. Any other component passes through unchanged.
            /// </summary>
            private static object 真实(object c) => c is I必填包装代理 w ? w.GetInner() : c;
            /// <summary>
            /// Example: a property with 必填Attribute whose display name is 元素路径 is shown as "★
            /// 元素路径".
            /// </summary>
            public override string DisplayName => (_inner.Attributes[typeof(必填Attribute)] != null ? "★ " : "") + _inner.DisplayName;
            public override Type ComponentType => _inner.ComponentType;
            public override bool IsReadOnly => _inner.IsReadOnly;
            public override Type PropertyType => _inner.PropertyType;
            public override TypeConverter Converter => _inner.Converter;
            public override object GetEditor(Type editorBaseType) => _inner.GetEditor(editorBaseType);
            public override bool CanResetValue(object component) => _inner.CanResetValue(真实(component));
            public override object GetValue(object component) => _inner.GetValue(真实(component));
            public override void ResetValue(object component) => _inner.ResetValue(真实(component));
            public override void SetValue(object component, object value) => _inner.SetValue(真实(component), value);
            public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(真实(component));
        }
    }
}
