/*
 * Appends colored lines to a Sunny.UI UIRichTextBox. Each Log method runs LogAppend on the box's
 * UI thread through Control.Invoke, using red, violet, black or green and adding no tag.
 */
using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace WebHelper.Message
{
    public class TextLogShow
    {
        public delegate void LogAppendDelegate(Color color, string text, UIRichTextBox txt_log);

        /// <summary>
        /// LogAppend has no thread check of its own, so calls from other threads must go through
        /// the Log wrappers. Past 100000 characters the whole box is cleared before the new line is
        /// added, and no scrolling follows.
        /// </summary>
        public static void LogAppend(Color color, string text, UIRichTextBox txt_log)
        {
            if (txt_log.Text.Length > 100000)
                txt_log.Clear();

            txt_log.SelectionColor = color;
            txt_log.HideSelection = false;
            txt_log.AppendText(text + "\r\n");
        }

        public static void LogError(string text, UIRichTextBox txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Red, text, txt_log);
        }

        public static void LogWarning(string text, UIRichTextBox txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Violet, text, txt_log);
        }

        public static void LogMessage(string text, UIRichTextBox txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Black, text, txt_log);
        }

        public static void LogInfo(string text, UIRichTextBox txt_log)
        {
            LogAppendDelegate logAppend = LogAppend;
            txt_log.Invoke(logAppend, Color.Green, text, txt_log);
        }
    }
}
