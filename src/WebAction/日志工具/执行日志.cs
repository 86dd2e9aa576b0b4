/*
 * Writes timestamped, colour-coded lines into a RichTextBox and forwards each level's message to
 * 日志管理器 under the 执行 category. Each public level method pairs a colour and a label with a 日志管理器
 * level; 成功 and 跳过 both map to 信息, so the central log does not tell them apart from plain info.
 * 分隔线 and 追加颜色 write only to the box, never to 日志管理器. Every box write goes through 追加, which
 * marshals onto the control's UI thread when the caller is on another thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WebAction.日志工具
{
    /// <summary>
    /// 执行日志 —— 按级别以不同颜色追加到 RichTextBox 日志框，
    /// 各级别消息同时记录到日志管理器（执行分类）。
    /// </summary>
    public static class 执行日志
    {
        /// <summary>
        /// Each colour is applied through SelectionColor just before its line is appended, so it
        /// tints only that line.
        /// </summary>
        private static readonly Color 颜色_信息   = Color.FromArgb(30, 30, 30);
        private static readonly Color 颜色_成功   = Color.FromArgb(0, 140, 0);
        private static readonly Color 颜色_失败   = Color.FromArgb(200, 30, 30);
        private static readonly Color 颜色_警告   = Color.FromArgb(200, 120, 0);
        private static readonly Color 颜色_跳过   = Color.FromArgb(140, 140, 140);
        private static readonly Color 颜色_调试   = Color.FromArgb(80, 80, 200);
        private static readonly Color 颜色_分隔线 = Color.FromArgb(180, 180, 180);

        public static void 信息(RichTextBox log, string 消息)
        {
            追加(log, 颜色_信息,   "信息",  消息);
            // The 日志管理器 call runs even when log is null, because only 追加 checks for a null box.
            日志管理器.记录(日志管理器.日志分类.执行, 日志管理器.日志级别.信息, 消息);
        }

        public static void 成功(RichTextBox log, string 消息)
        {
            追加(log, 颜色_成功,   "成功",  消息);
            // Recorded at the 信息 level; the 成功 label exists only in the box text.
            日志管理器.记录(日志管理器.日志分类.执行, 日志管理器.日志级别.信息, 消息);
        }

        public static void 失败(RichTextBox log, string 消息)
        {
            追加(log, 颜色_失败,   "失败",  消息);
            日志管理器.记录(日志管理器.日志分类.执行, 日志管理器.日志级别.错误, 消息);
        }

        public static void 警告(RichTextBox log, string 消息)
        {
            追加(log, 颜色_警告,   "警告",  消息);
            日志管理器.记录(日志管理器.日志分类.执行, 日志管理器.日志级别.警告, 消息);
        }

        public static void 跳过(RichTextBox log, string 消息)
        {
            追加(log, 颜色_跳过,   "跳过",  消息);
            日志管理器.记录(日志管理器.日志分类.执行, 日志管理器.日志级别.信息, 消息);
        }

        public static void 调试(RichTextBox log, string 消息)
        {
            追加(log, 颜色_调试,   "调试",  消息);
            日志管理器.记录(日志管理器.日志分类.执行, 日志管理器.日志级别.调试, 消息);
        }

        public static void 分隔线(RichTextBox log, string 标题 = "")
        {
            // With no title the line is a fixed rule; with a title such as 开始 it becomes ──── 开始
            // ────.
            var 线 = string.IsNullOrEmpty(标题)
                ? "─────────────────────────────────────────"
                : "──── " + 标题 + " ────";
            // A null level drops the [级别] segment, so the line reads [HH:mm:ss] followed by the
            // text.
            追加(log, 颜色_分隔线, null, 线);
        }

        public static void 清空(RichTextBox log)
        {
            if (log == null) return;
            // Invoke is synchronous, so the calling thread waits until the UI thread has cleared
            // the box.
            if (log.InvokeRequired) { log.Invoke(new Action(() => log.Clear())); return; }
            log.Clear();
        }

        public static void 追加颜色(RichTextBox log, string 消息, Color 颜色)
        {
            追加(log, 颜色, null, 消息);
        }

        // 日志框超过该字符数时先清空再追加
        private const int 最大字符数 = 200000;

        private static void 追加(RichTextBox log, Color 颜色, string 级别, string 消息)
        {
            if (log == null) return;
            // The time is taken on the calling thread before marshalling, so it reflects when the
            // call was made, not when the UI thread ran it.
            var 时间   = DateTime.Now.ToString("HH:mm:ss");
            var 行文本 = 级别 != null ? $"[{时间}] [{级别}] {消息}" : $"[{时间}] {消息}";

            if (log.InvokeRequired)
            {
                log.Invoke(new Action(() =>
                {
                    // Past 200000 characters the whole box is wiped rather than trimmed, so all
                    // older lines vanish at once and the new line becomes the first.
                    if (log.TextLength > 最大字符数)
                        log.Clear();

                    // Moving the caret to the end with zero length makes SelectionColor apply to
                    // the text AppendText adds next, not to existing text.
                    log.SelectionStart  = log.TextLength;
                    log.SelectionLength = 0;
                    log.SelectionColor  = 颜色;
                    log.AppendText(行文本 + "\r\n");
                    log.ScrollToCaret();
                }));
            }
            else
            {
                // Same steps as the marshalled branch, run directly when already on the UI thread;
                // a change to one branch must be mirrored in the other.
                if (log.TextLength > 最大字符数)
                    log.Clear();

                log.SelectionStart  = log.TextLength;
                log.SelectionLength = 0;
                log.SelectionColor  = 颜色;
                log.AppendText(行文本 + "\r\n");
                log.ScrollToCaret();
            }
        }
    }
}
