/*
 * Edits the length of a character-truncation rule (字符截取规则) and converts it to and from JSON.
 * LoadFromJson copies a stored length into a spin box limited to 1..99999, and BuildJson reads
 * that box back into a new rule. The box is the only state the two methods share, so a load
 * followed by a build returns the same length.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 截取字符规则的参数面板
    /// </summary>
    public class 字符截取面板 : UserControl, IParamPanel
    {
        private IContainer components;
        private Label lbl截取长度;
        private NumericUpDown num截取长度;

        public 字符截取面板()
        {
            // Must run before LoadFromJson or BuildJson, because both use the spin box it creates.
            InitializeComponent();
        }

        public void LoadFromJson(string json)
        {
            // Empty or null JSON leaves the designer default of 100 in place.
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<字符截取规则>(json);
            // NumericUpDown throws when the value falls outside 1..99999, so a stored length of 0
            // or above 99999 fails here.
            if (rule != null)
                num截取长度.Value = rule.截取长度;
        }

        public string BuildJson()
        {
            // The control only holds whole numbers within int range, so the cast loses nothing.
            return JsonConvert.SerializeObject(new 字符截取规则
            {
                截取长度 = (int)num截取长度.Value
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
        /// BeginInit holds back the spin box's range checks until EndInit, so setting Maximum,
        /// Minimum and the default of 100 here cannot throw.
        /// </summary>
        private void InitializeComponent()
        {
            lbl截取长度 = new Label();
            num截取长度 = new NumericUpDown();
            ((ISupportInitialize)num截取长度).BeginInit();
            SuspendLayout();
            // lbl截取长度
            lbl截取长度.AutoSize = true;
            lbl截取长度.Location = new Point(8, 14);
            lbl截取长度.Name = "lbl截取长度";
            lbl截取长度.Size = new Size(56, 17);
            lbl截取长度.TabIndex = 0;
            lbl截取长度.Text = "截取长度：";
            // num截取长度
            num截取长度.Location = new Point(80, 10);
            num截取长度.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            num截取长度.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            num截取长度.Name = "num截取长度";
            num截取长度.Size = new Size(100, 23);
            num截取长度.TabIndex = 1;
            num截取长度.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 字符截取面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbl截取长度);
            Controls.Add(num截取长度);
            Name = "字符截取面板";
            Size = new Size(380, 45);
            ((ISupportInitialize)num截取长度).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
