/*
 * 下拉随机选择 configures picking a random option from a dropdown. It is WebApi-only, with an optional
 * variable to store the chosen text and an after-input trigger event.
 */
using System.ComponentModel;
using WebAction.ActionForm;
using WebAction.右键菜单;

namespace WebAction.实体类.表单控件
{
    public class 下拉随机选择 : 动作基类, I支持保存变量, I支持触发事件
    {
        public override string 动作类型 => "下拉随机选择";
        public override string 动作分类 => "表单控件";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.WebApi };

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.WebApi;

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("下拉框的CSS选择器路径，随机选择一个选项")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数")]
        [DisplayName("保存到变量")]
        [Description("将随机选中的选项文本保存到指定变量，如：[临时变量1]，留空则不保存")]
        [VariableEditor]
        public string 保存到变量 { get; set; } = "";

        public WebAction.实体类.数据输入.输入后触发事件类型 触发事件 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        /// <summary>
        /// An empty variable gives "随机下拉", and "[临时变量1]" gives "随机下拉 →[临时变量1]".
        /// </summary>
        public override string 获取数据摘要() => string.IsNullOrEmpty(保存到变量) ? "随机下拉" : $"随机下拉 →{保存到变量}";
    }
}
