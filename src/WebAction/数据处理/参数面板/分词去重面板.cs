/*
 * Edits the word list of a 分词去重规则, one word per line. The 分词 button sends the box's text to
 * 分词API.分词 and replaces the box with the distinct, trimmed, non-empty lines it returns.
 * LoadFromJson writes the saved list into the lines, and BuildJson saves the lines back.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MyChrom.Tool;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 分词去重复规则的参数面板：每行一个词；可贴入一段文字点“分词”拆成词
    /// </summary>
    public class 分词去重面板 : UserControl, IParamPanel
    {
        private IContainer components;
        private Label lbl分词;
        private TextBox txt分词;
        private Button btn分词;

        public 分词去重面板()
        {
            InitializeComponent();
            btn分词.Click += btn分词_Click;
        }

        private void btn分词_Click(object sender, EventArgs e)
        {
            // 默认模式分词；词典缺失时分词API返回的说明文字也会显示在框中
            var 结果 = 分词API.分词(txt分词.Text, 2);
            // Splitting on both CR and LF with RemoveEmptyEntries turns "\r\n" into a single
            // break. After trimming, Distinct keeps the first occurrence, so "a\r\n b\r\na"
            // becomes a, b.
            txt分词.Lines = 结果.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim()).Where(s => s.Length > 0).Distinct().ToArray();
        }

        public void LoadFromJson(string json)
        {
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<分词去重规则>(json);
            // Loading replaces everything in the box.
            if (rule != null)
                txt分词.Lines = rule.分词集合.ToArray();
        }

        public string BuildJson()
        {
            // Only whitespace-only lines are dropped. Other lines are saved untrimmed and
            // duplicates are kept, unlike the output of the 分词 button.
            return JsonConvert.SerializeObject(new 分词去重规则
            {
                分词集合 = txt分词.Lines.Where(l => !string.IsNullOrWhiteSpace(l)).ToList()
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
            lbl分词 = new Label();
            txt分词 = new TextBox();
            btn分词 = new Button();
            SuspendLayout();
            // lbl分词
            lbl分词.AutoSize = true;
            lbl分词.Location = new Point(8, 8);
            lbl分词.Name = "lbl分词";
            lbl分词.TabIndex = 0;
            lbl分词.Text = "去重的词（每行一个）：";
            // btn分词
            btn分词.Location = new Point(288, 4);
            btn分词.Name = "btn分词";
            btn分词.Size = new Size(80, 24);
            btn分词.TabIndex = 2;
            btn分词.Text = "分词";
            // txt分词
            txt分词.Location = new Point(8, 32);
            txt分词.Multiline = true;
            txt分词.Name = "txt分词";
            txt分词.ScrollBars = ScrollBars.Vertical;
            txt分词.Size = new Size(360, 200);
            txt分词.TabIndex = 1;
            // 分词去重面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbl分词);
            Controls.Add(btn分词);
            Controls.Add(txt分词);
            Name = "分词去重面板";
            Size = new Size(380, 240);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
