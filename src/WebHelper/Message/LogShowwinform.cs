/*
 * Appends colored, tagged lines to a WinForms RichTextBox from any thread. The four wrappers only
 * add a tag and pick a color, so LogError("x") adds "[错误] x" in red. They all go through
 * LogAppend, which calls itself again on the UI thread when InvokeRequired is true.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WebHelper.Message
{
    public class LogShowwinform
    {
        public delegate void LogAppendDelegate(Color color, string text, RichTextBox txt_log);

        public static void LogAppend(Color color, string text, RichTextBox txt_log)
        {
            if (txt_log.InvokeRequired)
            {
                txt_log.Invoke(new LogAppendDelegate(LogAppend), color, text, txt_log);
            }
            else
            {
                // 限制文本长度，防止内存溢出
                if (txt_log.Text.Length > 100000)
                    txt_log.Clear();

                // The color is set on the selection before appending so the new line takes it.
                // HideSelection false keeps the selection shown while the box lacks focus, and
                // ScrollToCaret then brings the new line into view.
                txt_log.SelectionColor = color;
                txt_log.HideSelection = false;
                txt_log.AppendText(text + "\r\n");
                txt_log.ScrollToCaret(); // 自动滚动到最新内容
            }
        }

        public static void LogError(string text, RichTextBox txt_log)
        {
            LogAppend(Color.Red, "[错误] " + text, txt_log);
        }

        public static void LogWarning(string text, RichTextBox txt_log)
        {
            LogAppend(Color.Orange, "[警告] " + text, txt_log);
        }

        public static void LogMessage(string text, RichTextBox txt_log)
        {
            LogAppend(Color.Black, "[信息] " + text, txt_log);
        }

        public static void LogInfo(string text, RichTextBox txt_log)
        {
            LogAppend(Color.Green, "[成功] " + text, txt_log);
        }
    }
}
