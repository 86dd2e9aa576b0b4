/*
 * Builds a fixed-size modal dialog for picking a folder path. The text box can be typed into, fed
 * tags through 标签选择菜单 at the caret, or filled from a folder browser. 结果路径 is set from the trimmed
 * text only when 确定 is clicked or Enter triggers it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WebAction.右键菜单;

namespace WebAction.实体类.系统操作
{
    /// <summary>
    /// 目录选择窗口：可直接输入（支持 [软件目录] 等标签）、插入标签或浏览选择文件夹
    /// </summary>
    public class 保存路径选择窗口 : Form
    {
        private readonly TextBox txt路径;

        /// <summary>
        /// Stays an empty string when the dialog is cancelled, so the DialogResult tells whether it
        /// holds a choice.
        /// </summary>
        public string 结果路径 { get; private set; } = "";

        public 保存路径选择窗口(string 初始路径)
        {
            Text = "选择目录";
            ClientSize = new Size(560, 90);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Font = new Font("微软雅黑", 9.5f);

            txt路径 = new TextBox { Text = 初始路径 ?? "", Left = 10, Top = 12, Width = 360 };
            var btn标签 = new Button { Text = "标签", Left = 378, Top = 10, Width = 80 };
            var btn浏览 = new Button { Text = "浏览...", Left = 466, Top = 10, Width = 84 };
            var btn确定 = new Button { Text = "确定", DialogResult = DialogResult.OK, Left = 378, Top = 52, Width = 80 };
            var btn取消 = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Left = 466, Top = 52, Width = 84 };
            Controls.AddRange(new Control[] { txt路径, btn标签, btn浏览, btn确定, btn取消 });
            AcceptButton = btn确定;
            CancelButton = btn取消;

            btn标签.Click += (s, e) => 标签选择菜单.Show(btn标签, tag => 标签插入器.InsertTag(tag, txt路径));
            btn浏览.Click += (s, e) =>
            {
                // The browser opens at the typed path; on cancel the text box keeps its text.
                using var dlg = new FolderBrowserDialog { SelectedPath = txt路径.Text };
                if (dlg.ShowDialog(this) == DialogResult.OK) txt路径.Text = dlg.SelectedPath;
            };
            // The handler still runs when 确定 closes the form through its DialogResult. Trimming
            // turns " D:\out " into "D:\out".
            btn确定.Click += (s, e) => 结果路径 = txt路径.Text.Trim();
        }
    }
}
