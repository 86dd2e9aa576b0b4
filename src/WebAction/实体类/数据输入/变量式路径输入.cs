/*
 * Four data-input action types, each holding only settings: a required element path, the text to
 * write, an after-input trigger event and a pre-processing rule set. Each returns the path and the
 * text as its two summaries. 变量式路径输入 and 设置HTML are fixed to WebApi. 设置数据 and 逐字输入 let the user
 * pick among 智能, WebApi and 浏览器. The attributes set each property's grid category, display name,
 * required check and tag editor; nothing here runs the action.
 */
using System.ComponentModel;
using WebAction.ActionForm;
using WebAction.右键菜单;
using WebAction.数据处理;

namespace WebAction.实体类.数据输入
{
    public class 变量式路径输入 : 动作基类, I支持前处理, I支持触发事件
    {
        public override string 动作类型 => "变量式路径输入";
        public override string 动作分类 => "数据输入";

        /// <summary>
        /// Hidden because WebApi is the only entry, and the read-only 执行方式 below starts at that
        /// same value, so the two agree.
        /// </summary>
        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.WebApi };

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.WebApi;

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("支持循环数格式，如：.row||[循环数{1,50}]，会展开为多条执行语句")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数")]
        [必填]
        [DisplayName("数据值")]
        [Description("要输入的数据，支持标签插值")]
        [TagEditor]
        public string 数据值 { get; set; } = "";

        /// <summary>
        /// Has no Category or DisplayName, so a property grid lists it under its raw name; a new
        /// action starts at the enum's zero value.
        /// </summary>
        public 输入后触发事件类型 触发事件 { get; set; }

        /// <summary>
        /// Each instance gets its own empty rule set, so it is not null unless a caller assigns
        /// null.
        /// </summary>
        public WebAction.数据处理.数据处理规则集合 前处理规则 { get; set; } = new WebAction.数据处理.数据处理规则集合();

        /// <summary>
        /// The path and value summaries pass the properties through unchanged, so an empty path
        /// gives an empty summary.
        /// </summary>
        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 数据值;
    }

    public class 设置HTML : 动作基类, I支持前处理, I支持触发事件
    {
        public override string 动作类型 => "设置HTML";
        public override string 动作分类 => "数据输入";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.WebApi };

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.WebApi;

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("目标元素的CSS选择器路径")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数")]
        [必填]
        [DisplayName("HTML内容")]
        [Description("要设置的HTML内容，支持标签插值，如：[当前文章内容]")]
        [TagEditor]
        public string HTML内容 { get; set; } = "";

        /// <summary>
        /// 设置HTML, 设置数据 and 逐字输入 carry this 5000 ms lookup timeout; 变量式路径输入 has none.
        /// </summary>
        [Category("动作参数")]
        [DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 输入后触发事件类型 触发事件 { get; set; }

        public WebAction.数据处理.数据处理规则集合 前处理规则 { get; set; } = new WebAction.数据处理.数据处理规则集合();

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => HTML内容;
    }

    public class 设置数据 : 动作基类, I支持前处理, I支持触发事件
    {
        public override string 动作类型 => "设置数据";
        public override string 动作分类 => "数据输入";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };

        /// <summary>
        /// Unlike the fixed-mode classes, this is shown and editable, and it has no initializer, so
        /// a new action starts at the enum's zero value.
        /// </summary>
        [Browsable(true)]
        public override 执行方式 执行方式 { get; set; }

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("目标输入框的CSS选择器路径")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数")]
        [必填]
        [DisplayName("数据值")]
        [Description("要设置的数据，支持标签插值，如：[当前标题]、[临时变量1]")]
        [TagEditor]
        public string 数据值 { get; set; } = "";

        [Category("动作参数")]
        [DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 输入后触发事件类型 触发事件 { get; set; }

        public WebAction.数据处理.数据处理规则集合 前处理规则 { get; set; } = new WebAction.数据处理.数据处理规则集合();

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 数据值;
    }

    public class 逐字输入 : 动作基类, I支持前处理, I支持触发事件
    {
        public override string 动作类型 => "逐字输入";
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
        [DisplayName("输入文本")]
        [Description("要逐字符输入的文本，支持标签插值，模拟真实打字效果")]
        [TagEditor]
        public string 输入文本 { get; set; } = "";

        [Category("动作参数")]
        [DisplayName("字符间隔(ms)")]
        [Description("每个字符之间的输入间隔，默认30ms，越大越像真人打字")]
        public int 字符间隔ms { get; set; } = 30;

        [Category("动作参数")]
        [DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 输入后触发事件类型 触发事件 { get; set; }

        public WebAction.数据处理.数据处理规则集合 前处理规则 { get; set; } = new WebAction.数据处理.数据处理规则集合();

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 输入文本;
    }
}
