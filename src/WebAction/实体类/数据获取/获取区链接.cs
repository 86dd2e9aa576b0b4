/*
 * Holds the settings for an action that collects the valid links inside the page region matched by
 * a CSS selector, returning them as a JSON array. It can then apply post-processing rules and save
 * the result to a variable. It offers smart, web API and browser execution modes, and the user can
 * choose among them in the grid.
 */
using HtmlAgilityPack;
using System.ComponentModel;
using System.Drawing.Design;
using WebAction.实体类.鼠标操作;
using WebAction.右键菜单;
using WebAction.数据处理;

namespace WebAction.实体类.数据获取
{
    /// <summary>
    /// 获取指定区域内所有有效链接。
    /// </summary>
    public class 获取区链接 : 动作基类, I支持后处理, I支持保存变量
    {
        public override string 动作类型 => "获取区链接";
        public override string 动作分类 => "数据获取";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[]
        {
            执行方式.智能,
            执行方式.WebApi,
            执行方式.浏览器
        };

        [Browsable(true)]
        public override 执行方式 执行方式 { get; set; }

        public override string 获取路径摘要() => this.元素路径;
        public override string 获取数据摘要() => this.保存到变量;

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("目标区域的CSS选择器路径，获取该区域内所有有效链接，返回JSON数组")]
        public string 元素路径 { get; set; } = "";

        /// <summary>
        /// Default wait of 5000 ms for the region to be found.
        /// </summary>
        [Category("动作参数")]
        [DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        /// <summary>
        /// Starts as an empty rule collection rather than null.
        /// </summary>
        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [Category("动作参数")]
        [必填]
        [DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        [VariableEditor]
        public string 保存到变量 { get; set; } = "";

    }
}
