/*
 * A WinForms panel edits a batch filter rule as JSON: LoadFromJson deserializes the rule and puts
 * each filter word on its own line of the text box, and BuildJson turns the box's lines back into
 * a new rule.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 批量过滤规则的参数面板（过滤词多行输入）
    /// </summary>
    public class 批量过滤面板 : UserControl, IParamPanel
    {
        private IContainer components;
        private Label lbl过滤词;
        private TextBox txt过滤词;

        public 批量过滤面板()
        {
            InitializeComponent();
        }

        public void LoadFromJson(string json)
        {
            // Null or empty JSON leaves the current text unchanged.
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<批量过滤规则>(json);
            if (rule != null)
                txt过滤词.Lines = rule.过滤词集合.ToArray();
        }

        public string BuildJson()
        {
            // Blank or whitespace-only lines are dropped, so lines "a", "", "b" yield a list of
            // two words.
            return JsonConvert.SerializeObject(new 批量过滤规则
            {
                过滤词集合 = txt过滤词.Lines.Where(l => !string.IsNullOrWhiteSpace(l)).ToList()
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lbl过滤词 = new Label();
            txt过滤词 = new TextBox();
            SuspendLayout();
            // lbl过滤词
            lbl过滤词.AutoSize = true;
            lbl过滤词.Location = new Point(8, 8);
            lbl过滤词.Name = "lbl过滤词";
            lbl过滤词.Size = new Size(100, 17);
            lbl过滤词.TabIndex = 0;
            lbl过滤词.Text = "过滤词（每行一个）：";
            // txt过滤词
            txt过滤词.Location = new Point(8, 30);
            txt过滤词.Multiline = true;
            txt过滤词.Name = "txt过滤词";
            txt过滤词.ScrollBars = ScrollBars.Vertical;
            txt过滤词.Size = new Size(360, 130);
            txt过滤词.TabIndex = 1;
            // 批量过滤面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbl过滤词);
            Controls.Add(txt过滤词);
            Name = "批量过滤面板";
            Size = new Size(380, 170);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
