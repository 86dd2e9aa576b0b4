/*
 * Tests proxy-line parsing, the cache manager's delete command, and a full flow that opens a
 * browser tab with its own cache directory through a proxy that requires a password. UI tests run
 * forms through 界面Helper.运行 and find controls by name or text. The proxy test runs a minimal
 * loopback HTTP proxy on background tasks. A WinForms timer drives the windows one step at a time,
 * advancing only when the window a step expects is on top.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CefSharp.WinForms;
using MyChrom.Plugins;
using SharpBrowser;
using 网页自动化助手.代理IP;

namespace WebAutomationHelper.Tests
{
    public class 浏览器配置Tests
    {
        [Fact]
        public void 代理行解析()
        {
            // Surrounding spaces are trimmed, and the line splits on "|" into host, port, user and
            // password.
            var p = ProxyStringParser.Parse(" 10.0.0.5|8080|user|pass ");
            Assert.Equal(("10.0.0.5", 8080, "user", "pass"), (p.Host, p.Port, p.Username, p.Password));
            // A two-field line gives an empty username, not null.
            Assert.Equal("", ProxyStringParser.Parse("proxy.local|3128").Username);
            // Each line must be rejected with null: empty, host only, a non-numeric port, a port
            // above 65535, an empty host, and five fields.
            foreach (var 坏行 in new[] { "", "10.0.0.5", "10.0.0.5|abc", "10.0.0.5|70000", "|8080", "a|1|b|c|d" })
                Assert.Null(ProxyStringParser.Parse(坏行));
        }

        [Fact]
        public void 删除勾选的缓存文件夹()
        {
            // Creates three cache folders, each with a Default subfolder, for 缓存管理 to list.
            string 根 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache");
            foreach (var 名 in new[] { "甲", "乙", "丙" }) Directory.CreateDirectory(Path.Combine(根, 名, "Default"));

            var 剩余 = new List<string>();
            界面Helper.运行(() => new 缓存管理(), 窗体 =>
            {
                var 列表 = 窗体.Controls.Find("listView1", true).OfType<ListView>().Single();
                // Checks every row except 丙, matching on the second column's text.
                foreach (ListViewItem 项 in 列表.Items) 项.Checked = 项.SubItems[1].Text != "丙";
                // The confirmation this command shows is answered Yes through 运行's 回答 argument.
                列表.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "删除全部勾选项").PerformClick();
                // Records the rows that remain while the form is still open.
                剩余.AddRange(列表.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                窗体.Close();
            }, 回答: DialogResult.Yes);

            Assert.False(Directory.Exists(Path.Combine(根, "甲")) || Directory.Exists(Path.Combine(根, "乙")));
            Assert.Contains("丙", 剩余);
            Assert.DoesNotContain("甲", 剩余);
        }

        [Fact]
        public void 缓存管理打开带独立缓存与代理账号的浏览器标签()
        {
            // 回环代理：要求账号 alice/secret（Basic），记下带账号的请求行并回一页
            var 请求行 = new ConcurrentQueue<string>();
            // Port 0 lets the OS choose. The chosen port is read from LocalEndpoint when the proxy
            // line is typed into the import dialog.
            var 代理 = new TcpListener(IPAddress.Loopback, 0);
            代理.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var 连接 = await 代理.AcceptTcpClientAsync();
                    // Each connection is served on its own task, so a slow client does not hold up
                    // accepting the next one.
                    _ = Task.Run(() =>
                    {
                        using (连接)
                        {
                            var 流 = 连接.GetStream();
                            // Reads until the blank line that ends the headers or until the peer
                            // closes. Bytes are decoded as ASCII and never parsed beyond string
                            // searches.
                            var 头 = "";
                            var 缓冲 = new byte[4096];
                            int n;
                            while (!头.Contains("\r\n\r\n") && (n = 流.Read(缓冲, 0, 缓冲.Length)) > 0) 头 += Encoding.ASCII.GetString(缓冲, 0, n);
                            // The account must appear as the exact Basic header value, Base64 of
                            // the name and password joined by a colon.
                            bool 有账号 = 头.Contains("Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("alice:secret")));
                            // Only the first line of an authorized request is recorded. For a
                            // proxied GET this holds the method, the absolute URL and the version.
                            if (有账号) 请求行.Enqueue(头.Split('\r')[0]);
                            // Without credentials the proxy replies 407 with a Basic challenge, so
                            // the browser has to retry with the configured account.
                            var 回应 = Encoding.ASCII.GetBytes(有账号 ? "HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"
                                : "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"p\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                            流.Write(回应, 0, 回应.Length);
                        }
                    });
                }
            });
            string 缓存目录 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache", "配置测试");
            if (Directory.Exists(缓存目录)) Directory.Delete(缓存目录, true);
            // Removes the stored proxy list so the import step leaves exactly one entry, which
            // step 4 waits for.
            File.Delete(代理IP管理.存储路径);

            // 逐步操作最上层的窗口：缓存管理 → 选择代理 → 导入粘贴的一行 → 选中 → 设置 → 标签页打开网址
            int 步 = 0;
            // BeginInvoke queues the click, so a click that opens a modal window does not block
            // the timer tick that issued it.
            void 点(Control 按钮) => 按钮.BeginInvoke(new Action(() => ((IButtonControl)按钮).PerformClick()));
            Control 找(Form f, string 名) => f.Controls.Find(名, true).Single();
            // Finds a button by its text among the controls of the form's single Panel.
            Control 按钮(Form f, string 文字) => f.Controls.OfType<Panel>().Single().Controls.Cast<Control>().Single(b => b.Text == 文字);
            var 消息 = 界面Helper.运行(() => new MainForm(), 主窗 =>
            {
                var 驱动 = new System.Windows.Forms.Timer { Interval = 100 };
                // Each tick tests the current step's condition. If it fails, return skips the
                // increment, so the step is retried 100 ms later.
                驱动.Tick += (s, e) =>
                {
                    // The last form in OpenForms is taken as the one on top.
                    var 顶 = Application.OpenForms.Cast<Form>().Last();
                    if (步 == 0) 主窗.BeginInvoke(new Action(() => 主窗.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == "缓存管理").PerformClick()));
                    else if (步 == 1 && 顶 is 缓存管理) { ((CheckBox)找(顶, "chk代理IP")).Checked = true; 点(找(顶, "btn选择代理")); }
                    else if (步 == 2 && 顶 is 代理IP管理) 点(按钮(顶, "导入代理"));
                    else if (步 == 3 && 顶 is 导入代理) { 找(顶, "txtContent").Text = $"127.0.0.1|{((IPEndPoint)代理.LocalEndpoint).Port}|alice|secret"; 点(找(顶, "btnOK")); }
                    else if (步 == 4 && 顶 is 代理IP管理 && 顶.Controls.OfType<ListView>().Single().Items.Count == 1) { 顶.Controls.OfType<ListView>().Single().Items[0].Selected = true; 点(按钮(顶, "选择")); }
                    else if (步 == 5 && 顶 is 缓存管理) { 找(顶, "textBox1").Text = "配置测试"; 点(找(顶, "button1")); }
                    else if (步 == 6 && 顶 is MainForm && FindBrowser(主窗) is ChromiumWebBrowser 浏览器) 浏览器.Load("http://profile.test/");
                    else if (步 == 7 && 请求行.Any(l => l.Contains("profile.test"))) { 驱动.Dispose(); 主窗.Close(); }
                    else return;
                    // Step 7 ends the run only after the proxy has logged an authorized request
                    // for the host that step 6 loaded.
                    步++;
                };
                驱动.Start();
            });
            代理.Stop();

            // No message box may appear anywhere in the flow.
            Assert.Empty(消息);
            Assert.Contains(请求行, l => l.StartsWith("GET http://profile.test/"));
            // The named cache directory must contain files, showing that the tab wrote its profile
            // data there.
            Assert.NotEmpty(Directory.GetFiles(缓存目录, "*", SearchOption.AllDirectories));
        }

        /// <summary>
        /// Depth-first search that returns the first ChromiumWebBrowser in the control tree, or
        /// null if there is none.
        /// </summary>
        static ChromiumWebBrowser FindBrowser(Control c) =>
            c as ChromiumWebBrowser ?? c.Controls.Cast<Control>().Select(FindBrowser).FirstOrDefault(b => b != null);
    }
}
