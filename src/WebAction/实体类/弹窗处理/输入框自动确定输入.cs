/*
 * A 弹窗处理 action restricted to WebApi execution that carries one required text parameter, 输入内容,
 * which is also what its data summary shows.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace WebAction.实体类.弹窗处理
{
    public class 输入框自动确定输入 : 动作基类
    {
        public override string 动作类型 => "输入框自动确定输入";
        public override string 动作分类 => "弹窗处理";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.WebApi };
        [ReadOnly(true)] public override 执行方式 执行方式 { get; set; } = 执行方式.WebApi;

        /// <summary>
        /// Returns 输入内容 as stored, so a new action's summary is an empty string, not null.
        /// </summary>
        public override string 获取数据摘要() => 输入内容;

        [WebAction.右键菜单.TagEditor, Category("动作参数"), 必填, DisplayName("输入内容")]
        [Description("在弹窗输入框中填入的内容后点击确定，支持标签插值")]
        public string 输入内容 { get; set; } = "";
    }
}
