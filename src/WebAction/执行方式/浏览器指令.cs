/*
 * Plain data holder for one browser command; its strings default to "", and the obsolete 触发Enter键
 * flag is replaced by 触发事件类型.
 */
using System;
using CefSharp.WinForms;
using WebAction.实体类.数据输入;

namespace WebAction.执行方式
{
    /// <summary>
    /// 浏览器操作指令（从 WebApi类 中提取）
    /// 只被 浏览器执行器 使用
    /// </summary>
    public class 浏览器指令
    {
        public string 动作类型 { get; set; } = "";
        public string 元素路径 { get; set; } = "";
        public string 数据值 { get; set; } = "";
        public string 附加参数 { get; set; } = "";
        public string 执行类型 { get; set; } = "";

        [Obsolete("请使用 触发事件类型 属性")]
        public bool 触发Enter键 { get; set; }
        public 输入后触发事件类型 触发事件类型 { get; set; }
    }
}
