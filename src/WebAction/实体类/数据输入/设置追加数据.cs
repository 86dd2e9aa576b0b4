/*
 * Declares the append-input step: the browser executor focuses the element, presses Ctrl+End
 * instead of clearing the field, inserts 追加数据, and then presses the key chosen in 触发事件.
 */
using System.ComponentModel;
using WebAction.右键菜单;
using WebAction.数据处理;

namespace WebAction.实体类.数据输入
{
    /// <summary>
    /// Appends 追加数据 after the text already in the input, keeping what is there.
    /// </summary>
    public class 设置追加数据 : 动作基类, I支持前处理, I支持触发事件
    {
        public override string 动作类型 => "设置追加数据";
        public override string 动作分类 => "数据输入";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };

        [Browsable(true)]
        public override 执行方式 执行方式 { get; set; }

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("目标输入框的CSS选择器路径")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数")]
        [必填]
        [DisplayName("追加数据")]
        [Description("追加到输入框原有内容之后的数据，支持标签插值，如：[当前标题]、[临时变量1]")]
        [TagEditor]
        public string 追加数据 { get; set; } = "";

        [Category("动作参数")]
        [DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        /// <summary>
        /// The executor reads this through I支持触发事件 when it builds its instruction; a value with no
        /// case in its key switch, such as 不触发, presses nothing.
        /// </summary>
        public 输入后触发事件类型 触发事件 { get; set; }

        public 数据处理规则集合 前处理规则 { get; set; } = new 数据处理规则集合();

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 追加数据;
    }
}
