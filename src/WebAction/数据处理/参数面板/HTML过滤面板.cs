/*
 * Shows 42 tag choices as checkboxes, labelled by HTML标签过滤Helper.GetDescription for each index,
 * and stores the checked positions in HTML过滤规则 as a comma-separated string. LoadFromJson parses
 * that string back into checks, and BuildJson joins CheckedIndices.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WebAction.数据处理.规则实现;
using 网页自动化助手.动作.数据处理.工具类;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// HTML过滤规则的参数面板（勾选要过滤的标签，按序号保存）
    /// </summary>
    public class HTML过滤面板 : UserControl, IParamPanel
    {
        /// <summary>
        /// Item positions 0 to 41 double as the saved numbers, so a saved number is only shown if
        /// it is below this count.
        /// </summary>
        private const int 规则数量 = 42;
        private IContainer components;
        private Label lbl标签;
        private CheckedListBox lst标签;

        public HTML过滤面板()
        {
            InitializeComponent();
            for (int i = 0; i < 规则数量; i++)
                lst标签.Items.Add(HTML标签过滤Helper.GetDescription(i));
        }

        public void LoadFromJson(string json)
        {
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<HTML过滤规则>(json);
            if (rule == null) return;
            // 序号字符串如 "0,4,13"，无效或越界的序号忽略
            var 序号 = (rule.过滤标签序号 ?? "").Split(',')
                .Select(s => int.TryParse(s.Trim(), out int v) ? v : -1).ToList();
            // Every item is set, so loading replaces any earlier checks. For example, "0,4,x"
            // checks items 0 and 4, and the unparsable part becomes -1, which matches nothing.
            for (int i = 0; i < 规则数量; i++)
                lst标签.SetItemChecked(i, 序号.Contains(i));
        }

        public string BuildJson()
        {
            // CheckedIndices comes in list order, so the result is ascending, such as "0,4,13".
            // With nothing checked, the string is empty.
            return JsonConvert.SerializeObject(new HTML过滤规则
            {
                过滤标签序号 = string.Join(",", lst标签.CheckedIndices.Cast<int>())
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
            lbl标签 = new Label();
            lst标签 = new CheckedListBox();
            SuspendLayout();
            // lbl标签
            lbl标签.AutoSize = true;
            lbl标签.Location = new Point(8, 8);
            lbl标签.Name = "lbl标签";
            lbl标签.TabIndex = 0;
            lbl标签.Text = "勾选要过滤的标签：";
            // lst标签
            lst标签.CheckOnClick = true;
            lst标签.Location = new Point(8, 30);
            lst标签.MultiColumn = true;
            lst标签.ColumnWidth = 180;
            lst标签.Name = "lst标签";
            lst标签.Size = new Size(560, 300);
            lst标签.TabIndex = 1;
            // HTML过滤面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbl标签);
            Controls.Add(lst标签);
            Name = "HTML过滤面板";
            Size = new Size(580, 340);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
