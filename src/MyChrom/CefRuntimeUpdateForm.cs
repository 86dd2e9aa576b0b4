/*
 * Runs the first-launch browser runtime download in a small fixed dialog and closes with OK on
 * success or Cancel on failure. When the form is first shown it awaits
 * RuntimeBootstrapper.EnsureRuntimesAsync and passes OnProgress as the callback. OnProgress clamps
 * the percentage onto the bar and sends each message through SetStatusText, which reduces it with
 * ToStableStatusText to a steady line. That reduction remembers the last file index and total it
 * saw, so the per-file and per-megabyte messages that follow reuse them instead of changing the
 * text on every tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Sunny.UI;
using 网页自动化助手.Tool.系统更新;

namespace MyChrom
{
    /// <summary>
    /// 首次启动：下载 CEF 运行时（进度条），完成后关闭；失败则提示并以取消结果关闭
    /// </summary>
    public class CefRuntimeUpdateForm : Form
    {
        private readonly UIPanel _panelMain;
        private readonly UILabel _hint;
        private readonly UIProcessBar _processBar;
        /// <summary>
        /// Set on the first Shown event so that the download flow runs at most once per form
        /// instance.
        /// </summary>
        private bool _flowStarted;
        /// <summary>
        /// Last file index and total parsed from a progress message, reused when a later message
        /// lacks them; 0 means no counter is known yet.
        /// </summary>
        private int _shownFileIndex;
        private int _shownTotalFiles;
        /// <summary>
        /// The last collapsed text applied, so a message that collapses to the same line is skipped
        /// without a repaint.
        /// </summary>
        private string _lastStatusText = "";

        private static readonly Color AppBackColor = Color.FromArgb(0xF3, 0xF9, 0xFF);
        private static readonly Color AccentColor = Color.FromArgb(0x66, 0x7E, 0xEA);
        private static readonly Color ProcessTrackColor = Color.FromArgb(0xEB, 0xF3, 0xFF);

        public CefRuntimeUpdateForm()
        {
            Text = "首次运行需要更新浏览器组件！";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Width = 440;
            Height = 230;
            BackColor = AppBackColor;
            Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            SetStyle(ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            _panelMain = new UIPanel
            {
                Dock = DockStyle.Fill,
                FillColor = AppBackColor,
                RectColor = Color.Transparent,
                RectSides = ToolStripStatusLabelBorderSides.None
            };

            _hint = new UILabel
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("微软雅黑", 11f, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.FromArgb(0x42, 0x42, 0x42),
                Text = "首次运行需要下载必要组件。\r\n请保持网络畅通，完成后将自动继续。",
                Padding = new Padding(16, 12, 16, 8)
            };

            _processBar = new UIProcessBar
            {
                Dock = DockStyle.Bottom,
                Height = 30,
                Value = 0,
                Text = "准备中…",
                FillColor = ProcessTrackColor,
                Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = AccentColor,
                Style = UIStyle.Custom
            };

            // The bar is added after the fill panel because WinForms docks later-added controls
            // first, so the bar takes its bottom strip before the panel fills the rest.
            _panelMain.Controls.Add(_hint);
            Controls.Add(_panelMain);
            Controls.Add(_processBar);

            // The flow starts on Shown rather than in the constructor, so the window handle
            // already exists when the IsHandleCreated checks and BeginInvoke calls in the progress
            // path run.
            Shown += CefRuntimeUpdateForm_Shown;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams baseParams = base.CreateParams;
                // WS_EX_COMPOSITED double-buffers the whole window together with its children,
                // which reduces flicker while the bar and its text repaint during progress.
                baseParams.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
                return baseParams;
            }
        }

        /// <summary>
        /// The try block covers the whole body because this is an async void handler, and an
        /// exception leaving it would not return to any caller.
        /// </summary>
        private async void CefRuntimeUpdateForm_Shown(object? sender, EventArgs e)
        {
            if (_flowStarted)
                return;
            _flowStarted = true;

            try
            {
                WebAction.日志工具.浏览器日志.信息("CEF 运行时环境更新开始");

                WebAction.日志工具.浏览器日志.信息("显示更新窗口");

                // Clears the remembered counters before the first status line, so no file count
                // from an earlier state is shown.
                _shownFileIndex = 0;
                _shownTotalFiles = 0;
                SetStatusText("正在准备…");

                // ConfigureAwait(true) resumes on the UI thread, which the message box,
                // DialogResult and Close below need; CancellationToken.None means the download
                // cannot be cancelled from this form.
                RuntimeBootstrapResult result = await RuntimeBootstrapper.EnsureRuntimesAsync(
                    OnProgress,
                    CancellationToken.None).ConfigureAwait(true);

                if (!result.Success)
                {
                    WebAction.日志工具.系统日志.错误("CefRuntimeUpdateForm",
                        "浏览器组件更新失败：" + result.Message);
                    WebAction.日志工具.浏览器日志.错误("更新失败: " + result.Message);
                    SetStatusText("安装失败");
                    MessageBox.Show(
                        this,
                        string.IsNullOrWhiteSpace(result.Message)
                            ? "浏览器组件安装失败，请稍后重试。"
                            : result.Message,
                        Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }

                WebAction.日志工具.浏览器日志.信息("CEF 运行时环境更新完成");

                SetStatusText("完成");
                _processBar.Value = 100;
                // The short pause leaves the full bar and "完成" visible before the dialog closes
                // with OK.
                await Task.Delay(400).ConfigureAwait(true);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebAction.日志工具.系统日志.错误("CefRuntimeUpdateForm",
                    "浏览器组件更新过程发生异常", ex);
                WebAction.日志工具.浏览器日志.错误("", ex);

                SetStatusText("发生异常");
                MessageBox.Show(
                    this,
                    ex.Message,
                    Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// 将引导流程中的进度文字压缩为稳定状态（避免逐文件/逐百分比闪屏）
        /// </summary>
        private string ToStableStatusText(string message)
        {
            // Blank or whitespace messages, including a null passed through SetStatusText, show a
            // generic wait line.
            if (string.IsNullOrWhiteSpace(message))
                return "请稍候…";

            // Matches messages such as "下载 3/7 file" and sets the counters to 3 and 7, giving
            // "正在下载（3/7）…". If a number does not fit in an int, TryParse fails and the previous
            // counters are kept. Because this match is tried first, "下载 3/7 (1.2 MB)" is also
            // handled here.
            Match realDownload = Regex.Match(
                message,
                @"^下载\s+(\d+)\s*/\s*(\d+)(\s|$)");
            if (realDownload.Success)
            {
                if (int.TryParse(realDownload.Groups[1].Value, out int index)
                    && int.TryParse(realDownload.Groups[2].Value, out int total))
                {
                    _shownFileIndex = index;
                    _shownTotalFiles = total;
                }
                return $"正在下载（{_shownFileIndex}/{_shownTotalFiles}）…";
            }

            // 带文件大小的下载进度：文件名会不断变化，沿用已显示的序号
            if (message.StartsWith("下载 ", StringComparison.Ordinal)
                && message.Contains(" MB)", StringComparison.Ordinal))
            {
                // Handles a line like "下载 name (12.3 MB)" with no counter. If counters are known,
                // such as 3/7, it shows "正在下载（3/7）…"; otherwise it shows the generic download
                // line.
                return _shownFileIndex > 0 && _shownTotalFiles > 0
                    ? $"正在下载（{_shownFileIndex}/{_shownTotalFiles}）…"
                    : "正在下载浏览器组件，请稍候…";
            }

            // "已就绪 2/7" updates the counters to 2 and 7 and reports that file as skipped.
            Match ready = Regex.Match(
                message,
                @"^已就绪\s+(\d+)\s*/\s*(\d+)");
            if (ready.Success)
            {
                if (int.TryParse(ready.Groups[1].Value, out int index)
                    && int.TryParse(ready.Groups[2].Value, out int total))
                {
                    _shownFileIndex = index;
                    _shownTotalFiles = total;
                }
                return $"已就绪（{_shownFileIndex}/{_shownTotalFiles}），跳过";
            }

            if (message.Contains("正在准备", StringComparison.Ordinal))
            {
                // The preparing and verifying stages reset the counters, so a later size-only
                // download line falls back to the generic text until a new index arrives.
                _shownFileIndex = 0;
                _shownTotalFiles = 0;
                return "正在准备…";
            }

            if (message.Contains("正在校验浏览器内核", StringComparison.Ordinal))
            {
                _shownFileIndex = 0;
                _shownTotalFiles = 0;
                return "正在校验浏览器内核…";
            }

            if (message.Contains("浏览器运行时安装完成", StringComparison.Ordinal))
                return "安装完成";

            // Any message that matches none of the patterns is shown unchanged.
            return message;
        }

        private void SetStatusText(string? text)
        {
            // The comparison is done on the collapsed text, so a run of per-megabyte messages for
            // one file updates the label only once.
            string stable = ToStableStatusText(text ?? "");
            if (stable == _lastStatusText)
                return;

            _lastStatusText = stable;
            if (IsDisposed || !IsHandleCreated)
                return;

            // When called from a worker thread the update is queued to the UI thread, and
            // IsDisposed is checked again when it runs because the form may close in between.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    if (!IsDisposed)
                        _processBar.Text = stable;
                }));
            }
            else
            {
                if (!IsDisposed)
                    _processBar.Text = stable;
            }
        }

        /// <summary>
        /// Progress callback for the bootstrapper. It may be called on any thread, so it marshals
        /// to the UI thread in the same way as SetStatusText.
        /// </summary>
        private void OnProgress(int pct, string? message)
        {
            if (IsDisposed || !IsHandleCreated)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Clamps the percentage into 0 to 100, so 120 becomes 100 and -5 becomes
                        // 0. The bar is assigned only when the value changes.
                        int value = Math.Max(0, Math.Min(100, pct));
                        if (_processBar.Value != value)
                            _processBar.Value = value;

                        // A blank message changes only the bar, and the current status line is
                        // kept.
                        if (!string.IsNullOrWhiteSpace(message))
                            SetStatusText(message);
                    }
                    catch
                    {
                        // 窗口关闭后的进度回调忽略 UI 异常
                    }
                }));
            }
            else
            {
                try
                {
                    int value = Math.Max(0, Math.Min(100, pct));
                    if (_processBar.Value != value)
                        _processBar.Value = value;

                    if (!string.IsNullOrWhiteSpace(message))
                        SetStatusText(message);
                }
                catch
                {
                    // 窗口关闭后的进度回调忽略 UI 异常
                }
            }
        }
    }
}
