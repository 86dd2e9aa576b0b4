/*
 * Declares one setting that chooses which key event follows input, edited through 枚举中文转换器.
 */
using System.ComponentModel;
using WebAction.实体类.数据输入;

namespace WebAction.实体类
{
    /// <summary>
    /// 标记接口：输入后触发事件类型
    /// </summary>
    public interface I支持触发事件
    {
        [Category("触发事件")]
        [DisplayName("触发事件")]
        [Description("输入完成后触发的事件。推荐：Enter键、Tab键、Enter+Tab。注意：Space/Backspace/Delete 会修改输入内容")]
        [TypeConverter(typeof(枚举中文转换器))]
        输入后触发事件类型 触发事件 { get; set; }
    }
}
