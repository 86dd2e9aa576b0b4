namespace 网页自动化助手.动作.CDP触发事件
{
    using CefSharp;
    using CefSharp.DevTools;
    using CefSharp.DevTools.DOM;
    using CefSharp.DevTools.Input;
    using System;
    using System.Threading.Tasks;

    public static class 文本输入事件
    {
        /// <summary>
        /// One shared generator, so calls made close together do not draw the same delay sequence;
        /// Random is not thread-safe, so it is drawn from under a lock.
        /// </summary>
        private static readonly Random _rng = new();

        /// <summary>
        /// 一次性插入文本（简单）
        /// </summary>
        public static async Task 插入文本(DevToolsClient devToolsClient, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            await devToolsClient.Input.InsertTextAsync(text).ConfigureAwait(false);
        }

        /// <summary>
        /// 逐字符随机延时输入（模拟人类键入）
        /// </summary>
        public static async Task 逐字符输入文本(DevToolsClient devToolsClient, string text, int minDelayMs = 30, int maxDelayMs = 80)
        {
            if (string.IsNullOrEmpty(text)) return;
            foreach (var ch in text)
            {
                // Each char is one UTF-16 unit, so a surrogate pair is sent as two separate
                // inserts.
                await devToolsClient.Input.InsertTextAsync(ch.ToString()).ConfigureAwait(false);
                if (maxDelayMs > 0)
                {
                    // maxDelayMs is inclusive. With 30 and 80 the delay is 30 + Next(51), so 30 to
                    // 80 ms. If min exceeds max by more than one, Next gets a negative argument
                    // and throws.
                    int delay;
                    lock (_rng) delay = minDelayMs + _rng.Next(maxDelayMs - minDelayMs + 1);
                    await Task.Delay(delay).ConfigureAwait(false);
                }
            }
        }
    }
}
