/*
 * Edits the 最大长度 setting of 长度限制规则 through a numeric box limited to 1–99999 with a default of 500,
 * and converts it to and from JSON.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Newtonsoft.Json;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>长度限制规则的参数面板</summary>
    public class 长度限制面板 : UserControl, IParamPanel
    {
        private IContainer components = null;
        private Label lbl最大长度;
        private NumericUpDown num最大长度;

        public 长度限制面板()
        {
            InitializeComponent();
        }

        public void LoadFromJson(string json)
        {
            if (string.IsNullOrEmpty(json)) { return; }
            var rule = JsonConvert.DeserializeObject<长度限制规则>(json);
            if (rule != null)
            {
                // NumericUpDown throws ArgumentOutOfRangeException for a value outside 1–99999, so
                // stored JSON holding 0, for example, fails here instead of being clamped.
                num最大长度.Value = rule.最大长度;
            }
        }

        public string BuildJson()
        {
            // The box value is cast to int, and its 1–99999 range always fits.
            var rule = new 长度限制规则
            {
                最大长度 = (int)num最大长度.Value
            };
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
            this.lbl最大长度 = new Label();
            this.num最大长度 = new NumericUpDown();
            ((ISupportInitialize)(this.num最大长度)).BeginInit();
            this.SuspendLayout();

            this.lbl最大长度.AutoSize = true;
            this.lbl最大长度.Location = new System.Drawing.Point(8, 14);
            this.lbl最大长度.Name = "lbl最大长度";
            this.lbl最大长度.Size = new System.Drawing.Size(56, 17);
            this.lbl最大长度.TabIndex = 0;
            this.lbl最大长度.Text = "最大长度：";

            this.num最大长度.Location = new System.Drawing.Point(80, 10);
            this.num最大长度.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.num最大长度.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.num最大长度.Name = "num最大长度";
            this.num最大长度.Size = new System.Drawing.Size(100, 23);
            this.num最大长度.TabIndex = 1;
            this.num最大长度.Value = new decimal(new int[] { 500, 0, 0, 0 });

            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbl最大长度);
            this.Controls.Add(this.num最大长度);
            this.Name = "长度限制面板";
            this.Size = new System.Drawing.Size(380, 45);
            ((ISupportInitialize)(this.num最大长度)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
