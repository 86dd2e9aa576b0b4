/*
 * Drives focus changes through the DevTools protocol. Focus is set directly on a node by its id,
 * while blur is produced by a Tab key press so that the browser moves focus away by itself.
 */
namespace 网页自动化助手.动作.CDP触发事件
{
    using CefSharp;
    using CefSharp.DevTools;
    using CefSharp.DevTools.Input;
    using System.Threading.Tasks;
    using System;

    /// <summary>
    /// DOM 相关事件触发器
    /// </summary>
    public static class DOM事件
    {
        /// <summary>
        /// 对指定节点执行 Focus（聚焦）事件
        /// </summary>
        public static async Task 触发Focus事件(DevToolsClient devToolsClient, int nodeId)
        {
            // Gives the node focus without any key or mouse input; nodeId must belong to this
            // client's current DOM document.
            await devToolsClient.DOM.FocusAsync(nodeId: nodeId).ConfigureAwait(false);
        }

        /// <summary>
        /// 触发 Blur（离开焦点）事件
        /// 通过模拟 Tab 键离开当前焦点
        /// </summary>
        public static async Task 触发Blur事件(DevToolsClient devToolsClient, int delayMs = 30)
        {
            // Tab 键模拟
            await devToolsClient.Input.DispatchKeyEventAsync(type: DispatchKeyEventType.KeyDown,
               windowsVirtualKeyCode: 9, code: "Tab", key: "Tab").ConfigureAwait(false);
            // A zero or negative delayMs sends the key up straight after the key down.
            if (delayMs > 0) await Task.Delay(delayMs).ConfigureAwait(false);
            await devToolsClient.Input.DispatchKeyEventAsync(type: DispatchKeyEventType.KeyUp,
                windowsVirtualKeyCode: 9, code: "Tab", key: "Tab").ConfigureAwait(false);
        }
    }
}
