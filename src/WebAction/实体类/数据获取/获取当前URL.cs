/*
 * A data-fetch action without a selector that carries only post-processing rules and a target
 * variable. It offers three execution modes with 执行方式 editable, and its data summary returns the
 * variable name.
 */
using System.ComponentModel;
using System.Windows.Forms;
using WebAction.数据处理;

namespace WebAction.实体类.数据获取
{
    public class 获取当前URL : 动作基类, I支持后处理, I支持保存变量
    {
        public override string 动作类型 => "获取当前URL";
        public override string 动作分类 => "数据获取";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };
        [Browsable(true)] public override 执行方式 执行方式 { get; set; }

        public override string 获取数据摘要() => 保存到变量;

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";
    }
}
