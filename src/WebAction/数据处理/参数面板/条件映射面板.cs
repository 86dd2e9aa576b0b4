/*
 * Builds an ordered list of 逻辑判断规则 entries from four input fields. The add button appends an entry
 * made from the current inputs, delete removes the selected entry, and selecting an entry copies
 * it back into the inputs. LoadFromJson replaces the list with 条件列表 from a 条件映射规则, and BuildJson
 * casts the list items back into one. The ListBox displays each entry through its ToString.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WebAction.实体类;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 条件映射规则的参数面板：逐条添加“条件 [值] → 返回值”
    /// </summary>
    public class 条件映射面板 : UserControl, IParamPanel
    {
        private IContainer components;
        private ListBox lst条件;
        private ComboBox cbo判断条件;
        private TextBox txt判断值;
        private TextBox txt返回值;
        private TextBox txt否则返回值;
        private Button btn添加;
        private Button btn删除;

        public 条件映射面板()
        {
            InitializeComponent();
            // SelectedIndex 0 needs 判断条件列表 to have at least one entry. Because the combo box is
            // DropDownList, only listed conditions can be chosen.
            cbo判断条件.Items.AddRange(条件映射规则.判断条件列表);
            cbo判断条件.SelectedIndex = 0;
            // Each click adds a new object, even if it is identical to one already listed. Editing
            // an entry therefore means adding the changed copy and then deleting the old one.
            btn添加.Click += (s, e) => lst条件.Items.Add(new 逻辑判断规则
            {
                判断条件 = cbo判断条件.Text,
                判断值 = txt判断值.Text,
                返回值 = txt返回值.Text,
                否则返回值 = txt否则返回值.Text
            });
            // RemoveAt(-1) would throw when nothing is selected, hence the check.
            btn删除.Click += (s, e) => { if (lst条件.SelectedIndex >= 0) lst条件.Items.RemoveAt(lst条件.SelectedIndex); };
            // 选中一条时把它的内容填回输入框，便于改后重新添加
            lst条件.SelectedIndexChanged += (s, e) =>
            {
                // Clearing the selection raises the event with a null item, which is skipped here.
                if (!(lst条件.SelectedItem is 逻辑判断规则 r)) return;
                cbo判断条件.Text = r.判断条件;
                txt判断值.Text = r.判断值;
                txt返回值.Text = r.返回值;
                txt否则返回值.Text = r.否则返回值;
            };
        }

        public void LoadFromJson(string json)
        {
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<条件映射规则>(json);
            if (rule == null) return;
            // Clearing first makes loading replace the list instead of adding to it.
            lst条件.Items.Clear();
            lst条件.Items.AddRange(rule.条件列表.Cast<object>().ToArray());
        }

        public string BuildJson()
        {
            // The cast requires every item to be a 逻辑判断规则. That holds because only the add button
            // and LoadFromJson put items in the list.
            return JsonConvert.SerializeObject(new 条件映射规则
            {
                条件列表 = lst条件.Items.Cast<逻辑判断规则>().ToList()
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
        /// These labels are created inline and kept in no field, since nothing refers to them
        /// later.
        /// </summary>
        private static Label 标签(string 文本, int x, int y)
            => new Label { AutoSize = true, Location = new Point(x, y), Text = 文本 };

        private void InitializeComponent()
        {
            lst条件 = new ListBox();
            cbo判断条件 = new ComboBox();
            txt判断值 = new TextBox();
            txt返回值 = new TextBox();
            txt否则返回值 = new TextBox();
            btn添加 = new Button();
            btn删除 = new Button();
            SuspendLayout();
            // cbo判断条件
            cbo判断条件.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo判断条件.Location = new Point(80, 10);
            cbo判断条件.Name = "cbo判断条件";
            cbo判断条件.Size = new Size(120, 25);
            cbo判断条件.TabIndex = 1;
            // txt判断值
            txt判断值.Location = new Point(280, 10);
            txt判断值.Name = "txt判断值";
            txt判断值.Size = new Size(200, 23);
            txt判断值.TabIndex = 2;
            // txt返回值
            txt返回值.Location = new Point(80, 44);
            txt返回值.Name = "txt返回值";
            txt返回值.Size = new Size(120, 23);
            txt返回值.TabIndex = 3;
            // txt否则返回值
            txt否则返回值.Location = new Point(280, 44);
            txt否则返回值.Name = "txt否则返回值";
            txt否则返回值.Size = new Size(200, 23);
            txt否则返回值.TabIndex = 4;
            // btn添加
            btn添加.Location = new Point(490, 9);
            btn添加.Name = "btn添加";
            btn添加.Size = new Size(80, 25);
            btn添加.TabIndex = 5;
            btn添加.Text = "添加";
            // btn删除
            btn删除.Location = new Point(490, 43);
            btn删除.Name = "btn删除";
            btn删除.Size = new Size(80, 25);
            btn删除.TabIndex = 6;
            btn删除.Text = "删除";
            // lst条件
            lst条件.Location = new Point(8, 78);
            lst条件.Name = "lst条件";
            lst条件.Size = new Size(562, 200);
            lst条件.TabIndex = 7;
            // 条件映射面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(标签("判断条件：", 8, 14));
            Controls.Add(cbo判断条件);
            Controls.Add(标签("判断值：", 210, 14));
            Controls.Add(txt判断值);
            Controls.Add(标签("返回值：", 8, 48));
            Controls.Add(txt返回值);
            Controls.Add(标签("否则返回：", 210, 48));
            Controls.Add(txt否则返回值);
            Controls.Add(btn添加);
            Controls.Add(btn删除);
            Controls.Add(lst条件);
            Name = "条件映射面板";
            Size = new Size(580, 290);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
