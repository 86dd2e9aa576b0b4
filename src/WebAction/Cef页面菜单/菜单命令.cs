/*
 * Describes one context-menu command: an action type name, or a reserved key when 是系统命令 is set,
 * plus the add mode and optional values prefilled by property name.
 */
using System.Collections.Generic;
using WebAction.实体类;

namespace WebAction.Cef页面菜单
{
    public class 菜单命令
    {
        public string 动作类型 { get; set; } = "";
        public 添加模式 模式 { get; set; }
        /// <summary>是否为内置系统命令（查看源码/切图等，不在动作定义表管理）</summary>
        public bool 是系统命令 { get; set; }
        /// <summary>预填参数（如文本输入需要同时预填选择器和文本值）</summary>
        public Dictionary<string, object> 预填参数 { get; set; }
    }

    /// <summary>菜单动作的添加方式：一键写入当前项目，或打开动作编辑窗口</summary>
    public enum 添加模式
    {
        一键添加,
        打开编辑器
    }
}
