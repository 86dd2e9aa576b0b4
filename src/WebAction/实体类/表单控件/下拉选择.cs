/*
 * 下拉选择 configures choosing a dropdown option by its value or displayed text. It is WebApi-only,
 * carries an after-input trigger event, and uses the path and option as its summaries.
 */
using System.ComponentModel;
using WebAction.ActionForm;
using WebAction.数据处理;

namespace WebAction.实体类.表单控件
{
    public class 下拉选择 : 动作基类, I支持触发事件
    {
        public override string 动作类型 => "下拉选择";
        public override string 动作分类 => "表单控件";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.WebApi };

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.WebApi;

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("下拉框的CSS选择器路径")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数")]
        [必填]
        [DisplayName("选项值或文本")]
        [Description("要选择的选项值（value）或显示文本，支持标签插值")]
        [WebAction.右键菜单.TagEditor]
        public string 选项值 { get; set; } = "";

        /// <summary>
        /// Borrows the trigger enum from the data-input namespace; a new action starts at the
        /// enum's zero value.
        /// </summary>
        public WebAction.实体类.数据输入.输入后触发事件类型 触发事件 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 选项值;
    }
}
