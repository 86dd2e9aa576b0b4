/*
 * Runs a web action by getting a JavaScript snippet for it, evaluating that snippet in the
 * browser's main frame and reading back a success/data/msg result. 执行 gets the element path, value
 * and extra argument from 动作适配器 and passes them to Selector_WebApi to build the script. It fails
 * on a missing browser, a missing script, a null frame, a JS error or a false success flag, and
 * turns exceptions into failures. Only after the script succeeds does 处理触发事件 optionally focus the
 * element through DevTools and send keys.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.DevTools;
using CefSharp.WinForms;
using MyChrom.Tool.ScriptLogic;
using WebAction.实体类;
using WebAction.实体类.数据输入;
using 网页自动化助手.动作.CDP触发事件;

namespace WebAction.执行方式.执行器
{
    public class WebApi执行器 : I动作执行器
    {
        public async Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx)
        {
            if (ctx.浏览器 == null)
                return 执行结果.Fail("浏览器实例为空");

            try
            {
                var (元素路径, 值, 额外) = 动作适配器.提取参数(动作, ctx.标签上下文);

                string jsCode = Selector_WebApi.GetMethod(动作.动作类型, 元素路径, 值, 额外);
                // For action types it has not implemented, the selector returns a fixed message
                // instead of a script, so that message is treated the same as an empty script.
                if (string.IsNullOrEmpty(jsCode) || jsCode == "没有对这个命令进行实现！")
                    return 执行结果.Fail($"WebApi 未实现动作：{动作.动作类型}");

                var frame = ctx.浏览器.GetBrowser()?.MainFrame;
                if (frame == null)
                    return 执行结果.Fail("MainFrame 为空");

                var response = await frame.EvaluateScriptAsync(jsCode);

                // A null response passes this check and ends up as an empty return value.
                if (response != null && !response.Success)
                    return 执行结果.Fail($"JS执行错误：{response.Message}");

                // 提取 success/data/msg 字段（选择器脚本返回标准格式）
                string 返回值 = "";
                if (response?.Result is IDictionary<string, object> d)
                {
                    d.TryGetValue("success", out object sOk);
                    d.TryGetValue("data", out object sData);
                    d.TryGetValue("msg", out object sMsg);
                    // A success value that is not a bool is parsed from its text, and a missing
                    // one reads as "false", so a dictionary without success fails with msg.
                    bool ok = sOk is bool b ? b : Convert.ToBoolean(sOk?.ToString() ?? "false");
                    返回值 = sData?.ToString() ?? "";
                    string msg = sMsg?.ToString() ?? "";
                    if (!ok) return 执行结果.Fail(msg);
                }
                else
                {
                    // Results that are not dictionaries, such as plain strings or numbers, are
                    // returned as their ToString text.
                    返回值 = response?.Result?.ToString() ?? "";
                }

                // 触发事件处理
                await 处理触发事件(动作, 元素路径, ctx);

                var result = 执行结果.OK(返回值);
                result.执行方式标签 = "JS";
                return result;
            }
            catch (Exception ex)
            {
                return 执行结果.Fail($"WebApi 异常：{ex.Message}");
            }
        }

        /// <summary>
        /// Errors here are swallowed by the empty catch, so a failed focus or key event never
        /// changes the action's result.
        /// </summary>
        private static async Task 处理触发事件(动作基类 动作, string 元素路径, 执行上下文 ctx)
        {
            if (!(动作 is I支持触发事件 触发动作))
                return;

            var 触发事件 = 触发动作.触发事件;
            if (触发事件 == 输入后触发事件类型.不触发)
                return;

            var devTools = ctx.浏览器?.GetDevToolsClient();
            if (devTools == null) return;
            try
            {
                int? nodeId = null;

                // The coordinate-based typing action skips the selector lookup and focus, so its
                // keys go to whatever element has focus now.
                if (动作.动作类型 != "根据网页坐标逐字输入")
                {
                    var doc = await devTools.DOM.GetDocumentAsync().ConfigureAwait(false);
                    nodeId = await MyChrom.Tool.ScriptLogic.DevToolHelper.FindNodeIdBySelector(
                        devTools, doc.Root.NodeId, 元素路径).ConfigureAwait(false);
                    // If the selector matches no node, the key is still sent to the current focus.
                    if (nodeId.HasValue)
                        await devTools.DOM.FocusAsync(nodeId.Value).ConfigureAwait(false);
                }

                await Task.Delay(30).ConfigureAwait(false);

                switch (触发事件)
                {
                    case 输入后触发事件类型.Enter键:
                        await 键盘事件.触发Enter键事件(devTools, 30); break;
                    case 输入后触发事件类型.Tab键:
                        await 键盘事件.触发Tab键事件(devTools, 30); break;
                    case 输入后触发事件类型.Space键:
                        await 键盘事件.触发Space键事件(devTools, 30); break;
                    case 输入后触发事件类型.Backspace键:
                        await 键盘事件.触发Backspace键事件(devTools, 30); break;
                    case 输入后触发事件类型.Escape键:
                        await 键盘事件.触发Escape键事件(devTools, 30); break;
                    case 输入后触发事件类型.Delete键:
                        await 键盘事件.触发Delete键事件(devTools, 30); break;
                    // Sends Enter, waits 30 ms, then sends Tab.
                    case 输入后触发事件类型.Enter加Tab:
                        await 键盘事件.触发Enter键事件(devTools, 30);
                        await Task.Delay(30).ConfigureAwait(false);
                        await 键盘事件.触发Tab键事件(devTools, 30); break;
                }
            }
            catch { }
        }
    }
}
