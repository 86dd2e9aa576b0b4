/*
 * Edits the single 追加文字 setting of 每行前追加规则 and converts it to and from JSON.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Newtonsoft.Json;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>每行前追加规则的参数面板</summary>
    public class 每行前追加面板 : UserControl, IParamPanel
    {
        private IContainer components = null;
        private Label lbl;
        private TextBox txt追加文字;

        public 每行前追加面板()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty input or a JSON null leaves the text box unchanged, so the panel keeps what it
        /// showed before.
        /// </summary>
        public void LoadFromJson(string json)
        {
            if (string.IsNullOrEmpty(json)) { return; }
            var rule = JsonConvert.DeserializeObject<每行前追加规则>(json);
            if (rule != null)
            {
                txt追加文字.Text = rule.追加文字;
            }
        }

        /// <summary>
        /// The rule is built from the text box alone, so any other fields of 每行前追加规则 keep their
        /// defaults.
        /// </summary>
        public string BuildJson()
        {
            var rule = new 每行前追加规则 { 追加文字 = txt追加文字.Text };
            return JsonConvert.SerializeObject(rule);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl = new Label();
            this.txt追加文字 = new TextBox();
            this.SuspendLayout();

            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(8, 14);
            this.lbl.Name = "lbl";
            this.lbl.Text = "每一行前面追加：";

            this.txt追加文字.Location = new System.Drawing.Point(110, 10);
            this.txt追加文字.Name = "txt追加文字";
            this.txt追加文字.Size = new System.Drawing.Size(240, 23);
            this.txt追加文字.TabIndex = 1;

            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.txt追加文字);
            this.Name = "每行前追加面板";
            this.Size = new System.Drawing.Size(380, 45);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
