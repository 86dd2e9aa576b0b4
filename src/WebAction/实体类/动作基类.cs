/*
 * Supplies the shared state of every action step and controls how that state appears in a property
 * grid. The success and failure messages follow 执行名称 until the user edits them, and each change
 * raises PropertyChanged. Through ICustomTypeDescriptor, GetProperties runs the standard
 * descriptors through two filters. The first hides 失败跳转序号 unless 失败时 is 跳转到序号, and the virtual
 * second wraps path, tag and variable properties in custom descriptors. 校验必填 uses reflection to
 * check which [必填] properties are empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WebAction.ActionForm;
using WebAction.右键菜单;

namespace WebAction.实体类
{
    /// <summary>
    /// 所有动作步骤的基类，实现 INotifyPropertyChanged 以支持属性联动
    /// </summary>
    public abstract class 动作基类 : INotifyPropertyChanged, ICustomTypeDescriptor
    {
        private string _执行名称 = "";
        /// <summary>
        /// These flags become true once a message is set to anything other than the default built
        /// from 执行名称; while false, renaming the step regenerates the message.
        /// </summary>
        private bool _成功信息已自定义 = false;
        private bool _失败信息已自定义 = false;
        private string _成功信息 = "";
        private string _失败信息 = "";
        /// <summary>
        /// -1 means not yet set; the 延时ms getter replaces any negative value with a per-category
        /// default.
        /// </summary>
        private int _延时ms = -1;

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 步骤类型标识
        /// </summary>
        [Category("基本信息")]
        [DisplayName("动作类型")]
        [Description("当前动作的类型名称（只读）")]
        [ReadOnly(true)]
        public abstract string 动作类型 { get; }

        [Category("基本信息")]
        [DisplayName("动作分类")]
        [Description("当前动作所属的分类（只读）")]
        [ReadOnly(true)]
        public abstract string 动作分类 { get; }

        /// <summary>
        /// 执行名称：步骤的描述名称，修改后如果成功/失败信息未自定义则跟随更新
        /// </summary>
        [Category("基本信息")]
        [DisplayName("执行名称")]
        [Description("步骤的描述名称，修改后成功/失败信息会自动跟随更新")]
        public string 执行名称
        {
            // An unset name falls back to 动作类型, so the default messages read 动作类型 + "成功" or "失败".
            get { return string.IsNullOrEmpty(_执行名称) ? 动作类型 : _执行名称; }
            set
            {
                _执行名称 = value;
                // Example: with no custom messages, setting the name to "登录" makes the messages
                // "登录成功" and "登录失败", and each change raises its own PropertyChanged.
                if (!_成功信息已自定义)
                {
                    _成功信息 = value + "成功";
                    OnPropertyChanged(nameof(成功信息));
                }
                if (!_失败信息已自定义)
                {
                    _失败信息 = value + "失败";
                    OnPropertyChanged(nameof(失败信息));
                }
                OnPropertyChanged(nameof(执行名称));
            }
        }

        [Category("执行信息")]
        [DisplayName("成功信息")]
        [Description("动作执行成功时显示的信息，默认跟随执行名称，手动修改后不再联动")]
        public string 成功信息
        {
            // An empty stored value is computed from the current name on each read rather than
            // stored.
            get => string.IsNullOrEmpty(_成功信息) ? 执行名称 + "成功" : _成功信息;
            set
            {
                // Setting exactly the default text keeps the message linked to the name. Example:
                // with the name "登录", setting "登录成功" leaves the flag false, while "已登录" sets it to
                // true.
                _成功信息已自定义 = (value != 执行名称 + "成功");
                _成功信息 = value;
                OnPropertyChanged(nameof(成功信息));
            }
        }

        [Category("执行信息")]
        [DisplayName("失败信息")]
        [Description("动作执行失败时显示的信息，默认跟随执行名称，手动修改后不再联动")]
        public string 失败信息
        {
            get => string.IsNullOrEmpty(_失败信息) ? 执行名称 + "失败" : _失败信息;
            set
            {
                // This follows the same rule as 成功信息, using the "失败" suffix.
                _失败信息已自定义 = (value != 执行名称 + "失败");
                _失败信息 = value;
                OnPropertyChanged(nameof(失败信息));
            }
        }

        [Browsable(false)]
        public virtual 执行方式[] 支持的执行方式 => new[] { 执行方式.WebApi };

        [Browsable(false)]
        [Category("基本信息")]
        [DisplayName("执行方式")]
        [Description("智能=自动选最优方式；WebApi=JS注入；浏览器=CDP协议")]
        [TypeConverter(typeof(受限执行方式转换器))]
        public virtual 执行方式 执行方式 { get; set; }

        [Category("基本信息")]
        [DisplayName("重复次数")]
        [Description("当前步骤重复执行的次数，默认1次")]
        public int 重复次数 { get; set; } = 1;

        [Category("基本信息")]
        [DisplayName("延时(ms)")]
        [Description("步骤执行完成后等待的毫秒数，按动作分类自动设置默认值")]
        public int 延时ms
        {
            get
            {
                // The default is resolved lazily on first read, because 动作分类 is abstract and comes
                // from the subclass. Setting any negative value brings back the category default
                // on the next read.
                if (_延时ms < 0)
                {
                    // These values must match the constructors in the category base classes; an
                    // unknown category gets 200.
                    _延时ms = 动作分类 switch
                    {
                        "鼠标操作" => 800,
                        "数据输入" => 1200,
                        "数据获取" => 2000,
                        "表单控件" => 1500,
                        "弹窗处理" => 1000,
                        "元素状态检查" => 2000,
                        "网络请求" => 3000,
                        "页面操作" => 2500,
                        "系统操作" => 3000,
                        _ => 200,
                    };
                }
                return _延时ms;
            }
            set => _延时ms = value;
        }

        [Category("失败处理")]
        [DisplayName("失败时")]
        [Description("动作执行失败时的处理方式：继续执行 / 停止流程（默认）/ 跳转到序号")]
        [TypeConverter(typeof(枚举中文转换器))]
        public 失败处理方式 失败时
        {
            get => _失败时;
            set
            {
                _失败时 = value;
                OnPropertyChanged(nameof(失败时));
                // Refresh makes property grids ask GetProperties again, so 失败跳转序号 appears or
                // disappears at once through 过滤基类字段.
                TypeDescriptor.Refresh(this);
            }
        }

        private 失败处理方式 _失败时 = 失败处理方式.停止流程;

        [Category("失败处理")]
        [DisplayName("失败跳转序号")]
        [Description("失败时跳转到指定步骤序号（仅\"失败时=跳转到序号\"时有效）")]
        [Editor(typeof(实体类.系统操作.跳转步骤选择器), typeof(System.Drawing.Design.UITypeEditor))]
        public int 失败跳转序号 { get; set; } = 1;

        /// <summary>
        /// Returns "" when every [必填] property has a value; otherwise it returns a header line and
        /// then one "  ★ name" line for each empty property, in reflection order.
        /// </summary>
        public string 校验必填()
        {
            var missing = new List<string>();
            foreach (var p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // The attribute is also looked for on inherited declarations, so a [必填] property
                // declared in a base class is checked too.
                if (p.GetCustomAttributes(typeof(必填Attribute), true).Length == 0) continue;
                if (!p.CanRead) continue;
                try
                {
                    object? v = p.GetValue(this);
                    // An int of 0 counts as empty, so a required numeric field must be non-zero to
                    // pass.
                    bool empty = v == null
                        || v is string s && string.IsNullOrWhiteSpace(s)
                        || v is int i && i == 0;
                    if (empty)
                    {
                        // The message uses the property's DisplayName when present, otherwise the
                        // property name.
                        var name = p.GetCustomAttributes(typeof(DisplayNameAttribute), true).OfType<DisplayNameAttribute>().FirstOrDefault()?.DisplayName ?? p.Name;
                        missing.Add(name);
                    }
                }
                catch { }
            }
            if (missing.Count == 0) return "";
            return "以下必填项不能为空：\n" + string.Join("\n", missing.Select(n => "  ★ " + n));
        }

        [Browsable(false)]
        public virtual string 获取路径摘要() => "";

        [Browsable(false)]
        public virtual string 获取数据摘要() => "";

        /// <summary>
        /// Removes 失败跳转序号 from the list unless the failure mode is 跳转到序号; all other descriptors
        /// pass through in their original order.
        /// </summary>
        protected List<PropertyDescriptor> 过滤基类字段(PropertyDescriptorCollection all)
        {
            var list = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor p in all)
            {
                if (p.Name == nameof(失败跳转序号) && _失败时 != 失败处理方式.跳转到序号) continue;
                list.Add(p);
            }
            return list;
        }

        /// <summary>
        /// Replaces descriptors with custom wrappers; subclasses can override this to hide or add
        /// fields. The checks run in order and the first match wins.
        /// </summary>
        protected virtual List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all)
        {
            var list = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor p in all)
            {
                // 等待稳定元素路径 is always wrapped, before the editor check, so a custom Editor
                // attribute on it has no effect here.
                if (p.Name == "等待稳定元素路径")
                {
                    list.Add(new 元素路径属性描述符(p));
                    continue;
                }
                var edAttr = p.Attributes[typeof(EditorAttribute)] as EditorAttribute;
                // A property with any editor other than 标签编辑器 or 变量编辑器 keeps its own descriptor.
                // This also applies to a property named 元素路径, which is then not wrapped.
                if (edAttr != null && edAttr.EditorTypeName != typeof(标签编辑器).AssemblyQualifiedName && edAttr.EditorTypeName != typeof(变量编辑器).AssemblyQualifiedName)
                {
                    list.Add(p);
                    continue;
                }
                if (p.Attributes[typeof(TagEditorAttribute)] != null)
                {
                    list.Add(new 标签编辑器属性描述符(p));
                    continue;
                }
                if (p.Attributes[typeof(VariableEditorAttribute)] != null)
                {
                    list.Add(new 变量编辑器属性描述符(p));
                    continue;
                }
                // 元素路径 is wrapped only when it is a string; other types fall through unchanged.
                if (p.Name == "元素路径" && p.PropertyType == typeof(string))
                {
                    list.Add(new 元素路径属性描述符(p));
                    continue;
                }
                list.Add(p);
            }
            return list;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // The final true makes TypeDescriptor skip this object's own ICustomTypeDescriptor;
            // without it, the call would re-enter this method and recurse without end.
            var all = TypeDescriptor.GetProperties(this, attributes, true);
            var filteredBase = 过滤基类字段(all);
            // The base filter runs first, so 过滤子类字段 never sees a hidden 失败跳转序号.
            var filteredSub = 过滤子类字段(new PropertyDescriptorCollection(filteredBase.ToArray()));
            return new PropertyDescriptorCollection(filteredSub.ToArray());
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() =>
            ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);

        /// <summary>
        /// Each remaining member hands off to the standard TypeDescriptor with noCustomTypeDesc set
        /// to true, for the same reason as in GetProperties.
        /// </summary>
        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(this, true);
        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(this, true);
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => TypeDescriptor.GetEvents(this, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        /// <summary>
        /// Returning this makes every descriptor, wrapped ones included, read and write values on
        /// this step object.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor? pd) => this;
    }
}
