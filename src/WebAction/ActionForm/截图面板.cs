/*
 * Lets the user pick an image region from a page shown in a ChromiumWebBrowser by pressing the
 * scissors button and dragging onto the page, then keeps the captured PNG as base64 in 结果值. A left
 * press captures the mouse and reads the page's devicePixelRatio once. Each move converts the
 * cursor to CSS pixels and injects the highlight script. Release removes the overlays, asks the
 * page for the box geometry in document coordinates and captures that clip through the DevTools
 * Page domain. The clear and OK buttons act on the same 结果值, and OK hands control back through the
 * editor service.
 */
using CefSharp;
using CefSharp.DevTools;
using CefSharp.DevTools.Page;
using CefSharp.WinForms;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms.Design;

namespace WebAction.ActionForm
{
    internal class 截图面板 : UserControl
    {
        /// <summary>
        /// Used only to close the dropdown when OK is clicked.
        /// </summary>
        private readonly IWindowsFormsEditorService _svc;
        private readonly ChromiumWebBrowser _cwb;
        private readonly PictureBox _pb;
        private readonly Label _lblStatus;
        private readonly Button _btnShot;
        /// <summary>
        /// Set on a left press and cleared on release, so moves and releases that arrive without a
        /// preceding left press on the button are ignored.
        /// </summary>
        private bool _拖拽中 = false;
        /// <summary>
        /// Set even when reading the ratio fails, so the script runs at most once per panel, and
        /// _dpr then stays 1.0.
        /// </summary>
        private bool _dpr已获取 = false;  // 只在第一次拖拽时获取
        /// <summary>
        /// Divides physical client pixels into CSS pixels for elementFromPoint; for example, client
        /// X 300 with a ratio of 1.5 gives 200.
        /// </summary>
        private double _dpr = 1.0;

        // ── 截图区域 50×50 ───────────

        /// <summary>hover 时：蓝色边界元素对象框 + 橙色截图框</summary>
        private const string _高亮JS = @"
(function(x, y) {
    var SZ = 50;
    var el = document.elementFromPoint(x, y);
    if (!el) return;
    var er = el.getBoundingClientRect();

    function ensureDiv(id, css) {
        var d = document.getElementById(id);
        if (!d) { d = document.createElement('div'); d.id = id; document.body.appendChild(d); }
        d.style.cssText = css; return d;
    }

    // 蓝色虚线：元素边界
    ensureDiv('__ks_el__', 'position:fixed;pointer-events:none;border:2px dashed #0078d4;background:rgba(0,120,212,0.06);box-sizing:border-box;z-index:2147483645;left:'+er.left+'px;top:'+er.top+'px;width:'+er.width+'px;height:'+er.height+'px;');

    // 标签
    ensureDiv('__ks_lbl__', 'position:fixed;pointer-events:none;background:#0078d4;color:#fff;font:11px/18px monospace;padding:0 5px;border-radius:2px;z-index:2147483647;white-space:nowrap;left:'+er.left+'px;top:'+Math.max(0,er.top-20)+'px;').textContent = el.tagName.toLowerCase()+(el.id&&el.id.indexOf('__ks')<0?'#'+el.id:'');

    // 橙色实线：50×50 截图框
    var sw=Math.min(SZ,er.width), sh=Math.min(SZ,er.height);
    var sx=er.width<=SZ?er.left:Math.min(Math.max(x-sw/2,er.left),er.right-sw);
    var sy=er.height<=SZ?er.top:Math.min(Math.max(y-sh/2,er.top),er.bottom-sh);
    ensureDiv('__ks_shot__', 'position:fixed;pointer-events:none;border:2px solid #e8a000;background:rgba(232,160,0,0.12);box-sizing:border-box;z-index:2147483646;left:'+sx+'px;top:'+sy+'px;width:'+sw+'px;height:'+sh+'px;');
})({X}, {Y})";

        /// <summary>
        /// Removes the three overlay divs the highlight script creates, by id, so they are gone
        /// before the screenshot is taken.
        /// </summary>
        private const string _清理JS = @"
['__ks_el__','__ks_lbl__','__ks_shot__'].forEach(function(id){var e=document.getElementById(id);if(e)e.remove();});";

        /// <summary>
        /// Repeats the highlight script's box arithmetic so the captured region matches the orange
        /// box, then adds the scroll offsets to give document coordinates. For an element 200 wide
        /// at left 100, cursor x 110 gives sx = min(max(85,100),250) = 100, and cursor x 280 gives
        /// min(255,250) = 250. It returns null when no element is under the point.
        /// </summary>
        private const string _截图JS = @"
(function(x, y) {
    var SZ = 50;
    var el = document.elementFromPoint(x, y); if (!el) return null;
    var r = el.getBoundingClientRect();
    var sw=Math.min(SZ,r.width), sh=Math.min(SZ,r.height);
    var sx=r.width<=SZ?r.left:Math.min(Math.max(x-sw/2,r.left),r.right-sw);
    var sy=r.height<=SZ?r.top:Math.min(Math.max(y-sh/2,r.top),r.bottom-sh);
    return JSON.stringify({x:sx+window.scrollX,y:sy+window.scrollY,w:sw,h:sh});
})({X}, {Y})";

        /// <summary>
        /// Holds the current base64 PNG, or "" after clearing; it starts as the value passed in.
        /// </summary>
        public string 结果值 { get; private set; }

        public 截图面板(string base64, IWindowsFormsEditorService svc, ChromiumWebBrowser cwb)
        {
            // cwb may be null; then the scissors button is disabled and none of the drag handlers
            // are attached.
            _svc = svc; _cwb = cwb;
            结果值 = base64;
            Size = new Size(320, 220);
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            Padding = new Padding(6);

            _pb = new PictureBox
            {
                Location = new Point(6, 6), Size = new Size(308, 150),
                SizeMode = PictureBoxSizeMode.Zoom,
                BackColor = Color.FromArgb(245, 245, 245),
                BorderStyle = BorderStyle.FixedSingle
            };
            _lblStatus = new Label
            {
                Location = new Point(6, 162), Size = new Size(308, 18),
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.Gray, Font = new Font("微软雅黑", 8.5f)
            };
            _btnShot = new Button
            {
                Text = "✂", Font = new Font("Segoe UI", 13f),
                Location = new Point(6, 186), Size = new Size(44, 28),
                FlatStyle = FlatStyle.Flat,
                BackColor = cwb != null ? Color.FromArgb(0, 120, 215) : Color.LightGray,
                ForeColor = Color.White,
                Cursor = cwb != null ? Cursors.Cross : Cursors.Default,
                Enabled = cwb != null
            };
            _btnShot.FlatAppearance.BorderSize = 0;
            new ToolTip().SetToolTip(_btnShot, cwb != null ? "按住拖拽到网页元素，松开截图" : "需要打开浏览器");

            var btnClear = new Button
            {
                Text = "清除", Location = new Point(58, 186), Size = new Size(80, 28),
                FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(220, 53, 69), ForeColor = Color.White,
                Font = new Font("微软雅黑", 9f), Cursor = Cursors.Hand
            };
            btnClear.FlatAppearance.BorderSize = 0;
            var btnOk = new Button
            {
                Text = "✔ 确定", Location = new Point(146, 186), Size = new Size(168, 28),
                FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(0, 120, 215), ForeColor = Color.White,
                Font = new Font("微软雅黑", 9f), Cursor = Cursors.Hand
            };
            btnOk.FlatAppearance.BorderSize = 0;
            // OK only closes the dropdown; the caller reads 结果值 afterwards.
            btnOk.Click += (s, e) => _svc.CloseDropDown();

            Controls.AddRange([_pb, _lblStatus, _btnShot, btnClear, btnOk]);
            // Shows the incoming value, or the hint text if it is empty.
            刷新预览(base64);

            if (cwb != null)
            {
                // 按下：开始拖拽
                _btnShot.MouseDown += async (s, e) =>
                {
                    // Only the left button starts a drag.
                    if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
                    _拖拽中 = true;
                    System.Windows.Forms.Cursor.Current = Cursors.Cross;
                    _btnShot.Capture = true;  // 独占鼠标：后续所有 MouseMove/Up 都发给本控件

                    if (!_dpr已获取)
                    {
                        try
                        {
                            var dpr = await cwb.EvaluateScriptAsync("window.devicePixelRatio");
                            // Accepts only values parsed with the invariant culture that are at
                            // least 1; "1.25" gives 1.25, while "0.5" leaves the default 1.0.
                            if (dpr.Success && dpr.Result != null &&
                                double.TryParse(dpr.Result.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out double d) && d >= 1)
                                _dpr = d;
                        }
                        catch { }
                        _dpr已获取 = true;
                    }
                };

                // 拖拽中：高亮网页元素
                _btnShot.MouseMove += async (s, e) =>
                {
                    if (!_拖拽中) return;
                    System.Windows.Forms.Cursor.Current = Cursors.Cross;  // 每帧强制，不让 CEF 或窗体改光标

                    Point screen = Cursor.Position;
                    // Moves outside the browser's screen rectangle skip the highlight, so the last
                    // overlay stays put until release.
                    if (!cwb.RectangleToScreen(cwb.ClientRectangle).Contains(screen)) return;

                    Point client = cwb.PointToClient(screen);
                    // Rounds to whole CSS pixels because the coordinates are pasted into the
                    // script as integers.
                    int x = (int)Math.Round(client.X / _dpr);
                    int y = (int)Math.Round(client.Y / _dpr);

                    try
                    {
                        // The {X} and {Y} placeholders are substituted as text before the script
                        // is sent.
                        string js = _高亮JS.Replace("{X}", x.ToString()).Replace("{Y}", y.ToString());
                        await cwb.EvaluateScriptAsync(js);
                    }
                    catch { }
                };

                // 松开：清理高亮，截图
                _btnShot.MouseUp += async (s, e) =>
                {
                    if (!_拖拽中) return;
                    // The flag is cleared before any await, so a second release during the capture
                    // returns early.
                    _拖拽中 = false;
                    System.Windows.Forms.Cursor.Current = Cursors.Default;  // 先释放鼠标再截图
                    _btnShot.Capture = false;

                    // Cleanup runs before the position check, so the overlays are removed even
                    // when the release is outside the browser.
                    try { await cwb.EvaluateScriptAsync(_清理JS); } catch { }

                    Point screen = Cursor.Position;
                    // A release outside the browser leaves 结果值 and the preview unchanged.
                    if (!cwb.RectangleToScreen(cwb.ClientRectangle).Contains(screen))
                    {
                        _lblStatus.Text = "请拖拽到浏览器窗口内";
                        return;
                    }

                    _lblStatus.Text = "截图中...";
                    Point client = cwb.PointToClient(screen);
                    int x = (int)Math.Round(client.X / _dpr);
                    int y = (int)Math.Round(client.Y / _dpr);

                    // Returns an empty string on every failure path, which selects the retry
                    // message below.
                    string png = await 截取元素图片(cwb, x, y);
                    if (!string.IsNullOrEmpty(png))
                    {
                        结果值 = png;
                        刷新预览(png);
                    }
                    else
                        _lblStatus.Text = "截图失败，请重试";
                };
            }

            // The empty string makes 刷新预览 drop the image and show the hint again.
            btnClear.Click += (s, e) => { 结果值 = ""; 刷新预览(""); };
        }

        /// <summary>
        /// Gets the box from the page script, parses its four numbers with the invariant culture
        /// and captures that clip as PNG. Any exception, null result or too-small box becomes an
        /// empty string.
        /// </summary>
        private static async Task<string> 截取元素图片(ChromiumWebBrowser cwb, int x, int y)
        {
            try
            {
                string js = _截图JS.Replace("{X}", x.ToString()).Replace("{Y}", y.ToString());
                var r = await cwb.EvaluateScriptAsync(js);
                // A null result means the script found no element at the point.
                if (!r.Success || r.Result == null) return string.Empty;

                string json = r.Result.ToString() ?? "";
                if (string.IsNullOrEmpty(json)) return string.Empty;

                // A key that 取JSON字段值 cannot find comes back as "0", so a missing width or height falls
                // through to the size check and yields an empty result.
                double dx = double.Parse(取JSON字段值(json, "x"), CultureInfo.InvariantCulture);
                double dy = double.Parse(取JSON字段值(json, "y"), CultureInfo.InvariantCulture);
                double dw = double.Parse(取JSON字段值(json, "w"), CultureInfo.InvariantCulture);
                double dh = double.Parse(取JSON字段值(json, "h"), CultureInfo.InvariantCulture);
                // Rejects boxes narrower or shorter than 2 CSS pixels, including the 0 that comes
                // back for a missing key.
                if (dw < 2 || dh < 2) return string.Empty;

                var client = cwb.GetDevToolsClient();
                // Scale 1 keeps the clip at the script's CSS-pixel size before any device scaling.
                var cap = await client.Page.CaptureScreenshotAsync(
                    format: CaptureScreenshotFormat.Png,
                    clip: new Viewport { X = dx, Y = dy, Width = dw, Height = dh, Scale = 1 });

                // The DevTools data arrives as bytes and is re-encoded to base64 for storage in
                // 结果值.
                return cap?.Data != null ? Convert.ToBase64String(cap.Data) : string.Empty;
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// The old image is disposed before the new one is assigned, so repeated captures do not
        /// keep earlier bitmaps alive; empty input resets to the hint.
        /// </summary>
        private void 刷新预览(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                _pb.Image?.Dispose();
                _pb.Image = null;
                _lblStatus.Text = "按住 ✂ 拖拽到网页元素松开截图";
                return;
            }
            try
            {
                // May return null, in which case the label omits the size.
                var bmp = 截图匹配器.FromBase64(base64);
                _pb.Image?.Dispose();
                _pb.Image = bmp;
                _lblStatus.Text = bmp != null ? $"已截图 {bmp.Width}x{bmp.Height} px  |  可重新拖拽更新" : "已截图";
            }
            catch { _lblStatus.Text = "预览加载失败"; }
        }

        /// <summary>
        /// This pulls the raw text after "\"键\":" up to the next ',' or '}' in a flat JSON object.
        /// It returns "0" when the key is absent. It does not handle nested objects, or strings
        /// that contain commas.
        /// </summary>
        internal static string 取JSON字段值(string json, string 键)
        {
            // For {"x":12.5,"y":40} and key "x", the marker "x": is found, the scan stops at the
            // comma, and "12.5" is returned after trimming.
            string 键标记 = "\"" + 键 + "\":";
            int i = json.IndexOf(键标记); if (i < 0) return "0";
            int s = i + 键标记.Length, e = s;
            while (e < json.Length && json[e] != ',' && json[e] != '}') e++;
            return json.Substring(s, e - s).Trim();
        }
    }
}
