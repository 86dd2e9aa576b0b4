/*
 * Runs steps through the DevTools client of the current CefSharp browser. 执行 passes HTTP requests
 * to a shared HTTP执行器 and turns every other step into a 浏览器指令 via 动作适配器. It reads the step's
 * 查找超时ms by reflection and calls 执行指令, which switches on 动作类型. Element work goes through 元素脚本,
 * which wraps a script body as function(el), polls until the selector matches and returns the JSON
 * result; page-wide values use 页面脚本. Click points come from getBoundingClientRect centres or from
 * a screenshot match. Every exception is turned into an 执行结果.Fail message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;
using CefSharp.DevTools;
using CefSharp.DevTools.Page;
using MyChrom.Tool.ScriptLogic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebAction.ActionForm;
using WebAction.实体类;
using WebAction.实体类.数据输入;
using WebAction.实体类.网络请求;
using 网页自动化助手.动作.CDP触发事件;

namespace WebAction.执行方式.执行器
{
    /// <summary>
    /// 浏览器执行器：走 DevTools 协议（CDP）
    /// 鼠标/键盘为真实输入事件（Input.dispatch*），页面读写用 Runtime.evaluate，
    /// 导航/刷新/截图用 Page 域，文件上传用 DOM.setFileInputFiles
    /// </summary>
    public class 浏览器执行器 : I动作执行器
    {
        /// <summary>
        /// Static, so every 浏览器执行器 instance hands HTTP requests to this one executor.
        /// </summary>
        private static readonly HTTP执行器 _HTTP执行器 = new();

        /// <summary>元素找不到（查找超时）</summary>
        private sealed class 未找到元素Exception : Exception
        {
            /// <summary>
            /// Kept apart so 执行 reports a missing element with just this message, without the "CDP
            /// 执行异常" prefix that other failures get.
            /// </summary>
            public 未找到元素Exception(string 路径) : base("未找到元素：" + 路径) { }
        }

        public async Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx)
        {
            // HTTP执行器 itself switches to the browser engine when the request's mode is 浏览器.
            if (动作 is HTTP请求) return await _HTTP执行器.执行(动作, ctx);

            // Checked after the HTTP branch, so HTTP requests still run without a browser.
            if (ctx.浏览器 == null)
                return 执行结果.Fail("浏览器实例为空");

            try
            {
                // The adapter resolves tags through ctx.标签上下文 and returns three strings. The
                // second one doubles as a marker: exactly "__截图匹配__" switches the instruction to
                // screenshot location.
                var (元素路径, 附加数据, HTML标签) = 动作适配器.提取参数(动作, ctx.标签上下文);
                var 指令 = new 浏览器指令
                {
                    动作类型 = 动作.动作类型,
                    元素路径 = 元素路径,
                    数据值 = 附加数据,
                    附加参数 = HTML标签,
                    执行类型 = 附加数据 == "__截图匹配__" ? "截图匹配" : "元素路径",
                    触发事件类型 = (动作 as I支持触发事件)?.触发事件 ?? 输入后触发事件类型.不触发,
                };
                // Read by reflection, so any step with an int 查找超时ms gets its own limit; a step
                // without one, or with a non-int property, gets 5000 ms.
                int 超时 = 动作.GetType().GetProperty("查找超时ms")?.GetValue(动作) as int? ?? 5000;

                string 返回值 = await 执行指令(指令, 动作, 超时, ctx);
                var result = 执行结果.OK(返回值);
                // Marks the result as produced through this CDP path.
                result.执行方式标签 = "CDP";
                return result;
            }
            catch (未找到元素Exception ex) { return 执行结果.Fail(ex.Message); }
            catch (Exception ex) { return 执行结果.Fail("CDP 执行异常：" + ex.Message); }
        }

        private static async Task<string> 执行指令(浏览器指令 指令, 动作基类 动作, int 超时, 执行上下文 ctx)
        {
            var client = ctx.浏览器.GetDevToolsClient();
            string 路径 = 指令.元素路径;

            switch (指令.动作类型)
            {
                // ── 鼠标 ────────────────────────────────────────
                case "点击":
                case "鼠标悬停":
                {
                    // The element variant scrolls the element to the viewport centre first, so the
                    // point lies in the visible viewport when the event is sent.
                    var (x, y) = 指令.执行类型 == "截图匹配"
                        ? await 截图定位(client, 路径, 超时, ctx)
                        : 中心(await 元素脚本(ctx, 路径, 取位置JS(true), 超时));
                    if (指令.动作类型 == "点击") await 鼠标事件.触发真实点击事件序列(client, x, y);
                    else await 鼠标事件.触发鼠标移动事件(client, x, y);
                    return "";
                }

                case "区域图片随机点击":
                case "区域指定HTML标签随机点击":
                {
                    // For random image clicks the tag is fixed to img and nothing is excluded; the
                    // tag variant takes its tag from the third adapter value and its exclusion
                    // list from the data value.
                    string 标签 = 指令.动作类型 == "区域图片随机点击" ? "img" : 指令.附加参数;
                    string 排除 = 指令.动作类型 == "区域图片随机点击" ? "" : 指令.数据值;
                    // Exclusions are a comma list, trimmed and with blanks dropped. A candidate is
                    // skipped when its innerText contains any of them or when it has zero width or
                    // height. For example, "ad, top" skips any element whose text contains "ad" or
                    // "top".
                    var r = await 元素脚本(ctx, 路径, $@"
var ex = {J(排除)}.split(',').map(function(s){{ return s.trim(); }}).filter(Boolean);
var l = Array.prototype.filter.call(el.querySelectorAll({J(标签)}), function(e){{
  var b = e.getBoundingClientRect(), t = e.innerText || '';
  return b.width > 0 && b.height > 0 && !ex.some(function(s){{ return t.indexOf(s) >= 0; }});
}});
if (!l.length) return {{ 空: true }};
var e = l[Math.floor(Math.random() * l.length)];
e.scrollIntoView({{ block: 'center', inline: 'center' }});
var b = e.getBoundingClientRect();
return [b.left + b.width / 2, b.top + b.height / 2, b.width, b.height, e.innerText || ''];", 超时);
                    // The script returns the object {空:true} only when no candidate is left and an
                    // array otherwise, so a JObject means an empty candidate list.
                    if (r is JObject) throw new Exception($"区域内没有可点击的 <{标签}> 元素：{路径}");
                    var (x, y) = 中心(r);
                    await 鼠标事件.触发真实点击事件序列(client, x, y);
                    // The fifth array entry is the clicked element's innerText, which becomes the
                    // step's result.
                    return (string)r[4];
                }

                case "鼠标滚动":
                {
                    int 滚动量 = int.TryParse(指令.数据值, out var n) ? n : 0;
                    // The parameter is "hover" or something else, optionally followed by a comma
                    // and the container selector. Splitting into at most two parts keeps commas
                    // inside the selector, so "hover,.a, .b" gives hover and ".a, .b".
                    var 参数 = 指令.附加参数.Split(new[] { ',' }, 2);
                    bool 悬停 = 参数[0] == "hover";
                    string 容器 = 参数.Length > 1 ? 参数[1] : "";
                    // Computed even when an element path is set; it is only used as the point when
                    // the path is empty.
                    var 视口中心 = 中心(await 页面脚本(ctx, "[innerWidth / 2, innerHeight / 2, 0, 0]"));
                    var 元素点 = string.IsNullOrEmpty(路径) ? 视口中心 : 中心(await 元素脚本(ctx, 路径, 取位置JS(true), 超时));
                    if (悬停) await 鼠标事件.触发鼠标移动事件(client, 元素点.x, 元素点.y);
                    // The container is located without scrolling it, so the wheel lands wherever
                    // its centre currently is.
                    var 滚动点 = string.IsNullOrEmpty(容器) ? 元素点 : 中心(await 元素脚本(ctx, 容器, 取位置JS(false), 超时));
                    await 鼠标事件.触发滚轮事件(client, 滚动点.x, 滚动点.y, 滚动量);
                    return "";
                }

                case "滚动到指定位置":
                    await 元素脚本(ctx, 路径, "el.scrollIntoView({ block: 'center', inline: 'center' }); return 1;", 超时);
                    return "";

                // ── 输入 ────────────────────────────────────────
                case "设置数据":
                case "设置追加数据":
                case "逐字输入":
                {
                    // Focus comes first so the following key and text events go to this element.
                    await 元素脚本(ctx, 路径, "el.scrollIntoView({ block: 'center' }); el.focus(); return 1;", 超时);
                    // Append only moves the caret to the end; set and type-by-character clear the
                    // field first.
                    if (指令.动作类型 == "设置追加数据")
                        await 键盘事件.触发CtrlEnd事件(client);
                    else
                        await 组合事件序列.清空输入框(client);

                    if (指令.动作类型 == "逐字输入")
                    {
                        // 字符间隔ms is read by reflection, with 30 ms when it is missing or not an
                        // int, and passed as both delay arguments.
                        int 间隔 = 动作.GetType().GetProperty("字符间隔ms")?.GetValue(动作) as int? ?? 30;
                        await 文本输入事件.逐字符输入文本(client, 指令.数据值, 间隔, 间隔);
                    }
                    else await 文本输入事件.插入文本(client, 指令.数据值);

                    await 触发事件(client, 指令.触发事件类型);
                    return "";
                }

                // ── 获取 ────────────────────────────────────────
                case "获取数据":
                    // Form fields return their value; other elements return innerText, or an empty
                    // string when that is empty.
                    return (string)await 元素脚本(ctx, 路径,
                        "return /^(INPUT|TEXTAREA|SELECT)$/.test(el.tagName) ? el.value : (el.innerText || '');", 超时);
                case "获取元素文本内容":
                    return (string)await 元素脚本(ctx, 路径, "return el.innerText || '';", 超时);
                case "获取内部HTML":
                    return (string)await 元素脚本(ctx, 路径, "return el.innerHTML;", 超时);
                case "获取外部HTML":
                    return (string)await 元素脚本(ctx, 路径, "return el.outerHTML;", 超时);
                case "获取区链接":
                    // a.href is the absolute URL the browser resolved, so relative links arrive
                    // absolute before 地址列表 filters them.
                    return 地址列表(await 元素脚本(ctx, 路径,
                        "return Array.prototype.map.call(el.querySelectorAll('a[href]'), function(a){ return a.href; });", 超时));
                case "获取区域图片":
                    return 地址列表(await 元素脚本(ctx, 路径,
                        "return Array.prototype.map.call(el.querySelectorAll('img'), function(i){ return i.currentSrc || i.src; });", 超时));

                case "全选获取数据":
                {
                    // Editable fields get a real Ctrl+A; other elements have their contents
                    // selected by a range, since Ctrl+A there would select the whole page.
                    var 可编辑 = await 元素脚本(ctx, 路径, @"
el.scrollIntoView({ block: 'center' });
if (/^(INPUT|TEXTAREA)$/.test(el.tagName) || el.isContentEditable) { el.focus(); return true; }
var r = document.createRange(); r.selectNodeContents(el);
var s = getSelection(); s.removeAllRanges(); s.addRange(r);
return false;", 超时);
                    // For a non-editable element the range already holds the selection, so the
                    // page selection is read with no key press.
                    if (!(bool)可编辑) return (string)await 页面脚本(ctx, "getSelection().toString()");
                    await 键盘事件.触发CtrlA全选事件(client);
                    // Inputs and textareas keep their selection in selectionStart and selectionEnd
                    // rather than in getSelection. For example, "abcdef" fully selected gives 0
                    // and 6 and returns "abcdef".
                    return (string)await 页面脚本(ctx, @"(function(){
var a = document.activeElement;
if (a && /^(INPUT|TEXTAREA)$/.test(a.tagName)) return a.value.substring(a.selectionStart || 0, a.selectionEnd || 0);
return getSelection().toString(); })()");
                }

                case "获取当前URL": return (string)await 页面脚本(ctx, "location.href");
                case "获取页面标题": return (string)await 页面脚本(ctx, "document.title");

                // ── 页面 ────────────────────────────────────────
                case "打开URL":
                case "刷新页面":
                {
                    bool 打开 = 指令.动作类型 == "打开URL";
                    if (打开 && string.IsNullOrWhiteSpace(指令.数据值)) throw new Exception("URL地址为空");
                    // The wait starts before Load or Reload so that a fast load is not missed; its
                    // limit is 30 seconds.
                    var 导航 = ctx.浏览器.WaitForNavigationAsync(timeout: TimeSpan.FromMilliseconds(30000));
                    if (打开) ctx.浏览器.Load(指令.数据值);
                    else await client.Page.ReloadAsync();
                    var 结果 = await 导航;
                    if (结果.ErrorCode != CefErrorCode.None) throw new Exception("页面加载失败：" + 结果.ErrorCode);
                    // Opening returns the URL it loaded, and reloading returns an empty string.
                    return 打开 ? 指令.数据值 : "";
                }

                case "本地上传":
                {
                    // Only the [软件目录] tag is replaced here, with the program's start folder.
                    string 目录 = 指令.数据值.Replace("[软件目录]", Application.StartupPath);
                    // 上传数量 is read by reflection and clamped to at least 1; a missing value, 0 or
                    // -3 all become 1.
                    int 数量 = Math.Max(1, 动作.GetType().GetProperty("上传数量")?.GetValue(动作) as int? ?? 1);
                    // The helper gives null on failure with the reason in 错误, which becomes the
                    // exception message.
                    var 文件 = ImageUploadHelper.准备上传文件(new WebAction.实体类.页面操作.上传实体 { 文件夹 = 目录, 上传数量 = 数量.ToString() }, out var 错误)
                              ?? throw new Exception(错误);

                    // Polls for the element the usual way before the DOM lookup, so a slow page
                    // gets the same wait as the other steps.
                    await 元素脚本(ctx, 路径, "return 1;", 超时);
                    var doc = await client.DOM.GetDocumentAsync();
                    var nodeId = await DevToolHelper.FindNodeIdBySelector(client, doc.Root.NodeId, 路径)
                                 ?? throw new 未找到元素Exception(路径);
                    await client.DOM.SetFileInputFilesAsync(文件, nodeId);
                    // Returns the file names without folders, one per line.
                    return string.Join("\r\n", 文件.Select(Path.GetFileName));
                }
            }
            throw new Exception("浏览器执行器未实现：" + 指令.动作类型);
        }

        // ── 定位 ────────────────────────────────────────────────

        /// <summary>
        /// Script body giving [centre x, centre y, width, height] of el in viewport CSS pixels,
        /// optionally scrolling it into view first.
        /// </summary>
        private static string 取位置JS(bool 滚入视口) =>
            (滚入视口 ? "el.scrollIntoView({ block: 'center', inline: 'center' }); " : "") +
            "var b = el.getBoundingClientRect(); return [b.left + b.width / 2, b.top + b.height / 2, b.width, b.height]";

        /// <summary>
        /// Takes only the x and y entries of the position array; width and height are not used.
        /// </summary>
        private static (double x, double y) 中心(JToken 位置) => ((double)位置[0], (double)位置[1]);

        /// <summary>
        /// Finds the template in a screenshot of the viewport, retrying until the timeout, and
        /// gives its centre in CSS pixels.
        /// </summary>
        private static async Task<(double x, double y)> 截图定位(DevToolsClient client, string base64, int 超时, 执行上下文 ctx)
        {
            // A template that cannot be decoded stops the search before any screenshot is taken.
            using var 模板 = 截图匹配器.FromBase64(base64) ?? throw new Exception("截图数据为空或无效");
            // The screenshot is in device pixels while input events use CSS pixels, hence the
            // division. For example, a match at (300, 200) with a ratio of 1.5 gives the point
            // (200, 133.3).
            double dpr = (double)await 页面脚本(ctx, "window.devicePixelRatio || 1");
            var 截止 = DateTime.UtcNow.AddMilliseconds(超时);
            while (true)
            {
                var shot = await client.Page.CaptureScreenshotAsync(format: CaptureScreenshotFormat.Png);
                using (var ms = new MemoryStream(shot.Data))
                using (var 页面图 = new Bitmap(ms))
                {
                    // 0.85 is the threshold handed to the matcher; a null result means no match in
                    // this screenshot.
                    var p = 截图匹配器.FindBestMatch(页面图, 模板, 0.85, ctx.Log);
                    if (p != null) return (p.Value.X / dpr, p.Value.Y / dpr);
                }
                // The deadline is checked after each attempt, so even a 0 timeout takes one
                // screenshot.
                if (DateTime.UtcNow >= 截止) throw new Exception("截图匹配失败：页面中未找到截图");
                await Task.Delay(300);
            }
        }

        // ── 脚本 ────────────────────────────────────────────────

        private static string J(string s) => JsonConvert.SerializeObject(s ?? "");

        /// <summary>
        /// Runs body as function(el) on the element at 路径 ("selector||index" as DevToolHelper
        /// reads it), polling until the element exists or the timeout passes. The result travels
        /// as JSON, wrapped in an array so that undefined still arrives (as null).
        /// </summary>
        private static async Task<JToken> 元素脚本(执行上下文 ctx, string 路径, string body, int 超时)
        {
            // Checked first, so an empty path gives this message instead of a script error from
            // querySelectorAll on every poll.
            if (string.IsNullOrWhiteSpace(路径)) throw new Exception("元素路径为空");
            var (选择器, 序号) = DevToolHelper.ParseSelectorWithIndex(路径);
            // The selector is JSON-quoted, so quotes inside it cannot break the script. A missing
            // element returns null and a found one returns a JSON string, which is how the loop
            // tells "not there yet" from a result.
            string js = $"(function(){{ var el = document.querySelectorAll({J(选择器)})[{序号 ?? 0}]; if (!el) return null; " +
                        $"return JSON.stringify([(function(el){{ {body}\n }})(el)]); }})()";
            var 截止 = DateTime.UtcNow.AddMilliseconds(超时);
            while (true)
            {
                var r = await 求值(ctx, js);
                // The [0] unwraps the array the script added, so a body returning undefined yields
                // a JSON null token rather than no result.
                if (r != null) return JToken.Parse(r)[0];
                if (DateTime.UtcNow >= 截止) throw new 未找到元素Exception(路径);
                // The loop waits 100 ms between polls, so a 5000 ms limit allows about 50 attempts
                // plus the time each evaluation takes.
                await Task.Delay(100);
            }
        }

        private static async Task<JToken> 页面脚本(执行上下文 ctx, string 表达式)
            => JToken.Parse(await 求值(ctx, $"JSON.stringify({表达式})"));

        private static async Task<string> 求值(执行上下文 ctx, string js)
        {
            var resp = await ctx.浏览器.EvaluateScriptAsync(js);
            // A script error is thrown here, and 执行 turns it into a "CDP 执行异常" failure.
            if (!resp.Success) throw new Exception("JS执行错误：" + resp.Message);
            // Null when the script produced no value, which 元素脚本 relies on to keep polling.
            return resp.Result?.ToString();
        }

        /// <summary>JSON array of the distinct http(s) addresses, in page order.</summary>
        private static string 地址列表(JToken 地址) =>
            JsonConvert.SerializeObject(地址.Values<string>()
                .Where(u => u != null && (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                .Distinct().ToList());

        /// <summary>输入完成后在仍拥有焦点的元素上按键</summary>
        private static async Task 触发事件(DevToolsClient client, 输入后触发事件类型 类型)
        {
            // A value without a case, such as 不触发, presses no key.
            switch (类型)
            {
                case 输入后触发事件类型.Enter键: await 键盘事件.触发Enter键事件(client); break;
                case 输入后触发事件类型.Tab键: await 键盘事件.触发Tab键事件(client); break;
                case 输入后触发事件类型.Space键: await 键盘事件.触发Space键事件(client); break;
                case 输入后触发事件类型.Backspace键: await 键盘事件.触发Backspace键事件(client); break;
                case 输入后触发事件类型.Escape键: await 键盘事件.触发Escape键事件(client); break;
                case 输入后触发事件类型.Delete键: await 键盘事件.触发Delete键事件(client); break;
                case 输入后触发事件类型.Enter加Tab:
                    await 键盘事件.触发Enter键事件(client);
                    // The 30 ms pause keeps Enter and Tab from being sent back to back, so the
                    // page can react to Enter first.
                    await Task.Delay(30);
                    await 键盘事件.触发Tab键事件(client); break;
            }
        }
    }
}
