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
            Controls.Add(创建缓存管理工具栏());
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

        #region 浏览器配置：缓存管理 → 独立缓存与代理的浏览器标签
        private ToolStrip 创建缓存管理工具栏()
        {
            var 工具栏 = new ToolStrip();
            工具栏.Items.Add("缓存管理", null, (s, e) => 打开缓存管理());
            return 工具栏;
        }

        /// <summary>
        /// 在缓存管理中选定缓存名称、代理与指纹后，以该缓存目录和代理打开浏览器标签
        /// </summary>
        public void 打开缓存管理()
        {
            using (var 窗口 = new MyChrom.Plugins.缓存管理())
            {
                if (窗口.ShowDialog(this) != DialogResult.OK) return;
                var 代理 = 窗口.SelectedProxy;
                打开浏览器标签("about:blank", System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache", 窗口.CacheName), 代理 == null ? null : $"{代理.Host}:{代理.Port}");
            }
        }

        /// <summary>
        /// 以新标签页打开浏览器：缓存目录为浏览器的缓存路径，代理为 host:port
        /// </summary>
        public CefSharp.WinForms.ChromiumWebBrowser 打开浏览器标签(string 网址, string 缓存目录, string 代理)
        {
            var 上下文 = new CefSharp.RequestContext(new CefSharp.RequestContextSettings { CachePath = 缓存目录 });
            if (!string.IsNullOrEmpty(代理))
                上下文.SetPreference("proxy", new System.Collections.Generic.Dictionary<string, object> { ["mode"] = "fixed_servers", ["server"] = 代理 }, out _);
            var 浏览器 = new CefSharp.WinForms.ChromiumWebBrowser(网址, 上下文) { Dock = DockStyle.Fill };
            var 地址栏 = new TextBox { Dock = DockStyle.Top, Text = 网址 };
            地址栏.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) 浏览器.Load(地址栏.Text); };
            var 面板 = new Panel();
            面板.Controls.Add(浏览器);
            面板.Controls.Add(地址栏);
            AddNewCotrlTab(面板, System.IO.Path.GetFileName(缓存目录));
            return 浏览器;
        }
        #endregion
    }
}
