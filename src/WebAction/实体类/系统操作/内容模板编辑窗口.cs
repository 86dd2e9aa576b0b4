/*
 * A modal WinForms dialog for editing a content template as HTML and choosing a file extension
 * from a fixed list. The constructor stores the initial values, builds the controls, then loads
 * the content into the HtmlEditor and preselects the extension if it is listed. Callers read 结果内容
 * and 选择的后缀 after the dialog closes. Only the confirm button overwrites them, so a cancelled
 * dialog keeps the initial values. The tag button appends a chosen tag to the body HTML.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinHtmlEditor;

namespace WebAction.实体类.系统操作
{
    /// <summary>
    /// 内容模板编辑窗口，用于编辑写入文件内容和文件后缀
    /// </summary>
    public class 内容模板编辑窗口 : Form
    {
        private ComboBox cb后缀;
        private HtmlEditor htmlEditor;
        private Button btn确定;
        private Button btn取消;
        private Button btn插入标签;

        public string 结果内容 { get; private set; } = "";
        public string 选择的后缀 { get; private set; } = ".txt";

        /// <summary>
        /// InitUI must run before the two checks below, because it creates htmlEditor and cb后缀.
        /// </summary>
        public 内容模板编辑窗口(string 初始内容, string 初始后缀 = ".txt")
        {
            this.结果内容 = 初始内容;
            this.选择的后缀 = 初始后缀;
            InitUI();
            // Null or empty content leaves the editor blank, while 结果内容 still holds the argument
            // as given.
            if (!string.IsNullOrEmpty(初始内容))
                htmlEditor.BodyInnerHTML = 初始内容;
            // An unlisted extension leaves the combo box on .txt, but 选择的后缀 keeps the unlisted
            // value until confirm replaces it.
            if (cb后缀.Items.Contains(初始后缀))
                cb后缀.SelectedItem = 初始后缀;
        }

        private void InitUI()
        {
            this.Text = "内容模板编辑器";
            this.Size = new Size(960, 680);
            this.MinimumSize = new Size(700, 500);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Font = new Font("微软雅黑", 10);

            // 顶部工具栏区域
            var pnlTop = new Panel { Dock = DockStyle.Top, Height = 42 };
            var lb后缀 = new Label { Text = "文件后缀：", AutoSize = true, Left = 8, Top = 12 };
            cb后缀 = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Left = 76, Top = 8,
                Width = 100,
            };
            cb后缀.Items.AddRange(new object[] { ".txt", ".html", ".htm", ".csv", ".json", ".xml", ".log" });
            cb后缀.SelectedIndex = 0;

            btn插入标签 = new Button { Text = "📌 插入标签", Left = 196, Top = 7, Width = 110, Height = 28, FlatStyle = FlatStyle.Flat };
            btn插入标签.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(180, 180, 180);
            btn插入标签.Click += Btn插入标签_Click;

            var lbTip = new Label { Text = "支持所有标签，如 [当前标题] [临时变量1] 等，执行时自动替换为实际数据",
                AutoSize = true, Left = 320, Top = 13, ForeColor = System.Drawing.Color.Gray };

            pnlTop.Controls.AddRange(new Control[] { lb后缀, cb后缀, btn插入标签, lbTip });

            // HTML编辑器主体
            htmlEditor = new HtmlEditor
            {
                Dock = DockStyle.Fill,
                ShowToolBar = true,
                ShowStatusBar = true,
                EnterToBR = false,
            };

            // 底部按钮区域
            var pnlBottom = new Panel { Dock = DockStyle.Bottom, Height = 46 };
            btn确定 = new Button
            {
                Text = "✔ 确定", Width = 100, Height = 32,
                BackColor = System.Drawing.Color.FromArgb(0, 120, 215),
                ForeColor = System.Drawing.Color.White,
                FlatStyle = FlatStyle.Flat,
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            btn取消 = new Button
            {
                Text = "✖ 取消", Width = 80, Height = 32,
                FlatStyle = FlatStyle.Flat,
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            btn确定.FlatAppearance.BorderSize = 0;
            btn取消.FlatAppearance.BorderSize = 0;
            btn确定.Click += Btn确定_Click;
            // Cancel closes the dialog through its DialogResult alone, with no handler.
            btn取消.DialogResult = DialogResult.Cancel;

            // 使用 Resize & Load 来定位按钮
            pnlBottom.Controls.Add(btn确定);
            pnlBottom.Controls.Add(btn取消);
            pnlBottom.Resize += (s, e) => 调整底部按钮位置(pnlBottom);
            this.Load += (s, e) => 调整底部按钮位置(pnlBottom);

            // The Fill control is added first and the docked panels after, because WinForms docks
            // in reverse z-order; this lets the panels claim their edges and the editor fill the
            // rest.
            this.Controls.Add(htmlEditor);
            this.Controls.Add(pnlBottom);
            this.Controls.Add(pnlTop);
            // With no accept button, Enter is not bound to confirm.
            this.AcceptButton = null;
            this.CancelButton = btn取消;
        }

        /// <summary>
        /// Right-aligns both buttons with 8 px gaps. For a panel 944 px wide, 取消 lands at
        /// 944-80-8=856 and 确定 at 856-100-8=748.
        /// </summary>
        private void 调整底部按钮位置(Panel pnl)
        {
            btn取消.Left = pnl.Width - btn取消.Width - 8;
            btn取消.Top = 7;
            btn确定.Left = btn取消.Left - btn确定.Width - 8;
            btn确定.Top = 7;
        }

        private void Btn插入标签_Click(object sender, EventArgs e)
        {
            WebAction.右键菜单.标签选择菜单.Show(btn插入标签, tag =>
            {
                // Appends the tag at the end of the body, not at the caret, by rewriting the whole
                // inner HTML.
                htmlEditor.BodyInnerHTML = htmlEditor.BodyInnerHTML + tag;
            });
        }

        private void Btn确定_Click(object sender, EventArgs e)
        {
            // A null body becomes an empty string, and a missing selection falls back to .txt.
            结果内容 = htmlEditor.BodyInnerHTML ?? "";
            选择的后缀 = cb后缀.SelectedItem?.ToString() ?? ".txt";
            this.DialogResult = DialogResult.OK;
        }
    }
}
