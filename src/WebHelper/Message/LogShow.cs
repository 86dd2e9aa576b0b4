/*
 * Writes a colored status line into a WinForms Label from any thread: each Log method passes
 * LogAppend to Control.Invoke, which runs it on the label's UI thread and blocks until it is done.
 * LogAppend overwrites the label text instead of adding to it. No wrapper catches exceptions, so a
 * failed Invoke reaches the caller.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WebHelper.Message
{
    public class LogShow
    {
        public delegate void LogAppendDelegate(Color color, string text, Label txt_log);

        public static void LogAppend(Color color, string text, Label txt_log)
        {
            txt_log.ForeColor = color;
            txt_log.Text = text;
        }

        public static void LogError(string text, Label txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Red, text, txt_log);
        }

        public static void LogWarning(string text, Label txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Violet, text, txt_log);
        }

        public static void LogMessage(string text, Label txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Black, text, txt_log);
        }


        public static void LogInfo(string text, Label txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Green, text, txt_log);
        }
    }
}
