/*
 * Sends synthetic mouse input to a page through the DevTools Input domain: a click as move, press
 * and release, a bare move for hover, and a wheel scroll, each followed by an optional delay.
 */
namespace 网页自动化助手.动作.CDP触发事件
{
    using CefSharp.DevTools;
    using CefSharp.DevTools.Input;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// 鼠标事件触发器，坐标为视口内的 CSS 像素
    /// </summary>
    public static class 鼠标事件
    {
        private static readonly Random _rng = new();

        /// <summary>
        /// 移动 → 按下 → 抬起，落点在 (x, y) 周围 ±randomRange 像素内随机偏移，像真人点击
        /// </summary>
        public static async Task 触发真实点击事件序列(DevToolsClient devToolsClient, double x, double y, int randomRange = 3, int delayMs = 30)
        {
            if (randomRange > 0)
            {
                // Next's upper bound is exclusive, so randomRange 3 adds a whole-number offset
                // from -3 to 3 on each axis; 0 or less disables the jitter.
                x += _rng.Next(-randomRange, randomRange + 1);
                y += _rng.Next(-randomRange, randomRange + 1);
            }
            // Press and release use the same jittered point after the move, so the page sees the
            // hover before the click.
            await 触发鼠标移动事件(devToolsClient, x, y, delayMs);
            await devToolsClient.Input.DispatchMouseEventAsync(DispatchMouseEventType.MousePressed, x, y,
                button: MouseButton.Left, clickCount: 1).ConfigureAwait(false);
            if (delayMs > 0) await Task.Delay(delayMs).ConfigureAwait(false);
            await devToolsClient.Input.DispatchMouseEventAsync(DispatchMouseEventType.MouseReleased, x, y,
                button: MouseButton.Left, clickCount: 1).ConfigureAwait(false);
        }

        /// <summary>鼠标移到 (x, y)，触发 mouseover / mouseenter（悬停）</summary>
        public static async Task 触发鼠标移动事件(DevToolsClient devToolsClient, double x, double y, int delayMs = 30)
        {
            await devToolsClient.Input.DispatchMouseEventAsync(DispatchMouseEventType.MouseMoved, x, y,
                button: MouseButton.None).ConfigureAwait(false);
            if (delayMs > 0) await Task.Delay(delayMs).ConfigureAwait(false);
        }

        /// <summary>在 (x, y) 处滚动滚轮，deltaY 为正向下</summary>
        public static async Task 触发滚轮事件(DevToolsClient devToolsClient, double x, double y, double deltaY, int delayMs = 30)
        {
            // Only vertical scrolling is sent; deltaX is fixed at 0.
            await devToolsClient.Input.DispatchMouseEventAsync(DispatchMouseEventType.MouseWheel, x, y,
                deltaX: 0, deltaY: deltaY).ConfigureAwait(false);
            if (delayMs > 0) await Task.Delay(delayMs).ConfigureAwait(false);
        }
    }
}
