/*
 * Edits the before and after text of a character-replacement rule (字符替换规则) and converts them to
 * and from JSON. LoadFromJson copies stored values into two text boxes, and BuildJson reads the
 * boxes back into a new rule. The boxes are the only state the two methods share.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 替换字符规则的参数面板
    /// </summary>
    public class 字符替换面板 : UserControl, IParamPanel
    {
        private IContainer components;
        private Label lbl替换前;
        private Label lbl替换后;
        private TextBox txt替换前;
        private TextBox txt替换后;

        public 字符替换面板()
        {
            // Creates the text boxes that LoadFromJson and BuildJson use, so it must run first.
            InitializeComponent();
        }

        public void LoadFromJson(string json)
        {
            // Empty or null JSON keeps whatever text the boxes already hold.
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<字符替换规则>(json);
            // JSON text "null" deserializes to no rule, which leaves both boxes as they are.
            if (rule == null) return;
            // A null value from JSON shows as an empty box.
            txt替换前.Text = rule.替换前;
            txt替换后.Text = rule.替换后;
        }

        public string BuildJson()
        {
            // Both texts are saved exactly as typed, with no trimming. An empty 替换后 is stored as
            // an empty string, not null.
            return JsonConvert.SerializeObject(new 字符替换规则
            {
                替换前 = txt替换前.Text,
                替换后 = txt替换后.Text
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

        /// <summary>
        /// Tab order runs label, box, label, box from 0 to 3. Each label sits 4 pixels lower than
        /// its box, at y 14 against 10 and at y 50 against 46.
        /// </summary>
        private void InitializeComponent()
        {
            lbl替换前 = new Label();
            lbl替换后 = new Label();
            txt替换前 = new TextBox();
            txt替换后 = new TextBox();
            SuspendLayout();
            // lbl替换前
            lbl替换前.AutoSize = true;
            lbl替换前.Location = new Point(8, 14);
            lbl替换前.Name = "lbl替换前";
            lbl替换前.Size = new Size(56, 17);
            lbl替换前.TabIndex = 0;
            lbl替换前.Text = "替换前：";
            // txt替换前
            txt替换前.Location = new Point(72, 10);
            txt替换前.Name = "txt替换前";
            txt替换前.Size = new Size(280, 23);
            txt替换前.TabIndex = 1;
            // lbl替换后
            lbl替换后.AutoSize = true;
            lbl替换后.Location = new Point(8, 50);
            lbl替换后.Name = "lbl替换后";
            lbl替换后.Size = new Size(56, 17);
            lbl替换后.TabIndex = 2;
            lbl替换后.Text = "替换后：";
            // txt替换后
            txt替换后.Location = new Point(72, 46);
            txt替换后.Name = "txt替换后";
            txt替换后.Size = new Size(280, 23);
            txt替换后.TabIndex = 3;
            // 字符替换面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbl替换前);
            Controls.Add(txt替换前);
            Controls.Add(lbl替换后);
            Controls.Add(txt替换后);
            Name = "字符替换面板";
            Size = new Size(380, 80);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
