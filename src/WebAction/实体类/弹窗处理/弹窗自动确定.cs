/*
 * A parameterless 弹窗处理 action that supports WebApi execution only; its 执行方式 is read-only in the
 * grid and defaults to WebApi.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace WebAction.实体类.弹窗处理
{
    public class 弹窗自动确定 : 动作基类
    {
        public override string 动作类型 => "弹窗自动确定";
        public override string 动作分类 => "弹窗处理";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.WebApi };
        [ReadOnly(true)] public override 执行方式 执行方式 { get; set; } = 执行方式.WebApi;

    }
}
