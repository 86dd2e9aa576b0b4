using System;
using System.Drawing;
using System.Windows.Forms;

namespace SharpBrowser
{
    /// <summary>
    /// 主窗口：标签页承载浏览器与各功能窗口
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly TabControl 标签页;
        private readonly StatusStrip 状态栏;

        public ToolStripStatusLabel VersionLabel { get; }

        public MainForm()
        {
            Text = "网页自动化助手";
            Size = new Size(1280, 800);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("微软雅黑", 9F);

            标签页 = new TabControl { Dock = DockStyle.Fill };
            VersionLabel = new ToolStripStatusLabel();
            状态栏 = new StatusStrip();
            状态栏.Items.Add(VersionLabel);

            Controls.Add(标签页);
            Controls.Add(状态栏);

            // 网站模板（产品与标题）：在新标签页打开
            var 模板工具栏 = new ToolStrip();
            模板工具栏.Items.Add("网站模板", null, (s, e) => AddNewCotrlTab(new IxriNor.网站模板(), "网站模板"));
            Controls.Add(模板工具栏);
        }

        /// <summary>
        /// 以新标签页打开一个控件（窗体以非顶层方式嵌入）
        /// </summary>
        public void AddNewCotrlTab(Control 控件, string 标题)
        {
            if (控件 is Form 窗体)
            {
                窗体.TopLevel = false;
                窗体.FormBorderStyle = FormBorderStyle.None;
                窗体.Visible = true;
            }

            控件.Dock = DockStyle.Fill;
            var 页 = new TabPage(标题);
            页.Controls.Add(控件);
            标签页.TabPages.Add(页);
            标签页.SelectedTab = 页;
        }
    }
}
