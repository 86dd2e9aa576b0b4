/*
 * Tests a CefSharp WinForms browser and the application's main window against a small HTML page
 * served over loopback HTTP. The first two tests create a bare browser, wait for navigation, and
 * then read the page through script evaluation or the DevTools DOM domain. The last two run the
 * main form on an STA thread through 界面Helper.运行. Values are captured inside its callback and
 * asserted only after the window has closed. Every test stops or disposes its page server in a
 * finally or using block.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using CefSharp.WinForms;

namespace WebAutomationHelper.Tests
{
    public class 浏览器Tests
    {
        /// <summary>
        /// Every local server returns this page. The assertions depend on its paragraph with id a
        /// and on its list of exactly three items.
        /// </summary>
        const string 页面 = "<html><body><p id=a>你好</p><ul><li>1</li><li>2</li><li>3</li></ul></body></html>";

        /// <summary>
        /// Gets a free port by binding a TcpListener to port 0 and reading the port the OS
        /// assigned. It stops that listener so the HttpListener can register the same port. The
        /// started listener is returned, and the URL comes back through the out parameter.
        /// </summary>
        static HttpListener 启动页面服务(out string url)
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)t.LocalEndpoint).Port}/";
            t.Stop();
            var 服务 = new HttpListener();
            服务.Prefixes.Add(url);
            服务.Start();
            // A background loop answers each request, whatever its path, with the same page
            // encoded as UTF-8, and closes each response after writing it.
            Task.Run(async () =>
            {
                while (true)
                {
                    var c = await 服务.GetContextAsync();
                    var b = Encoding.UTF8.GetBytes(页面);
                    c.Response.ContentType = "text/html; charset=utf-8";
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            });
            return 服务;
        }

        /// <summary>
        /// Builds a browser that starts loading url at once, then puts the caller's
        /// SynchronizationContext back so the test's later awaits resume on it.
        /// </summary>
        static ChromiumWebBrowser 新浏览器(string url)
        {
            // Mono 的 Control 构造会换掉 xunit 的同步上下文，之后的 await 便无人接续
            var 上下文 = SynchronizationContext.Current;
            var 浏览器 = new ChromiumWebBrowser(url);
            SynchronizationContext.SetSynchronizationContext(上下文);
            return 浏览器;
        }

        [Fact]
        public async Task 加载本机页面并用EvaluateScriptAsync读值()
        {
            var 服务 = 启动页面服务(out var url);
            using var 浏览器 = 新浏览器(url);
            try
            {
                // Waits up to 30 seconds for loading to finish. An ErrorCode of None means the
                // page loaded without a network error.
                Assert.Equal(CefSharp.CefErrorCode.None, (await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(30))).ErrorCode);
                // The script returns an object literal, which arrives as a dictionary keyed by
                // property name. It reads the paragraph text and the number of list items.
                var r = await 浏览器.EvaluateScriptAsync("({ t: document.getElementById('a').textContent, n: document.querySelectorAll('li').length })");
                Assert.True(r.Success, r.Message);
                // Fails unless the result is a string-keyed dictionary, and returns it typed so
                // its keys can be indexed.
                var d = Assert.IsAssignableFrom<IDictionary<string, object>>(r.Result);
                Assert.Equal("你好", d["t"]);
                // Both sides are compared as objects, so the test passes only if the count comes
                // back as an Int32 and not as a double.
                Assert.Equal(3, d["n"]);
            }
            finally { 服务.Stop(); }
        }

        [Fact]
        public async Task 用DevToolsClient查询本机页面节点()
        {
            var 服务 = 启动页面服务(out var url);
            using var 浏览器 = 新浏览器(url);
            try
            {
                await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(30));
                // DOM queries take a root node id, which comes from GetDocumentAsync.
                var dom = 浏览器.GetDevToolsClient().DOM;
                var 根 = (await dom.GetDocumentAsync()).Root.NodeId;
                Assert.Equal(3, (await dom.QuerySelectorAllAsync(根, "li")).NodeIds.Length);
                // A node id of 0 means no match. So #a must be found and #无 must not.
                Assert.NotEqual(0, (await dom.QuerySelectorAsync(根, "#a")).NodeId);
                Assert.Equal(0, (await dom.QuerySelectorAsync(根, "#无")).NodeId);
            }
            finally { 服务.Stop(); }
        }

        [Fact]
        public void 主窗口标签页加载本机页面_右键菜单查看源码打开源码标签()
        {
            // 添加 maps a path to content and returns the server, so calls can be chained. Url is
            // used with "/" appended for the root.
            using var 服务 = new 页面服务().添加("/", 页面);
            string 源码 = null, 标签 = null;
            // The callback runs once the main form is shown. It records 源码 and 标签 for the
            // assertions after 运行 returns and closes the window in every case.
            界面Helper.运行(() => new SharpBrowser.MainForm(), async 主窗 =>
            {
                try
                {
                    // Returns the tab's ChromiumWebBrowser. The second argument, which carries the
                    // cache directory in the shared-cache test, is null here.
                    var 浏览器 = ((SharpBrowser.MainForm)主窗).打开浏览器标签(服务.Url + "/", null, null);
                    await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(20));

                    // Snapshots the menus that already exist so the newly shown context menu can
                    // be told apart below.
                    var 之前 = 所有菜单().ToList();
                    var 按键 = new MouseEventArgs(MouseButtons.Right, 1, 20, 10, 0);
                    // Invokes the protected OnMouseDown and OnMouseUp by reflection with a
                    // right-button event at (20, 10). This simulates the click that opens the
                    // context menu.
                    foreach (var 方法 in new[] { "OnMouseDown", "OnMouseUp" })
                        typeof(ChromiumWebBrowser).GetMethod(方法, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(浏览器, new object[] { 按键 });
                    ContextMenuStrip 菜单 = null;
                    // Polls every 100 ms, up to 200 times (about 20 seconds), for the last visible
                    // ContextMenuStrip that is not in the snapshot. If none appears, 菜单 stays null
                    // and the next line throws.
                    for (int i = 0; i < 200 && (菜单 = 所有菜单().LastOrDefault(m => m.Visible && !之前.Contains(m))) == null; i++) await Task.Delay(100);
                    // Single requires exactly one item whose text contains 查看源码.
                    菜单.Items.OfType<ToolStripMenuItem>().Single(m => m.Text.Contains("查看源码")).PerformClick();

                    var 标签页 = 主窗.Controls.OfType<TabControl>().Single();
                    // Polls the same way until the selected tab holds an HtmlPack whose control
                    // named Html has non-empty text. The pattern also treats a missing control,
                    // which yields null, as not ready.
                    for (int i = 0; i < 200 && (源码 = 标签页.SelectedTab.Controls.OfType<HtmlPack.HtmlPack>().FirstOrDefault()?.Controls.Find("Html", true).FirstOrDefault()?.Text) is not { Length: > 0 }; i++) await Task.Delay(100);
                    标签 = 标签页.SelectedTab.Text;
                }
                finally { 主窗.Close(); }
            });
            Assert.StartsWith("源码 - " + 服务.Url, 标签);
            // The served page has an unquoted id attribute. So this matches only markup that was
            // re-serialized with the attribute quoted, not the served string verbatim.
            Assert.Contains("<p id=\"a\">你好</p>", 源码);
        }

        [Fact]
        public void 同一缓存目录的两个标签共用一个Chromium与Cookie()
        {
            // /set sets a cookie by script that lasts 600 seconds. /get serves a page that sets
            // none.
            using var 服务 = new 页面服务().添加("/set", "<script>document.cookie = 'k=v; max-age=600'</script>").添加("/get", "<p>读</p>");
            // Deleting the directory first keeps a cookie from an earlier run from making the test
            // pass.
            string 缓存目录 = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache", "共用测试");
            if (System.IO.Directory.Exists(缓存目录)) System.IO.Directory.Delete(缓存目录, true);
            object 甲 = null, 乙 = null;
            界面Helper.运行(() => new SharpBrowser.MainForm(), async 主窗 =>
            {
                try
                {
                    var 一 = ((SharpBrowser.MainForm)主窗).打开浏览器标签(服务.Url + "/set", 缓存目录, null);
                    await 一.WaitForNavigationAsync(TimeSpan.FromSeconds(20));
                    var 二 = ((SharpBrowser.MainForm)主窗).打开浏览器标签(服务.Url + "/get", 缓存目录, null);
                    await 二.WaitForNavigationAsync(TimeSpan.FromSeconds(20));
                    // The second tab only loaded /get, so it can show k=v only if it shares cookie
                    // storage with the first tab.
                    甲 = (await 一.EvaluateScriptAsync("document.cookie")).Result;
                    // The pathname prefix confirms that the second tab is on /get when its cookie
                    // is read.
                    乙 = (await 二.EvaluateScriptAsync("location.pathname + ' ' + document.cookie")).Result;
                }
                finally { 主窗.Close(); }
            });
            Assert.Equal("k=v", 甲);
            Assert.Equal("/get k=v", 乙);
        }

        /// <summary>
        /// Reads ToolStripManager's private static list of weak references by reflection and keeps
        /// only the live ContextMenuStrips. It copies them into a list so that each call returns a
        /// fixed snapshot.
        /// </summary>
        static IEnumerable<ContextMenuStrip> 所有菜单() =>
            ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
                .Select(w => w.Target).OfType<ContextMenuStrip>().ToList();
    }
}
