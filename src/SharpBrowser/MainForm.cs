/*
 * Main window that hosts browsers and tool windows as tabs. The toolbar opens blank browser tabs,
 * the cache manager dialog, and embedded forms such as the schedule plan window. Each browser tab
 * is a panel holding an address box, the Chromium browser and a script executor at the bottom. A
 * browser that needs its own cache folder or a proxy gets a separate RequestContext, and proxy
 * logins are answered by a request handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;

namespace SharpBrowser
{
    /// <summary>
    /// 主窗口：标签页承载浏览器与各功能窗口
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly TabControl 标签页;
        private readonly StatusStrip 状态栏;
        private readonly ToolStrip 工具栏;

        public ToolStripStatusLabel VersionLabel { get; }

        public MainForm()
        {
            Text = "网页自动化助手";
            Size = new Size(1280, 800);
            StartPosition = FormStartPosition.CenterScreen;
            WindowState = FormWindowState.Maximized;
            Font = new Font("微软雅黑", 9F);

            标签页 = new TabControl { Dock = DockStyle.Fill };
            VersionLabel = new ToolStripStatusLabel();
            状态栏 = new StatusStrip();
            状态栏.Items.Add(VersionLabel);

            工具栏 = new ToolStrip();
            工具栏.Items.Add("新建浏览器", null, (s, e) => 打开浏览器标签("about:blank", null, null));
            工具栏.Items.Add("缓存管理", null, (s, e) => 打开缓存管理());
            // 网站模板（产品与标题）：在新标签页打开
            工具栏.Items.Add("网站模板", null, (s, e) => AddNewCotrlTab(new IxriNor.网站模板(), "网站模板"));
            工具栏.Items.Add("调度方案", null, (s, e) => AddNewCotrlTab(new MyChrom.调度工具.调度方案窗口(this), "调度方案"));

            Controls.Add(标签页);
            Controls.Add(工具栏);
            Controls.Add(状态栏);

            VersionLabel.Text = WebAutomationHelper.AppVersion.Display;
            // The update check starts after the form is first shown, and it receives this form.
            Shown += async (s, e) => await WebAutomationHelper.UpdateChecker.CheckForUpdateAsync(this);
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

            // The manifest URL is wrapped in quotes so it arrives as one argument even if it
            // contains spaces. The working directory is the program folder.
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
                // A Form can only sit inside a TabPage when it is not top-level. It is also made
                // visible here, because it is never shown with Show.
                窗体.TopLevel = false;
                窗体.FormBorderStyle = FormBorderStyle.None;
                窗体.Visible = true;
            }

            控件.Dock = DockStyle.Fill;
            var 页 = new TabPage(标题);
            页.Controls.Add(控件);
            标签页.TabPages.Add(页);
            // Selecting the new page here is what 调度方案窗口 reverses after it opens a browser tab.
            标签页.SelectedTab = 页;
        }

        /// <summary>
        /// 在缓存管理中选定缓存名称、代理与指纹后，以该缓存目录和代理打开浏览器标签
        /// </summary>
        public void 打开缓存管理()
        {
            using (var 窗口 = new MyChrom.Plugins.缓存管理 { Font = Font })
            {
                if (窗口.ShowDialog(this) != DialogResult.OK) return;
                // The chosen cache name becomes cache\<name> under the program folder.
                打开浏览器标签("about:blank", System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache", 窗口.CacheName), 窗口.SelectedProxy);
            }
        }

        /// <summary>
        /// 以新标签页打开浏览器（地址栏、页面、下方脚本执行器）：缓存目录为浏览器的缓存路径（空则临时目录），代理的账号由请求处理器应答代理的认证
        /// </summary>
        public ChromiumWebBrowser 打开浏览器标签(string 网址, string 缓存目录, 网页自动化助手.代理IP.ProxyInfo 代理)
        {
            RequestContext 上下文 = null;
            // With no cache folder and no proxy, the null context makes the browser use the global
            // request context. Otherwise a new context is created, and CachePath stays null when
            // only a proxy is given.
            if (!string.IsNullOrEmpty(缓存目录) || 代理 != null)
            {
                上下文 = new RequestContext(new RequestContextSettings { CachePath = 缓存目录 });
                if (代理 != null)
                    上下文.SetPreference("proxy", new Dictionary<string, object> { ["mode"] = "fixed_servers", ["server"] = $"{代理.Host}:{代理.Port}" }, out _);
            }

            // The login handler is attached only when the proxy has a username; otherwise
            // RequestHandler stays null.
            var 浏览器 = new ChromiumWebBrowser(网址, 上下文) { Dock = DockStyle.Fill, MenuHandler = new 页面菜单处理(this), RequestHandler = string.IsNullOrEmpty(代理?.Username) ? null : new 代理认证处理(代理) };
            浏览器.JavascriptMessageReceived += MyChrom.Hanld.JsEvent.Browser_JavascriptMessageReceived;
            var 地址栏 = new TextBox { Dock = DockStyle.Top, Text = 网址 };
            地址栏.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) 浏览器.Load(地址栏.Text); };
            // The executor gets the last segment of the cache path as its cache name, or null for
            // a browser without a cache folder.
            var 执行器 = new 网页自动化助手.动作.执行器(浏览器, string.IsNullOrEmpty(缓存目录) ? null : System.IO.Path.GetFileName(缓存目录)) { Dock = DockStyle.Bottom, Height = 290 };

            var 面板 = new Panel();
            面板.Controls.Add(浏览器);
            面板.Controls.Add(地址栏);
            面板.Controls.Add(执行器);
            AddNewCotrlTab(面板, "新标签页");
            // AddNewCotrlTab has just selected the new page, so SelectedTab is the page that holds
            // this browser. It is captured for the title handler.
            var 页 = 标签页.SelectedTab;
            浏览器.AddressChanged += (s, e) => 界面执行(() => 地址栏.Text = e.Address);
            // A title longer than 20 characters is cut to its first 20 characters plus "...".
            浏览器.TitleChanged += (s, e) => { if (!string.IsNullOrEmpty(e.Title)) 界面执行(() => 页.Text = e.Title.Length > 20 ? e.Title.Substring(0, 20) + "..." : e.Title); };
            return 浏览器;
        }

        /// <summary>
        /// CefSharp raises address and title events off the UI thread. So updates are marshalled
        /// with BeginInvoke when needed, and dropped once the form is disposed.
        /// </summary>
        private void 界面执行(Action 操作)
        {
            if (IsDisposed) return;
            if (InvokeRequired) BeginInvoke(操作); else 操作();
        }

        /// <summary>
        /// 页面右键：在鼠标处弹出页面菜单
        /// </summary>
        private sealed class 页面菜单处理 : IContextMenuHandler
        {
            private readonly MainForm _主窗口;
            public 页面菜单处理(MainForm 主窗口) => _主窗口 = 主窗口;

            public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters)
            {
                WebAction.Cef页面菜单.页面菜单Strip构建器.Build(chromiumWebBrowser, browser, parameters, _主窗口).Show(Cursor.Position);
                // Returning true tells CEF the menu was handled here, so its default context menu
                // is not shown.
                return true;
            }
        }

        /// <summary>
        /// 代理要求认证时以代理的账号密码应答
        /// </summary>
        private sealed class 代理认证处理 : IRequestHandler
        {
            private readonly 网页自动化助手.代理IP.ProxyInfo _代理;
            public 代理认证处理(网页自动化助手.代理IP.ProxyInfo 代理) => _代理 = 代理;

            public bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
            {
                // Only proxy challenges are answered. Returning false for a server challenge
                // leaves CEF to cancel that request.
                if (!isProxy) return false;
                callback.Continue(_代理.Username, _代理.Password);
                return true;
            }
        }

        /// <summary>
        /// 浏览器所在标签页中的脚本执行器（页面菜单的一键入库 / 打开编辑器所用）
        /// </summary>
        public 网页自动化助手.动作.执行器 Get当前执行器(IWebBrowser browser)
        {
            // Walks up the browser's parents and searches all descendants at each level for an
            // executor. The walk stops at the enclosing TabPage, so an executor from another tab
            // is never returned.
            for (var 容器 = (browser as Control)?.Parent; 容器 != null; 容器 = 容器.Parent)
            {
                var 执行器 = 子控件(容器).OfType<网页自动化助手.动作.执行器>().FirstOrDefault();
                if (执行器 != null || 容器 is TabPage) return 执行器;
            }
            return null;
        }

        /// <summary>
        /// Recursive depth-first listing of all descendant controls, each control before its
        /// children.
        /// </summary>
        private static IEnumerable<Control> 子控件(Control 容器) =>
            容器.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(子控件(c)));
    }
}
