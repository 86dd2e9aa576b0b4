/*
 * Keys that may be sent after input is entered, labelled for display by Description; 0 sends
 * nothing.
 */
using System.ComponentModel;
using WebAction.数据处理;
using WebAction.标签变数据;
using WebAction.选择器;
using Newtonsoft.Json.Linq;

namespace WebAction.实体类.数据输入;

/// <summary>输入后触发的事件类型</summary>
public enum 输入后触发事件类型
{
    [Description("不触发")]
    不触发 = 0,
    [Description("Enter键（提交表单、搜索）")]
    Enter键 = 1,
    [Description("Tab键（触发失焦校验）")]
    Tab键 = 2,
    /// <summary>
    /// Per their labels, Space, Backspace and Delete also change the field's content.
    /// </summary>
    [Description("Space键（⚠️ 会插入空格，适合复选框/按钮）")]
    Space键 = 3,
    [Description("Backspace键（⚠️ 会删除最后一个字符）")]
    Backspace键 = 4,
    [Description("Escape键（取消操作、关闭弹窗）")]
    Escape键 = 5,
    [Description("Delete键（⚠️ 会删除内容）")]
    Delete键 = 6,
    [Description("Enter+Tab（提交并失焦）")]
    Enter加Tab = 7,
}
