/*
 * Conditions a wait step polls for, labelled for display by Description; most require N
 * consecutive passes.
 */
using System.ComponentModel;
using WebAction.数据处理;
using WebAction.标签变数据;
using WebAction.选择器;
using Newtonsoft.Json.Linq;

namespace WebAction.实体类;

public enum 等待模式
{
    /// <summary>
    /// Only this mode's label says a timeout lets execution continue; the others fail on timeout.
    /// </summary>
    [Description("内容稳定 — 等内容变化后再等连续N次相同（原有逻辑，超时强制放行）")]
    内容稳定 = 0,
    [Description("元素出现 — 轮询直到元素存在于DOM中（超时触发失败）")]
    元素出现 = 1,
    [Description("元素消失 — 轮询直到元素从DOM中消失（超时触发失败）")]
    元素消失 = 2,
    [Description("内容等于 — 读取内容 == 期望值，连续N次通过（超时触发失败）")]
    内容等于 = 3,
    [Description("内容包含 — 读取内容包含期望值，连续N次通过（超时触发失败）")]
    内容包含 = 4,
    [Description("内容不等于 — 读取内容 != 初始值即通过，连续N次（超时触发失败）")]
    内容不等于 = 5,
    [Description("元素可见 — 元素存在且可见，连续N次通过（超时触发失败）")]
    元素可见 = 6,
    [Description("元素不可见 — 元素存在但不可见，连续N次通过（超时触发失败）")]
    元素不可见 = 7
}
