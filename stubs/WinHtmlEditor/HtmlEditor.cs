// Stand-in for WinHtmlEditor: the HtmlEditor control, editing the body HTML as plain text.
using System.Net;
using System.Text.RegularExpressions;

namespace WinHtmlEditor
{
    public enum FontSize { One = 1, Two, Three, Four, Five, Six, Seven }

    public class HtmlEditor : UserControl
    {
        private readonly TextBox source = new TextBox
        {
            Multiline = true,
            AcceptsReturn = true,
            AcceptsTab = true,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            Dock = DockStyle.Fill
        };

        public HtmlEditor() { Controls.Add(source); }

        public string BodyInnerHTML { get => source.Text; set => source.Text = value ?? ""; }

        public string BodyInnerText
        {
            // Strips tags by pattern, so unlike a browser's innerText, br and block tags give no
            // line breaks.
            get => WebUtility.HtmlDecode(Regex.Replace(source.Text, "<[^>]*>", ""));
            set => source.Text = WebUtility.HtmlEncode(value ?? "");
        }

        public FontSize FontSize { get; set; } = FontSize.Three;
        public bool EnterToBR { get; set; }
        public bool ShowToolBar { get; set; }
        public bool ShowStatusBar { get; set; }
        public bool ShowWb { get; set; }
        public bool WebBrowserShortcutsEnabled { get; set; }
    }
}
