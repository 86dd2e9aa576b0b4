/*
 * Builds multi-step input sequences from the DOM, keyboard and mouse helpers, awaiting each step
 * before starting the next so the page receives events in order. The selector-based methods share
 * one pattern: fetch the document root, look up the node matching a CSS selector under it, focus
 * that node, then send a single key so the key lands on the chosen element. The other methods act
 * on whatever already has focus, or on a screen point.
 */
namespace 网页自动化助手.动作.CDP触发事件
{
    using CefSharp.DevTools;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// 封装完整的 DOM/键盘/鼠标/文本输入事件序列，
    /// 统一调用 CDP 以触发网页事件监听器。
    /// </summary>
    public static class 组合事件序列
    {
        /// <summary>
        /// 完整输入事件序列（focus → Enter（可选） → blur（可选））
        /// </summary>
        public static async Task 触发完整输入事件序列(DevToolsClient devToolsClient, int nodeId, bool triggerBlur = true, bool triggerEnter = false, int delayMs = 30)
        {
            // focus
            await DOM事件.触发Focus事件(devToolsClient, nodeId);
            // Unlike the Tab-based blur, there is no guard here, so delayMs must be zero or
            // positive. Task.Delay rejects negative values except -1, which waits forever.
            await Task.Delay(delayMs).ConfigureAwait(false);

            // Enter（可选）
            if (triggerEnter)
                await 键盘事件.触发Enter键事件(devToolsClient, delayMs);

            // blur
            if (triggerBlur)
                await DOM事件.触发Blur事件(devToolsClient, delayMs);
        }

        /// <summary>
        /// 清空输入框内容（全选 → Backspace）
        /// </summary>
        public static async Task 清空输入框(DevToolsClient devToolsClient, int delayMs = 30)
        {
            // Neither step focuses anything, so the caller must focus the field first. Ctrl+A
            // selects its whole content and the Backspace that follows removes that selection;
            // swapping the two would not clear the field.
            await 键盘事件.触发CtrlA全选事件(devToolsClient, delayMs);
            await 键盘事件.触发Backspace键事件(devToolsClient, delayMs);
        }

        /// <summary>
        /// 鼠标真实点击事件序列
        /// </summary>
        public static async Task 触发真实点击事件序列(DevToolsClient devToolsClient, double x, double y, int randomRange = 3, int delayMs = 30)
        {
            // Forwards every argument unchanged, so this method adds no behaviour of its own.
            await 鼠标事件.触发真实点击事件序列(devToolsClient, x, y, randomRange, delayMs);
        }

        /// <summary>
        /// 在指定元素上触发 Enter
        /// </summary>
        public static async Task 在元素上触发Enter键(DevToolsClient devToolsClient, string cssSelector, int delayMs = 30)
        {
            // The root node id is the starting point for the selector lookup, and it is fetched
            // anew on every call.
            var docRes = await devToolsClient.DOM.GetDocumentAsync().ConfigureAwait(false);
            var nodeId = await MyChrom.Tool.ScriptLogic.DevToolHelper.FindNodeIdBySelector(devToolsClient,docRes.Root.NodeId, cssSelector).ConfigureAwait(false);
            // A selector that matches nothing yields null, and the method throws before any event
            // is sent, with the selector in the message.
            if (nodeId == null) throw new Exception("未找到元素：" + cssSelector);

            // Key events go to whichever element holds focus, so focusing first is what makes the
            // key press land on this node.
            await DOM事件.触发Focus事件(devToolsClient, nodeId.Value);
            await 键盘事件.触发Enter键事件(devToolsClient, delayMs);
        }
        /// <summary>
        /// 在指定元素上触发 Tab
        /// </summary>
        public static async Task 在元素上触发Tab键(DevToolsClient devToolsClient, string cssSelector, int delayMs = 30)
        {
            var docRes = await devToolsClient.DOM.GetDocumentAsync().ConfigureAwait(false);
            var nodeId = await MyChrom.Tool.ScriptLogic.DevToolHelper.FindNodeIdBySelector(devToolsClient,docRes.Root.NodeId, cssSelector).ConfigureAwait(false);
            if (nodeId == null) throw new Exception("未找到元素：" + cssSelector);

            await DOM事件.触发Focus事件(devToolsClient, nodeId.Value);
            // A Tab after focusing sends focus onward from this node, the same key press that
            // 触发Blur事件 uses to leave a field.
            await 键盘事件.触发Tab键事件(devToolsClient, delayMs);
        }

        /// <summary>
        /// 在指定元素上触发 Space
        /// </summary>
        public static async Task 在元素上触发Space键(DevToolsClient devToolsClient, string cssSelector, int delayMs = 30)
        {
            var docRes = await devToolsClient.DOM.GetDocumentAsync().ConfigureAwait(false);
            var nodeId = await MyChrom.Tool.ScriptLogic.DevToolHelper.FindNodeIdBySelector(devToolsClient,docRes.Root.NodeId, cssSelector).ConfigureAwait(false);
            if (nodeId == null) throw new Exception("未找到元素：" + cssSelector);

            // Uses the same lookup and focus steps as the Enter method; only the key sent
            // afterwards differs.
            await DOM事件.触发Focus事件(devToolsClient, nodeId.Value);
            await 键盘事件.触发Space键事件(devToolsClient, delayMs);
        }

        /// <summary>
        /// 在指定元素上触发 Backspace
        /// </summary>
        public static async Task 在元素上触发Backspace键(DevToolsClient devToolsClient, string cssSelector, int delayMs = 30)
        {
            var docRes = await devToolsClient.DOM.GetDocumentAsync().ConfigureAwait(false);
            var nodeId = await MyChrom.Tool.ScriptLogic.DevToolHelper.FindNodeIdBySelector(devToolsClient,docRes.Root.NodeId, cssSelector).ConfigureAwait(false);
            if (nodeId == null) throw new Exception("未找到元素：" + cssSelector);

            await DOM事件.触发Focus事件(devToolsClient, nodeId.Value);
            await 键盘事件.触发Backspace键事件(devToolsClient, delayMs);
        }

        /// <summary>
        /// 在指定元素上触发 Escape
        /// </summary>
        public static async Task 在元素上触发Escape键(DevToolsClient devToolsClient, string cssSelector, int delayMs = 30)
        {
            var docRes = await devToolsClient.DOM.GetDocumentAsync().ConfigureAwait(false);
            var nodeId = await MyChrom.Tool.ScriptLogic.DevToolHelper.FindNodeIdBySelector(devToolsClient,docRes.Root.NodeId, cssSelector).ConfigureAwait(false);
            if (nodeId == null) throw new Exception("未找到元素：" + cssSelector);

            // Escape is likewise sent to the node that was just focused.
            await DOM事件.触发Focus事件(devToolsClient, nodeId.Value);
            await 键盘事件.触发Escape键事件(devToolsClient, delayMs);
        }

        /// <summary>
        /// 在指定元素上触发 Delete
        /// </summary>
        public static async Task 在元素上触发Delete键(DevToolsClient devToolsClient, string cssSelector, int delayMs = 30)
        {
            var docRes = await devToolsClient.DOM.GetDocumentAsync().ConfigureAwait(false);
            var nodeId = await MyChrom.Tool.ScriptLogic.DevToolHelper.FindNodeIdBySelector(devToolsClient,docRes.Root.NodeId, cssSelector).ConfigureAwait(false);
            if (nodeId == null) throw new Exception("未找到元素：" + cssSelector);

            // Delete likewise goes to the node focused on the line above.
            await DOM事件.触发Focus事件(devToolsClient, nodeId.Value);
            await 键盘事件.触发Delete键事件(devToolsClient, delayMs);
        }

    }
}
