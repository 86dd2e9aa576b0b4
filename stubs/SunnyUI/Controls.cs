// Stand-in for SunnyUI (Sunny.UI): the controls the program uses, as WinForms subclasses; style properties are only stored.
namespace Sunny.UI
{
    public enum UIStyle { Custom }
    public enum UICornerRadiusSides { None }

    public class UIForm : Form
    {
        public bool ShowTitle { get; set; } = true;
        public Font TitleFont { get; set; }
    }

    public class UIButton : Button
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public Color FillHoverColor { get; set; }
        public Color FillPressColor { get; set; }
        public Color RectColor { get; set; }
        public int Radius { get; set; }
        public Font TipsFont { get; set; }
    }

    public class UIHeaderButton : UIButton
    {
        public UIStyle Style { get; set; }
        public int Symbol { get; set; }
        public Color SymbolColor { get; set; }
        public int SymbolSize { get; set; }
        public Color CircleColor { get; set; }
        public Color CircleHoverColor { get; set; }
        public int CircleSize { get; set; }
        public Color FillDisableColor { get; set; }
        public Color FillSelectedColor { get; set; }
        public Color ForeHoverColor { get; set; }
        public Color ForePressColor { get; set; }
        public UICornerRadiusSides RadiusSides { get; set; }
        public ToolStripStatusLabelBorderSides RectSides { get; set; }
    }

    public class UILabel : Label { }

    public class UISymbolLabel : Label
    {
        public int Symbol { get; set; }
        public int SymbolSize { get; set; }
    }

    public class UILine : Label
    {
        public UILine() { AutoSize = false; BorderStyle = BorderStyle.Fixed3D; }
    }

    /// <summary>
    /// Derives straight from TextBox, whereas Sunny.UI's UITextBox is a panel wrapping an inner
    /// edit box. Here Text, events and focus belong to this control itself.
    /// </summary>
    public class UITextBox : TextBox
    {
        private readonly WatermarkLabel watermark;
        public UITextBox() { watermark = new WatermarkLabel(this); }
        public string Watermark { get => watermark.Text; set => watermark.Text = value; }
        public int IntValue { get => int.TryParse(Text, out var v) ? v : 0; set => Text = value.ToString(); }
        public double DoubleValue { get => double.TryParse(Text, out var v) ? v : 0; set => Text = value.ToString(); }
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public int Radius { get; set; }
        public bool ShowText { get; set; }
        public ContentAlignment TextAlignment { get; set; }
    }

    public class UIEdit : TextBox { }

    public class UIRichTextBox : RichTextBox
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public bool ShowText { get; set; }
        public ContentAlignment TextAlignment { get; set; }
    }

    public class UIComboBox : ComboBox
    {
        private readonly WatermarkLabel watermark;
        public UIComboBox() { watermark = new WatermarkLabel(this); }
        public string Watermark { get => watermark.Text; set => watermark.Text = value; }
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public Color ItemHoverColor { get; set; }
        public Color ItemSelectForeColor { get; set; }
        public int SymbolSize { get; set; }
        public ContentAlignment TextAlignment { get; set; }
    }

    public class UIPanel : Panel
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public Color RectColor { get; set; }
        public ToolStripStatusLabelBorderSides RectSides { get; set; }
        public ContentAlignment TextAlignment { get; set; }
    }

    public class UIGroupBox : GroupBox
    {
        public ContentAlignment TextAlignment { get; set; }
        // 与 SunnyUI 一样只按 Padding 排布子控件，标题不另占位置
        public override Rectangle DisplayRectangle => new(Padding.Left, Padding.Top, Math.Max(0, ClientSize.Width - Padding.Horizontal), Math.Max(0, ClientSize.Height - Padding.Vertical));

        // WinForms 缩放时连 Padding 一起缩放，Mono 不缩放
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            Padding = new Padding((int)Math.Round(Padding.Left * factor.Width), (int)Math.Round(Padding.Top * factor.Height), (int)Math.Round(Padding.Right * factor.Width), (int)Math.Round(Padding.Bottom * factor.Height));
        }
    }

    public class UICheckBox : CheckBox { }

    public class UIDataGridView : DataGridView
    {
        public int SelectedIndex
        {
            get => CurrentRow?.Index ?? -1;
            set { ClearSelection(); if (value >= 0 && value < Rows.Count) Rows[value].Selected = true; }
        }
        public Color RectColor { get; set; }
        public Color StripeOddColor { get; set; }
        public int ScrollBarWidth { get; set; }
        public int ScrollBarHandleWidth { get; set; }
        public Color ScrollBarRectColor { get; set; }
        public bool ScrollBarStyleInherited { get; set; }
    }

    public class UIProcessBar : ProgressBar
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public new UIStyle Style { get; set; }
    }

    public class UITreeView : TreeView
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public bool ShowText { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public bool ScrollBarStyleInherited { get; set; }
    }

    public class UISplitContainer : SplitContainer { }

    // Grey hint over an empty text box or combo box, hidden as soon as the box holds text.
    internal sealed class WatermarkLabel : Label
    {
        private readonly Control box;

        public WatermarkLabel(Control box)
        {
            this.box = box;
            AutoSize = true;
            ForeColor = Color.Gray;
            BackColor = Color.Transparent;
            Location = new Point(2, 2);
            Cursor = Cursors.IBeam;
            Visible = false;
            Click += (s, e) => box.Focus();
            box.TextChanged += (s, e) => Sync();
            box.Controls.Add(this);
        }

        public override string Text { get => base.Text; set { base.Text = value; Sync(); } }

        private void Sync() => Visible = !string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(box?.Text);
    }
}
