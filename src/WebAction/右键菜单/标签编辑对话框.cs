/*
 * Modal dialog for editing a free-text data value. It can show a live preview of an element's
 * inner HTML taken from a CefSharp browser. The preview pane appears only when both a CSS path and
 * a browser are passed. It then loads once when the form loads and again on each refresh, running
 * a script built by Selector_WebApi in the browser's main frame. Right-clicking the edit box opens
 * a tag menu and inserts the chosen tag at the caret. 结果文本 is written only when OK is clicked, so
 * callers should read it after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WebAction.右键菜单
{
    /// <summary>数据值编辑对话框（指定元素路径和浏览器时显示元素内容预览）。</summary>
    internal class 标签编辑对话框 : Form
    {
        private readonly TextBox _textBox;
        private readonly string _cssPath;
        private readonly CefSharp.WinForms.ChromiumWebBrowser _browser;

        /// <summary>编辑结果（点确定后有效）。</summary>
        public string 结果文本 { get; private set; } = "";

        public 标签编辑对话框(string 初始值, string cssPath = "",
            CefSharp.WinForms.ChromiumWebBrowser browser = null)
        {
            _cssPath = cssPath;
            _browser = browser;
            // Both a non-blank path and a browser are needed; otherwise the form is smaller and
            // the right pane is collapsed on load.
            bool 有预览 = !string.IsNullOrWhiteSpace(cssPath) && browser != null;

            Text = "编辑数据值";
            Size = 有预览 ? new Size(1000, 460) : new Size(620, 420);
            MinimumSize = 有预览 ? new Size(800, 360) : new Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("微软雅黑", 9.5f);

            // 左右分割面板
            var split = new SplitContainer
            {
                Dock = DockStyle.Fill,
                Orientation = Orientation.Vertical,
                SplitterWidth = 5,
                Panel1MinSize = 0,
                Panel2MinSize = 0
            };

            // 编辑文本框
            _textBox = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                Font = new Font("Consolas", 10f),
                Text = 初始值,
                AcceptsReturn = true,
                AcceptsTab = true,
                BackColor = Color.White
            };

            // 编辑框右键菜单：在光标处插入标签
            _textBox.MouseDown += (s, e) =>
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Right) return;
                // The tag is inserted at SelectionStart, and any selected text is kept. Example:
                // "ab" with the caret at 1 and tag "[x]" gives "a[x]b", with the caret moved to 4.
                var menu = 标签编辑器.构建标签菜单(tag =>
                {
                    int pos = _textBox.SelectionStart;
                    _textBox.Text = _textBox.Text.Insert(pos, tag);
                    _textBox.SelectionStart = pos + tag.Length;
                    _textBox.Focus();
                });
                menu.Show(_textBox, e.Location);
            };
            // 抑制 WinForms 默认框内右键菜单，避免与自定义菜单叠加
            _textBox.ContextMenuStrip = new ContextMenuStrip();

            // The split's minimum pane sizes start at 0 so construction does not fail before the
            // form has its real width; Load raises them later.
            split.Panel1.Controls.Add(_textBox);

            if (有预览)
            {
                // 右侧预览面板
                var pnlPreview = new Panel { Dock = DockStyle.Fill };

                var lblTitle = new Label
                {
                    Text = $"元素内容预览  ({cssPath})",
                    Dock = DockStyle.Top,
                    Height = 22,
                    Font = new Font("微软雅黑", 8.5f),
                    ForeColor = Color.Gray,
                    Padding = new Padding(2, 3, 0, 0)
                };

                var txt预览 = new TextBox
                {
                    Dock = DockStyle.Fill,
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Both,
                    WordWrap = false,
                    Font = new Font("Consolas", 9f),
                    BackColor = Color.FromArgb(248, 248, 248),
                    ForeColor = Color.FromArgb(50, 50, 50),
                    Text = "获取中..."
                };

                var pnlBtn = new Panel { Dock = DockStyle.Bottom, Height = 30 };
                var lbl状态 = new Label
                {
                    AutoSize = true,
                    Left = 4,
                    Top = 7,
                    ForeColor = Color.Gray,
                    Font = new Font("微软雅黑", 8.5f)
                };
                var btnRefresh = new Button
                {
                    Text = "🔄 刷新",
                    Width = 70,
                    Height = 24,
                    Top = 3,
                    FlatStyle = FlatStyle.Flat,
                    Cursor = Cursors.Hand,
                    Anchor = AnchorStyles.Right | AnchorStyles.Top
                };
                btnRefresh.FlatAppearance.BorderColor = Color.FromArgb(180, 180, 180);
                pnlBtn.Controls.Add(lbl状态);
                pnlBtn.Controls.Add(btnRefresh);
                // Keeps the refresh button 4px from the panel's right edge as the pane resizes.
                pnlBtn.Resize += (s, e) => btnRefresh.Left = pnlBtn.Width - btnRefresh.Width - 4;

                // The Fill box is added first so the later top- and bottom-docked controls claim
                // their edges first; the box then takes the remaining space.
                pnlPreview.Controls.Add(txt预览);
                pnlPreview.Controls.Add(lblTitle);
                pnlPreview.Controls.Add(pnlBtn);
                split.Panel2.Controls.Add(pnlPreview);

                // 异步获取预览内容
                async Task 加载预览()
                {
                    // The button stays disabled until the finally block, so a refresh cannot start
                    // while a load is still running.
                    btnRefresh.Enabled = false;
                    lbl状态.Text = "获取中...";
                    lbl状态.ForeColor = Color.Gray;
                    txt预览.Text = "";
                    try
                    {
                        // GetBrowser can be null before the browser is created; this is reported
                        // as not ready instead of throwing.
                        var frame = _browser.GetBrowser()?.MainFrame;
                        if (frame == null)
                        {
                            lbl状态.Text = "⚠ 浏览器未就绪";
                            lbl状态.ForeColor = Color.OrangeRed;
                            return;
                        }

                        string script = MyChrom.Tool.ScriptLogic.Selector_WebApi.GetMethod(
                            "获取内部HTML", _cssPath, "", "");
                        var resp = await frame.EvaluateScriptAsync(script);
                        if (!resp.Success)
                        {
                            lbl状态.Text = $"⚠ {resp.Message}";
                            lbl状态.ForeColor = Color.OrangeRed;
                            return;
                        }

                        string html = "";
                        // 返回格式：{success, data, msg} 或直接字符串
                        if (resp.Result is System.Collections.Generic.IDictionary<string, object> dict)
                        {
                            dict.TryGetValue("success", out var sv);
                            dict.TryGetValue("data", out var dv);
                            dict.TryGetValue("msg", out var mv);
                            // success may come back as a bool or as some other value parsed from
                            // its text. A missing key becomes "false", which counts as failure.
                            bool ok = sv is bool b ? b : Convert.ToBoolean(sv?.ToString() ?? "false");
                            if (!ok)
                            {
                                lbl状态.Text = $"⚠ {mv?.ToString() ?? "未找到元素"}";
                                lbl状态.ForeColor = Color.OrangeRed;
                                return;
                            }
                            html = dv?.ToString() ?? "";
                        }
                        else
                        {
                            html = resp.Result?.ToString() ?? "";
                        }

                        // An element with no inner HTML leaves the preview blank and shows a
                        // warning instead of a count.
                        if (string.IsNullOrEmpty(html))
                        {
                            lbl状态.Text = "⚠ 元素内容为空";
                            lbl状态.ForeColor = Color.OrangeRed;
                            return;
                        }

                        // The preview text is marshalled through Invoke when this continuation is
                        // not on the UI thread.
                        if (InvokeRequired)
                            Invoke(() => txt预览.Text = html);
                        else
                            txt预览.Text = html;

                        // Shows the character count, for example "✔ 1024 字符".
                        lbl状态.Text = $"✔ {html.Length} 字符";
                        lbl状态.ForeColor = Color.FromArgb(40, 167, 69);
                    }
                    catch (Exception ex)
                    {
                        lbl状态.Text = $"⚠ {ex.Message}";
                        lbl状态.ForeColor = Color.OrangeRed;
                    }
                    finally
                    {
                        btnRefresh.Enabled = true;
                    }
                }

                btnRefresh.Click += async (s, e) => await 加载预览();
                Load += async (s, e) => await 加载预览();

                // 调整 SplitterDistance 等 Load 完成后生效
                Load += (s, e) =>
                {
                    try
                    {
                        split.Panel1MinSize = 300;
                        split.Panel2MinSize = 200;
                        int dist = Math.Min(520, split.Width - split.Panel2MinSize - split.SplitterWidth);
                        if (dist >= split.Panel1MinSize)
                            split.SplitterDistance = dist;
                    }
                    catch { }
                };
            }
            else
            {
                // Without a preview, the edit box takes the whole client area.
                Load += (s, e) => split.Panel2Collapsed = true;
            }

            // 底部按钮栏
            var bottom = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 40,
                BackColor = Color.FromArgb(245, 245, 245)
            };
            var btnOK = new Button
            {
                Text = "确定",
                DialogResult = DialogResult.OK,
                Width = 80,
                Height = 28,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(0, 120, 215),
                ForeColor = Color.White,
                Cursor = Cursors.Hand,
                Anchor = AnchorStyles.Right | AnchorStyles.Top
            };
            btnOK.FlatAppearance.BorderSize = 0;
            var btnCancel = new Button
            {
                Text = "取消",
                DialogResult = DialogResult.Cancel,
                Width = 80,
                Height = 28,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(108, 117, 125),
                ForeColor = Color.White,
                Cursor = Cursors.Hand,
                Anchor = AnchorStyles.Right | AnchorStyles.Top
            };
            btnCancel.FlatAppearance.BorderSize = 0;
            bottom.Controls.AddRange(new Control[] { btnOK, btnCancel });
            // Right-aligns the buttons on every layout pass: Cancel sits 8px from the right edge
            // and OK sits 6px to its left.
            bottom.Layout += (s, e) =>
            {
                btnCancel.Location = new Point(bottom.Width - btnCancel.Width - 8, 6);
                btnOK.Location = new Point(btnCancel.Left - btnOK.Width - 6, 6);
            };

            // The split is added before the bottom bar so the bar docks first and the split fills
            // what remains above it.
            Controls.Add(split);
            Controls.Add(bottom);

            // The edit box has AcceptsReturn, so Enter inside it adds a new line instead of
            // pressing OK; Escape still cancels.
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // 确认时保存编辑结果
            btnOK.Click += (s, e) => 结果文本 = _textBox.Text;
        }
    }
}
