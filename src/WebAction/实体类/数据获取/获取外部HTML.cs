/*
 * A data-fetch action that locates an element by CSS selector within a lookup timeout and supports
 * post-processing rules and saving to a variable through the interfaces it implements. Unlike the
 * popup actions, it offers three execution modes and leaves 执行方式 editable in the property grid.
 * Its path summary returns the selector and its data summary returns the target variable.
 */
using System.ComponentModel;
using System.Windows.Forms;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebAction.数据处理;

namespace WebAction.实体类.数据获取
{
    public class 获取外部HTML : 动作基类, I支持后处理, I支持保存变量
    {
        public override string 动作类型 => "获取外部HTML";
        public override string 动作分类 => "数据获取";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };
        [Browsable(true)] public override 执行方式 执行方式 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 保存到变量;

        [Category("动作参数"), 必填, DisplayName("元素路径"), Description("目标元素的CSS选择器路径，获取包含元素本身的完整 outerHTML")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数"), DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";
    }
}
