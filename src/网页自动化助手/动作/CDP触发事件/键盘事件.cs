namespace 网页自动化助手.动作.CDP触发事件
{
    using CefSharp.DevTools;
    using CefSharp.DevTools.Input;
    using System.Threading.Tasks;

    /// <summary>
    /// 键盘事件触发器：按下 → 间隔 → 抬起，事件发往当前拥有焦点的元素
    /// </summary>
    public static class 键盘事件
    {
        /// <summary>
        /// Sends one key. A key with text (Enter, Space) goes down as KeyDown so the page also gets
        /// the character; the rest go down as RawKeyDown, which runs the editing command (delete,
        /// select all) without inserting anything.
        /// </summary>
        static async Task 按键(DevToolsClient client, int 键码, string code, string key, string text = null, int modifiers = 0, int delayMs = 30)
        {
            await client.Input.DispatchKeyEventAsync(type: text == null ? DispatchKeyEventType.RawKeyDown : DispatchKeyEventType.KeyDown,
                modifiers: modifiers, text: text, code: code, key: key, windowsVirtualKeyCode: 键码).ConfigureAwait(false);
            if (delayMs > 0) await Task.Delay(delayMs).ConfigureAwait(false);
            await client.Input.DispatchKeyEventAsync(type: DispatchKeyEventType.KeyUp,
                modifiers: modifiers, code: code, key: key, windowsVirtualKeyCode: 键码).ConfigureAwait(false);
        }

        public static Task 触发Enter键事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 13, "Enter", "Enter", "\r", 0, delayMs);
        public static Task 触发Tab键事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 9, "Tab", "Tab", null, 0, delayMs);
        public static Task 触发Space键事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 32, "Space", " ", " ", 0, delayMs);
        public static Task 触发Backspace键事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 8, "Backspace", "Backspace", null, 0, delayMs);
        public static Task 触发Escape键事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 27, "Escape", "Escape", null, 0, delayMs);
        public static Task 触发Delete键事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 46, "Delete", "Delete", null, 0, delayMs);

        /// <summary>Ctrl+A（modifiers 2 = Ctrl）</summary>
        public static Task 触发CtrlA全选事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 65, "KeyA", "a", null, 2, delayMs);

        /// <summary>Ctrl+End：光标移到内容末尾</summary>
        public static Task 触发CtrlEnd事件(DevToolsClient devToolsClient, int delayMs = 30) => 按键(devToolsClient, 35, "End", "End", null, 2, delayMs);
    }
}
