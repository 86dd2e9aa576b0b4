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

            VersionLabel.Text = WebAutomationHelper.AppVersion.Display;
            Shown += async (s, e) => await WebAutomationHelper.UpdateChecker.CheckForUpdateAsync(this);

            // 网站模板（产品与标题）：在新标签页打开
            var 模板工具栏 = new ToolStrip();
            模板工具栏.Items.Add("网站模板", null, (s, e) => AddNewCotrlTab(new IxriNor.网站模板(), "网站模板"));
            Controls.Add(模板工具栏);
        }

        /// <summary>
        /// 启动程序目录下的升级程序（Updater.exe，参数为清单地址），随后关闭主窗口（程序随之退出）以便替换文件
        /// </summary>
        public void LaunchUpdater(string manifestUrl)
        {
            var 升级程序 = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater.exe");
            if (!System.IO.File.Exists(升级程序))
            {
                MessageBox.Show(this, "未找到升级程序：" + 升级程序, "升级", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(升级程序, "\"" + manifestUrl + "\"")
            {
                UseShellExecute = false,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            });
            Close();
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

        // ── 页面菜单（一键入库 / 打开编辑器）所用：浏览器所在标签页中的脚本执行器；标签页的浏览器与执行器由主窗口提供 ──
        public 网页自动化助手.动作.执行器 Get当前执行器(CefSharp.IWebBrowser browser)
        {
            for (var 容器 = (browser as Control)?.Parent; 容器 != null; 容器 = 容器.Parent)
            {
                var 执行器 = 子控件(容器).OfType<网页自动化助手.动作.执行器>().FirstOrDefault();
                if (执行器 != null || 容器 is TabPage) return 执行器;
            }
            return null;
        }

        private static IEnumerable<Control> 子控件(Control 容器) =>
            容器.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(子控件(c)));
        // ── 页面菜单 ──
    }
}
