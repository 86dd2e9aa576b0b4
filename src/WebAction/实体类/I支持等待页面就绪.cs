/*
 * Declares the settings an action exposes for waiting before it runs. It first waits for page load
 * and initialization within a timeout, then can optionally poll a CSS selector.
 */
using System.ComponentModel;

namespace WebAction.实体类
{
    /// <summary>
    /// 标记接口：执行前等待页面就绪 — 先等浏览器加载完成+环境初始化(注入成功)，再可选等待指定元素出现
    /// </summary>
    public interface I支持等待页面就绪
    {
        [Category("等待页面就绪"), DisplayName("环境初始化超时(ms)")]
        [Description("等待浏览器加载完成 + 页面环境初始化的最大时间，默认30000ms（30秒）。超时则触发失败处理。")]
        int 注入超时ms { get; set; }

        [Category("等待页面就绪"), DisplayName("启用等待页面就绪")]
        [Description("JS注入成功后，继续等待指定元素出现，适用于SPA动态渲染页面。超时则触发失败处理。")]
        bool 启用等待页面就绪 { get; set; }

        [Category("等待页面就绪"), DisplayName("等待元素路径")]
        [Description("页面渲染完成后才会出现的元素CSS选择器，出现即视为页面就绪")]
        string 就绪元素路径 { get; set; }

        [Category("等待页面就绪"), DisplayName("检测间隔(ms)")]
        [Description("每隔多少毫秒检测一次元素是否出现，默认300ms")]
        int 就绪检测间隔ms { get; set; }

        /// <summary>
        /// Counts consecutive polls that see the element. For example, 2 with a 300 ms interval
        /// needs the element present across two polls before passing.
        /// </summary>
        [Category("等待页面就绪"), DisplayName("稳定判定次数")]
        [Description("连续多少次检测到元素存在才放行，默认1次。设为2可防止元素闪现误触发。")]
        int 就绪判定次数 { get; set; }

        [Category("等待页面就绪"), DisplayName("最大等待(ms)")]
        [Description("超过此时间仍未检测到元素则触发失败处理，默认60000ms（60秒）")]
        int 就绪超时ms { get; set; }
    }
}
