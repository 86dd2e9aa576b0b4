/*
 * Defines one set of wait-for-condition settings in I等待稳定基础 and redeclares it twice with new, once
 * for the after-execution group and once for the before-execution group, each with its own
 * category and display text. A class implementing both groups with ordinary public properties
 * binds every same-named member of all three interfaces to one property, so the two groups then
 * share values. Separate before and after values need explicit interface implementation.
 */
using System.ComponentModel;
using WebAction.实体类;

namespace WebAction.实体类
{
    /// <summary>
    /// 标记接口：支持等待稳定功能
    /// </summary>
    public interface I等待稳定基础
    {
        /// <summary>
        /// These base members carry no attributes. Code typed against I等待稳定基础 reads whichever group
        /// the object is accessed through, or the shared property if the class implements the
        /// members implicitly.
        /// </summary>
        bool 启用等待稳定 { get; set; }
        等待模式 等待模式 { get; set; }
        string 期望内容 { get; set; }
        string 等待稳定元素路径 { get; set; }
        int 等待稳定间隔ms { get; set; }
        int 等待稳定次数 { get; set; }
        int 等待稳定超时ms { get; set; }
    }

    /// <summary>
    /// 可见属性接口：暴露属性给属性面板编辑
    /// </summary>
    public interface I支持执行后等待 : I等待稳定基础
    {
        [Category("执行后等待"), DisplayName("启用执行后等待")]
        [Description("执行成功后等待指定条件满足，适用于点击后等弹框出现/页面恢复")]
        new bool 启用等待稳定 { get; set; }

        [Category("执行后等待"), DisplayName("等待模式")]
        [Description("选择等待的判定方式：内容稳定/元素出现/元素消失/内容等于/内容包含/内容不等于/元素可见/元素不可见")]
        [TypeConverter(typeof(枚举中文转换器))]
        new 等待模式 等待模式 { get; set; }

        [Category("执行后等待"), DisplayName("期望内容")]
        [Description("等待模式为[内容等于/包含/不等于]时填写，其他模式忽略此字段")]
        new string 期望内容 { get; set; }

        [Category("执行后等待"), DisplayName("监控元素路径")]
        [Description("要监控的元素CSS选择器，留空则使用动作本身的元素路径")]
        new string 等待稳定元素路径 { get; set; }

        [Category("执行后等待"), DisplayName("检测间隔(ms)")]
        [Description("每隔多少毫秒检测一次，默认500ms")]
        new int 等待稳定间隔ms { get; set; }

        /// <summary>
        /// Counts consecutive polls that must meet the condition. With a 500 ms interval and a
        /// count of 2, the condition must still hold one poll later before the wait passes.
        /// </summary>
        [Category("执行后等待"), DisplayName("判定次数")]
        [Description("连续多少次满足条件才通过，默认2次（防止闪现误触发）")]
        new int 等待稳定次数 { get; set; }

        [Category("执行后等待"), DisplayName("最大等待(ms)")]
        [Description("超过此时间仍未满足条件：内容稳定模式强制放行，其他模式触发失败处理，默认60000ms")]
        new int 等待稳定超时ms { get; set; }
    }

    /// <summary>
    /// 可见属性接口：执行前等待，与 I支持执行后等待 同一组属性，只是分类不同
    /// </summary>
    public interface I支持执行前等待 : I等待稳定基础
    {
        /// <summary>
        /// Mirrors the after-execution members one for one, so a change to either group's member
        /// list or attributes has to be repeated in the other to keep them alike.
        /// </summary>
        [Category("执行前等待"), DisplayName("启用执行前等待")]
        [Description("执行前先等待指定条件满足，适用于获取数据前等AI输出完毕")]
        new bool 启用等待稳定 { get; set; }

        [Category("执行前等待"), DisplayName("等待模式")]
        [Description("选择等待的判定方式：内容稳定/元素出现/元素消失/内容等于/内容包含/内容不等于/元素可见/元素不可见")]
        [TypeConverter(typeof(枚举中文转换器))]
        new 等待模式 等待模式 { get; set; }

        [Category("执行前等待"), DisplayName("期望内容")]
        [Description("等待模式为[内容等于/包含/不等于]时填写，其他模式忽略此字段")]
        new string 期望内容 { get; set; }

        [Category("执行前等待"), DisplayName("监控元素路径")]
        [Description("要监控的元素CSS选择器，留空则使用动作本身的元素路径")]
        new string 等待稳定元素路径 { get; set; }

        [Category("执行前等待"), DisplayName("检测间隔(ms)")]
        [Description("每隔多少毫秒检测一次，默认500ms")]
        new int 等待稳定间隔ms { get; set; }

        [Category("执行前等待"), DisplayName("判定次数")]
        [Description("连续多少次满足条件才通过，默认2次")]
        new int 等待稳定次数 { get; set; }

        [Category("执行前等待"), DisplayName("最大等待(ms)")]
        [Description("超过此时间仍未满足条件：内容稳定模式强制执行，其他模式触发失败处理，默认60000ms")]
        new int 等待稳定超时ms { get; set; }
    }
}
