/*
 * Shows one status line on a WinForms Label from any thread: each Log method passes LogAppend to
 * Control.Invoke, which runs it on the label's UI thread and waits for it. LogAppend replaces the
 * label's text rather than adding to it, so the last call wins, and it sets red, violet, black or
 * green for error, warning, message and info.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WebHelper.Message
{
    public class LableShow
    {
        public delegate void LogAppendDelegate(Color color, string text, Label txt_log);

        public static void LogAppend(Color color, string text, Label txt_log)
        {
            txt_log.ForeColor = color;
            txt_log.Text = text;
        }

        public static void LogError(string text, Label txt_log)
        {
            // Only this wrapper catches and discards exceptions from Invoke, such as one for a
            // label without a window handle; the other three let them reach the caller.
            try
            {
                LogAppendDelegate logAppend = LogAppend;
                txt_log.Invoke(logAppend, Color.Red, text, txt_log);
            }
            catch
            {
            }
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
