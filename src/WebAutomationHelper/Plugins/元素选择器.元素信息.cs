/*
 * Looks up a selected page element from a selector string of the form path||index, shows the path
 * as a tree and previews what was found. IframePathHelper splits the selector into an iframe
 * chain, an inner path and an index. 查询元素 runs a script in _browser that returns the element's
 * tag, text, size, outer HTML and page coordinates. GetDetailedElementInfo and
 * GetElementDetailsOnly pass that result to DisplayElementInfo. Page messages reach
 * OnJavaScriptMessage, are moved onto the UI thread and show hover previews until a select message
 * locks the path and stops selection.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using WebAutomationHelper;

namespace WebAutomationHelper.Plugins
{
    public partial class 元素选择器 : Form
    {
        /// <summary>
        /// Disposes each child rather than calling Controls.Clear, because Clear removes controls
        /// without disposing them. Disposing a child also removes it from the panel, so the loop
        /// ends once the panel is empty; then the gray placeholder label is added.
        /// </summary>
        private void InitializeElementInfoPanel()
        {
            while (panelElementInfo.Controls.Count > 0) panelElementInfo.Controls[0].Dispose();
            panelElementInfo.Controls.Add(new Label
            {
                Text = "测试或选中元素后在此预览",
                Dock = DockStyle.Fill,
                ForeColor = System.Drawing.Color.Gray,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter
            });
        }

        /// <summary>按 " > " 分段，把路径显示为逐层嵌套的节点，末段为选中节点</summary>
        private void BuildElementHierarchyTree(string selector)
        {
            treeElementHierarchy.Nodes.Clear();
            if (string.IsNullOrEmpty(selector)) return;
            // Drops the ||index suffix, so "div > iframe#a > span||2" becomes three nested nodes
            // (div, iframe#a, span) with span selected.
            string clean = selector.Split(new[] { "||" }, StringSplitOptions.None)[0].Trim();
            TreeNodeCollection 层 = treeElementHierarchy.Nodes;
            TreeNode 末 = null;
            // Only the exact " > " with spaces splits, so "div>span" stays a single node.
            foreach (var 段 in clean.Split(new[] { " > " }, StringSplitOptions.RemoveEmptyEntries))
            {
                末 = 层.Add(段.Trim());
                层 = 末.Nodes;
            }
            treeElementHierarchy.ExpandAll();
            // With no segments, 末 stays null and no node is selected.
            treeElementHierarchy.SelectedNode = 末;
        }

        /// <summary>重新查询元素：更新坐标并显示详情</summary>
        private async void GetDetailedElementInfo(string selector)
        {
            // A null result means there was no browser, the selector was blank or the script
            // failed; 查询元素 has already written the failure to the status bar.
            dynamic info = await 查询元素(selector);
            if (info == null) return;
            try
            {
                // Reading a member that the script result lacks throws RuntimeBinderException; it
                // is swallowed so DisplayElementInfo still runs. The coordinates are shown as
                // "x,y", for example "120,340".
                if (info.found == true)
                {
                    xyporint.Text = $"{info.x},{info.y}";
                    lblSelectorStatus.Text = $"元素信息已更新，坐标: {info.x},{info.y}";
                }
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { }
            DisplayElementInfo(info, selector);
        }

        /// <summary>只显示元素详情，坐标不变</summary>
        private async void GetElementDetailsOnly(string selector)
        {
            dynamic info = await 查询元素(selector);
            if (info != null) DisplayElementInfo(info, selector);
        }

        /// <summary>在页面（或路径中的 iframe 内）按 路径||序号 找元素，返回其标签、文本、尺寸、外部HTML与页面坐标</summary>
        private async Task<object> 查询元素(string selector)
        {
            if (_browser == null || string.IsNullOrWhiteSpace(selector)) return null;
            // When the path has no iframe segment, ParseIframePath returns the whole selector as
            // innerPath, ||suffix included, so the next line strips it again.
            var (iframeChain, innerPath, index) = IframePathHelper.ParseIframePath(selector);
            innerPath = innerPath.Split(new[] { "||" }, StringSplitOptions.None)[0].Trim();
            // chain and path are JSON-serialized so they become JavaScript string literals, while
            // index is inserted as a number. The chain is matched as one selector against the
            // top-level document. If the frame's contentDocument is unreadable, the script reports
            // an error. An index past the number of matches also gives 'not found'. Coordinates
            // add the iframe's offset and the top window's scroll. textContent is cut to 100
            // characters, and a non-string className becomes ''.
            var 响应 = await _browser.EvaluateScriptAsync($@"
                (function(chain, path, index) {{
                    try {{
                        var doc = document, offX = 0, offY = 0;
                        if (chain) {{
                            var f = document.querySelector(chain);
                            if (!f) return {{ found: false, error: '未找到iframe: ' + chain }};
                            var fr = f.getBoundingClientRect();
                            offX = fr.left; offY = fr.top;
                            try {{ doc = f.contentDocument; }} catch (e) {{ doc = null; }}
                            if (!doc) return {{ found: false, error: '无法访问iframe内容' }};
                        }}
                        var el = doc.querySelectorAll(path)[index];
                        if (!el) return {{ found: false, error: '未找到元素' }};
                        var r = el.getBoundingClientRect();
                        return {{
                            found: true, tagName: el.tagName, id: el.id,
                            className: typeof el.className === 'string' ? el.className : '',
                            textContent: (el.textContent || '').substring(0, 100),
                            offsetWidth: el.offsetWidth, offsetHeight: el.offsetHeight,
                            outerHTML: el.outerHTML || '',
                            x: Math.round(r.left + offX + window.scrollX), y: Math.round(r.top + offY + window.scrollY)
                        }};
                    }} catch (e) {{ return {{ found: false, error: e.message }}; }}
                }})({JsonConvert.SerializeObject(iframeChain)}, {JsonConvert.SerializeObject(innerPath)}, {index})");
            // Success is false only when the script itself could not run. Errors raised inside the
            // script come back as a successful result with found:false.
            if (!响应.Success)
            {
                lblSelectorStatus.Text = "获取元素信息失败: " + 响应.Message;
                return null;
            }
            return 响应.Result;
        }

        /// <summary>有外部HTML时渲染预览，否则显示基本信息；未找到时在状态栏说明</summary>
        private void DisplayElementInfo(dynamic elementInfo, string selector)
        {
            try
            {
                // A missing error member leaves 错误 empty. The preview panel and richTextBox1 are
                // then cleared, so no earlier element is still shown.
                if (elementInfo.found != true)
                {
                    string 错误 = "";
                    try { 错误 = elementInfo.error; } catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { }
                    lblSelectorStatus.Text = $"未找到元素: {selector} {错误}";
                    InitializeElementInfoPanel();
                    richTextBox1.Text = "";
                    return;
                }
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { }

            string html = "";
            // A null outerHTML becomes "", which sends the element to the basic-info view instead
            // of the HTML preview.
            try { html = elementInfo.outerHTML?.ToString() ?? ""; } catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { }
            if (!string.IsNullOrEmpty(html)) CreateHtmlPreview(html);
            else ShowElementBasicInfo(elementInfo, selector);
        }

        private void UpdateSelectorButton(bool 选择中)
        {
            // Start is enabled only while not selecting and once a browser exists.
            btnStartSelector.Enabled = !选择中 && _browser != null;
            btnStopSelector.Enabled = 选择中;
        }

        private void ResetSelectorState()
        {
            _isElementSelectorActive = false;
            UpdateSelectorButton(false);
            lblSelectorStatus.Text = "元素选择已停止";
            lblSelectorStatus.ForeColor = System.Drawing.Color.Black;
        }

        private async Task StopSelector()
        {
            // The flag is cleared before the browser check, so stopping works even without a
            // browser. The script calls stopElementSelector only if the page defines
            // window._inspector with that function.
            _isElementSelectorActive = false;
            if (_browser == null) return;
            await _browser.EvaluateScriptAsync(@"
                (function() {
                    if (window._inspector && typeof window._inspector.stopElementSelector === 'function') {
                        window._inspector.stopElementSelector();
                    }
                })()
            ");
        }

        /// <summary>
        /// 页面消息（经 JsEvent.GetMessBox）：选择中 hover 预览元素，select 锁定所点元素并结束选择；
        /// 同一 stopId 的 select 只处理一次
        /// </summary>
        private void OnJavaScriptMessage(MyChrom.Hanld.WebMessage 消息)
        {
            // BeginInvoke needs a live window handle, so messages that arrive before the handle
            // exists or after disposal are dropped.
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new Action(() =>
            {
                // The flag is checked inside the queued action, so messages queued before
                // selection stopped are ignored.
                if (!_isElementSelectorActive) return;
                if (消息.Type == "select")
                {
                    // StopId 0 is never treated as a duplicate. A repeated non-zero StopId means
                    // the same select was already handled.
                    if (消息.StopId != 0 && 消息.StopId == _lastStopId) return;
                    _lastStopId = 消息.StopId;
                    _pathLocked = true;
                    // Clears _isElementSelectorActive, so later messages return at the check
                    // above.
                    ResetSelectorState();
                }
                else if (消息.Type != "hover" || _pathLocked) return;
                _lastMessage = 消息;
                UpdateElementInfo(消息.Selector, 消息.X, 消息.Y, 消息.State);
            }));
        }
    }

    // iframe定位辅助类
    public static class IframePathHelper
    {
        // 检测选择器是否跨iframe
        public static bool IsIframeSelector(string selector)
        {
            if (string.IsNullOrEmpty(selector)) return false;
            string clean = selector.Contains("||") ? selector.Split(new[] { "||" }, StringSplitOptions.None)[0].Trim() : selector;
            // 以 " > " 分隔包含 iframe 段即为跨 iframe 路径
            var segs = clean.Split(new[] { " > " }, StringSplitOptions.RemoveEmptyEntries);
            // The last segment is skipped: a path ending in an iframe targets the iframe element
            // itself. "div > iframe" gives false, while "iframe#f > p" gives true.
            for (int i = 0; i < segs.Length - 1; i++)
            {
                if (IsIframeSegment(segs[i])) return true;
            }
            return false;
        }

        private static bool IsIframeSegment(string segment)
        {
            if (string.IsNullOrWhiteSpace(segment)) return false;
            string s = segment.Trim().ToLowerInvariant();
            // Case-insensitive tag match. "iframe", "iframe#x", "iframe.c", "iframe[src]" and
            // "iframe:first-child" qualify; "iframes" does not.
            return s.StartsWith("iframe") && (s.Length == 6 || s[6] == '#' || s[6] == '.' || s[6] == '[' || s[6] == ':');
        }

        // 提取iframe穿透信息和内部路径
        public static (string iframeChain, string innerPath, int pierceIndex) ParseIframePath(string selector)
        {
            string iframeChain = "";
            string innerPath = selector;
            int pierceIndex = 0;

            if (string.IsNullOrEmpty(selector)) return (iframeChain, innerPath, pierceIndex);

            // 提取 "||" 之后的穿透索引
            string clean = selector;
            if (selector.Contains("||"))
            {
                var parts = selector.Split(new[] { "||" }, StringSplitOptions.None);
                clean = parts[0].Trim();
                // A suffix that is not a number leaves pierceIndex at 0, because TryParse sets its
                // output to 0 when it fails.
                if (parts.Length >= 2) int.TryParse(parts[1].Trim(), out pierceIndex);
            }

            // 找到最后一个 iframe 在路径中的位置
            var segs = clean.Split(new[] { " > " }, StringSplitOptions.RemoveEmptyEntries);
            int lastIframeIdx = -1;
            for (int i = 0; i < segs.Length - 1; i++)
            {
                if (IsIframeSegment(segs[i])) lastIframeIdx = i;
            }
            // With no iframe segment, innerPath is the untouched selector, including any ||suffix.
            if (lastIframeIdx < 0) return (iframeChain, innerPath, pierceIndex);

            // Example: "body > iframe#a > div > iframe.b > span||1" gives lastIframeIdx 3, chain
            // "body > iframe#a > div > iframe.b", inner path "span" and index 1.
            iframeChain = string.Join(" > ", segs.Take(lastIframeIdx + 1));
            innerPath = lastIframeIdx + 1 < segs.Length ? string.Join(" > ", segs.Skip(lastIframeIdx + 1)) : "body";
            return (iframeChain, innerPath, pierceIndex);
        }
    }
}
