/*
 * Defines two integer-backed enums with Description text: how an element is located, by element
 * path or screenshot match, and what happens when a step fails.
 */
using System.ComponentModel;

namespace WebAction.实体类
{
    /// <summary>定位与捕获方式</summary>
    public enum 定位方式
    {
        /// <summary>通过元素路径定位</summary>
        [Description("元素路径")] 元素路径 = 0,

        /// <summary>通过截图匹配定位</summary>
        [Description("截图匹配")] 截图匹配 = 1
    }

    /// <summary>失败处理方式</summary>
    public enum 失败处理方式
    {
        [Description("继续执行")] 继续执行 = 0,
        [Description("停止流程")] 停止流程 = 1,
        [Description("跳转到序号")] 跳转到序号 = 2
    }
}
