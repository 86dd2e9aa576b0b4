/*
 * Tests the script executor end to end. Each test stores numbered steps in a freshly created
 * project, hosts an executor control in a form, selects that project through its three combo boxes
 * and starts a run. It then checks which paths reached a loopback HTTP listener and what status
 * each script grid row shows. The constructor starts the listener on a free port and creates the
 * project, and Dispose stops the listener and deletes the project folder. Most steps are GET
 * requests to the listener, so the recorded path list is a trace of the order in which steps ran.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using CefSharp.WinForms;
using MyChrom.Entity;
using WebAction.ActionForm;
using WebAction.实体类;
using WebAction.实体类.流程控制;
using WebAction.实体类.数据获取;
using WebAction.实体类.鼠标操作;
using WebAction.实体类.页面操作;
using WebAction.实体类.网络请求;
using WebAction.数据处理;
using WebAction.流程;
using 网页自动化助手.动作;
using 网页自动化助手.Tool;

namespace WebAutomationHelper.Tests
{
    /// <summary>
    /// 执行器：把步骤存进一个新项目，在界面上选中后执行；步骤是发往回环服务的 HTTP 请求，服务记下收到的路径
    /// </summary>
    public class 执行器Tests : IDisposable
    {
        /// <summary>
        /// Answers every request on the chosen port; what it received is kept in _请求.
        /// </summary>
        readonly HttpListener _http = new();
        /// <summary>
        /// Decoded path and query of each request, in arrival order; appended by the listener task
        /// under a lock and read by the assertions after a run.
        /// </summary>
        readonly List<string> _请求 = new();
        /// <summary>
        /// Set by 运行 for each form; null unless the run asked for a browser.
        /// </summary>
        ChromiumWebBrowser _浏览器;
        /// <summary>
        /// Eight random hex characters keep each test instance's project name distinct in storage.
        /// </summary>
        readonly string _地址, _项目 = "脚本" + Guid.NewGuid().ToString("N").Substring(0, 8);
        const string 一级 = "执行器测试", 二级 = "HTTP";

        public 执行器Tests()
        {
            // Binding a TcpListener to port 0 makes the OS choose a free port. It is stopped again
            // so HttpListener can take that same port as its prefix.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            _地址 = $"http://127.0.0.1:{((IPEndPoint)l.LocalEndpoint).Port}/";
            l.Stop();
            _http.Prefixes.Add(_地址);
            _http.Start();
            // Serves one request at a time until the listener stops listening.
            Task.Run(async () =>
            {
                while (_http.IsListening)
                {
                    var c = await _http.GetContextAsync();
                    lock (_请求) _请求.Add(WebUtility.UrlDecode(c.Request.Url.PathAndQuery));
                    // "/page" returns a button whose click writes 已点击 into #out after 800 ms.
                    // Every other path returns "abc", which the post-processing test turns into
                    // "ABC".
                    var bytes = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath != "/page" ? "abc" :
                        "<html><body><button id='btn' style='width:80px;height:30px' onclick=\"setTimeout(function(){document.getElementById('out').textContent='已点击'},800)\">按钮</button><div id='out'></div></body></html>");
                    c.Response.ContentType = "text/html; charset=utf-8";
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            });
            // The test only proceeds when the project-creation call returns null.
            Assert.Null(项目管理Api.Create项目WithDatabase(一级, 二级, _项目, _项目 + ".db"));
        }

        public void Dispose()
        {
            _http.Stop();
            // Removing the whole first-level folder under the startup Data directory takes the
            // project and its database file with it.
            Directory.Delete(Path.Combine(Application.StartupPath, "Data", "项目管理", 一级), true);
        }

        /// <summary>
        /// Relative paths are appended to the listener address; absolute URLs are used as given.
        /// Zero delay and a 3000 ms timeout keep the runs short.
        /// </summary>
        HTTP请求 请求(string 路径, int 重复 = 1) =>
            new HTTP请求 { 请求URL = 路径.StartsWith("http") ? 路径 : _地址 + 路径, 请求方法 = "GET", 重复次数 = 重复, 延时ms = 0, 超时ms = 3000 };

        /// <summary>
        /// Steps get 序号 1, 2, 3… in argument order, and each insert must report a positive result.
        /// </summary>
        void 保存(params 动作基类[] 动作)
        {
            for (int i = 0; i < 动作.Length; i++)
                Assert.True(步骤存储Api.新增步骤(一级, 二级, _项目, new 步骤包装 { 序号 = i + 1, 动作 = 动作[i] }) > 0);
        }

        /// <summary>
        /// Searches all descendants by Name; Single throws when no control or more than one control
        /// matches.
        /// </summary>
        static T 控件<T>(Control 父, string 名称) where T : Control => (T)父.Controls.Find(名称, true).Single();

        /// <summary>在窗体里放一个执行器，选中测试项目后执行 操作，返回弹出的消息</summary>
        List<string> 运行(Func<执行器, Task> 操作, bool 带浏览器 = false)
        {
            // 界面Helper.运行 builds the form, runs the async callback, and returns the messages shown
            // meanwhile. The licence test reads that list.
            return 界面Helper.运行(() =>
            {
                var 窗体 = new Form { Width = 1200, Height = 400 };
                // The browser, when requested, is handed to the executor and disposed when the
                // form closes.
                _浏览器 = 带浏览器 ? new ChromiumWebBrowser { Size = new System.Drawing.Size(800, 600) } : null;
                窗体.FormClosed += (s, e) => _浏览器?.Dispose();
                窗体.Controls.Add(new 执行器(_浏览器) { Dock = DockStyle.Fill });
                return 窗体;
            }, async 窗体 =>
            {
                var 执行器 = 控件<执行器>(窗体, "执行器");
                // Set in the same order as the levels used to create the project: type, category,
                // then script.
                控件<ComboBox>(执行器, "项目类型").SelectedItem = 一级;
                控件<ComboBox>(执行器, "脚本分类").SelectedItem = 二级;
                控件<ComboBox>(执行器, "执行脚本").SelectedItem = _项目;
                // Closing in finally lets the helper return even when the action throws.
                try { await 操作(执行器); }
                finally { 窗体.Close(); }
            });
        }

        /// <summary>
        /// One status string per grid row, in row order.
        /// </summary>
        static List<string> 状态(执行器 执行器) =>
            控件<DataGridView>(执行器, "脚本列表").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["状态"].Value).ToList();

        [Fact]
        public void 按序号执行并重复()
        {
            // Step a has a repeat count of 2, so the trace is /a, /a, /b. The grid still has one
            // row per step, so there are two statuses.
            保存(请求("a", 重复: 2), 请求("b"));
            List<string> 状态表 = null;
            运行(async e => { await e.开始执行(); 状态表 = 状态(e); });
            Assert.Equal(new[] { "/a", "/a", "/b" }, _请求);
            Assert.Equal(new[] { "成功", "成功" }, 状态表);
        }

        [Fact]
        public void 失败时跳转或停止()
        {
            // Nothing listens on loopback port 1, so this step fails and, with 跳转到序号 3, skips step
            // 2 and runs /c. Step 4 also targets port 1 but keeps the default failure handling;
            // the run stops there, step 5 stays 未执行, and 开始执行 returns false.
            var 跳转 = 请求("http://127.0.0.1:1/失败");
            跳转.失败时 = 失败处理方式.跳转到序号;
            跳转.失败跳转序号 = 3;
            保存(跳转, 请求("b"), 请求("c"), 请求("http://127.0.0.1:1/停止"), 请求("e"));
            List<string> 状态表 = null;
            // Starts as true so the assertion proves the call really returned false.
            bool 完成 = true;
            运行(async e => { 完成 = await e.开始执行(); 状态表 = 状态(e); });
            Assert.False(完成);
            Assert.Equal(new[] { "/c" }, _请求);
            Assert.Equal(new[] { "失败", "未执行", "成功", "失败", "未执行" }, 状态表);
        }

        [Fact]
        public void 结果经后处理存入临时变量并显示()
        {
            var 取值 = 请求("v");
            // The first response "abc" is uppercased by 转大写 and stored in [临时变量1]. The next step's
            // URL placeholder is replaced with it, giving /x?q=ABC.
            取值.结果保存变量 = "[临时变量1]";
            取值.后处理规则.规则列表.Add(new 规则存储对象 { 规则名称 = "转大写" });
            保存(取值, 请求("x?q=[临时变量1]"));
            DataGridViewRow 变量行 = null;
            // Row 0 of the temporary-variable grid: cell 0 holds the name and cell 1 the value.
            运行(async e => { await e.开始执行(); 变量行 = 控件<DataGridView>(e, "Temp_var").Rows[0]; });
            Assert.Equal(new[] { "/v", "/x?q=ABC" }, _请求);
            Assert.Equal(new object[] { "[临时变量1]", "ABC" }, new[] { 变量行.Cells[0].Value, 变量行.Cells[1].Value });
        }

        [Fact]
        public void 后处理AI规则失败_步骤失败并按失败时继续或停止_单步执行记下原因()
        {
            // A local AI service whose address is written to the config below without any key, so
            // the 字符AI处理 rule fails.
            using var 服务 = new AiServer.AiStandInServer("sk-standin-0001");
            var 原配置 = IniConfig.path;
            // Points IniConfig at a temporary file so the write leaves the real config untouched;
            // the finally block restores the path.
            IniConfig.path = Path.GetTempFileName();
            IniConfig.IniWriteValue("deepseekapi", "baseurl", 服务.Url); // 未配密钥
            HTTP请求 带AI规则(string 路径, 失败处理方式 失败时)
            {
                var r = 请求(路径);
                r.失败时 = 失败时;
                r.后处理规则.规则列表.Add(new 规则存储对象 { 规则名称 = "字符AI处理", 参数JSON = "{\"AI接口\":\"deepseek-chat\"}" });
                return r;
            }
            // Expected run: a succeeds. b fails in post-processing but 继续执行 moves on to c. d fails
            // with 停止流程, so e stays 未执行. A single-step run of row 1 then sends /b once more.
            保存(请求("a"), 带AI规则("b", 失败处理方式.继续执行), 请求("c"), 带AI规则("d", 失败处理方式.停止流程), 请求("e"));
            List<string> 状态表 = null;
            string 日志 = null, 单步状态 = null, 单步日志 = null;
            try
            {
                运行(async e =>
                {
                    await e.开始执行();
                    (状态表, 日志) = (状态(e), 控件<RichTextBox>(e, "执行日志").Text);
                    // Clearing the log means the single-step log holds only the second run.
                    控件<RichTextBox>(e, "执行日志").Clear();
                    var 列表 = 控件<DataGridView>(e, "脚本列表");
                    // OnCellContentClick is protected, so reflection raises the 执行 button click
                    // for row 1, the second step.
                    typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(列表, new object[] { new DataGridViewCellEventArgs(列表.Columns["btn执行列"].Index, 1) });
                    while (e.正在执行) await Task.Delay(50);
                    (单步状态, 单步日志) = (状态(e)[1], 控件<RichTextBox>(e, "执行日志").Text);
                });
            }
            finally { File.Delete(IniConfig.path); IniConfig.path = 原配置; }
            Assert.Equal(new[] { "/a", "/b", "/c", "/d", "/b" }, _请求);
            Assert.Equal(new[] { "成功", "失败", "成功", "失败", "未执行" }, 状态表);
            Assert.Contains("[2] HTTP请求失败：后处理失败：API Key无效，请检查并更新您的API密钥", 日志);
            Assert.Equal("失败", 单步状态);
            Assert.Contains("[2] HTTP请求失败：后处理失败：API Key无效，请检查并更新您的API密钥", 单步日志);
        }

        [Fact]
        public void 变量查看器_处理线程更新变量_界面上先切换的选中项不被改写()
        {
            string 内容 = null, 名称 = null, 一号内容 = null;
            // The viewer starts with two variables, and item 0 is [临时变量1].
            界面Helper.运行(() => new 变量查看器(new Dictionary<string, string> { ["[临时变量1]"] = "a", ["[临时变量2]"] = "b" }), async 窗体 =>
            {
                var 列表 = 控件<ListBox>(窗体, "lstVariables");
                // 界面上已排队的选择（切到临时变量2）先于处理线程的更新
                窗体.BeginInvoke(new Action(() => 列表.SelectedIndex = 1));
                var 线程 = new Thread(() => ((变量查看器)窗体).更新变量("[临时变量1]", "新值"));
                线程.Start();
                // Sleeping blocks the UI thread, so the worker's update is issued while the queued
                // selection is still pending. The selection is ahead of it in the message queue.
                Thread.Sleep(300);
                while (线程.IsAlive) await Task.Delay(50);
                (内容, 名称) = (控件<RichTextBox>(窗体, "txtContent").Text, 控件<Label>(窗体, "lbl变量名").Text);
                // Switching back to item 0 shows that the update did store 新值 for [临时变量1].
                列表.SelectedIndex = 0;
                一号内容 = 控件<RichTextBox>(窗体, "txtContent").Text;
                窗体.Close();
            });
            Assert.Equal(("b", "[临时变量2]", "新值"), (内容, 名称, 一号内容));
        }

        [Fact]
        public void 循环开始与结束可嵌套并写循环变量()
        {
            // The outer loop's 循环变量名 "2" writes the pass number into [临时变量2], giving i=1 then i=2.
            // The inner loop sends /b twice per pass, and each 循环结束 closes the innermost open
            // loop, so the trace is a1, b, b, a2, b, b, end.
            保存(new 循环开始 { 循环次数 = 2, 循环变量名 = "2" }, 请求("a?i=[临时变量2]"),
                 new 循环开始 { 循环次数 = 2 }, 请求("b"), new 循环结束(), new 循环结束(), 请求("end"));
            运行(e => e.开始执行());
            Assert.Equal(new[] { "/a?i=1", "/b", "/b", "/a?i=2", "/b", "/b", "/end" }, _请求);
        }

        [Fact]
        public void 停止中断正在执行的脚本()
        {
            var 慢 = 请求("s");
            // The long delay keeps the run on step 1, so the stop arrives before step 2 can send
            // /t.
            慢.延时ms = 20000;
            保存(慢, 请求("t"));
            string 状态文字 = null;
            List<string> 状态表 = null;
            运行(async e =>
            {
                // Not awaited yet, so the test can wait for /s and then stop the run.
                var 执行 = e.开始执行();
                while (_请求.Count == 0) await Task.Delay(50);
                e.Stop执行程序化();
                await 执行;
                状态文字 = 控件<Label>(e, "ExState").Text;
                状态表 = 状态(e);
            });
            Assert.Equal(new[] { "/s" }, _请求);
            Assert.Equal("已停止", 状态文字);
            Assert.Equal(new[] { "已停止", "未执行" }, 状态表);
        }

        [Fact]
        public void 对回环页面执行_等待内容后取值()
        {
            // Opens the loopback page, clicks #btn, then reads #out. The text step re-reads every
            // 100 ms until the content equals 已点击, which the page writes 800 ms after the click,
            // and stores it in [临时变量1].
            保存(new 打开URL { URL地址 = _地址 + "page", 延时ms = 0 }, new 点击 { 元素路径 = "#btn", 延时ms = 0 },
                 new 获取元素文本内容 { 元素路径 = "#out", 执行方式 = 执行方式.浏览器, 保存到变量 = "[临时变量1]", 延时ms = 0,
                                启用等待稳定 = true, 等待模式 = 等待模式.内容等于, 期望内容 = "已点击", 等待稳定间隔ms = 100 });
            List<string> 状态表 = null;
            object 变量值 = null;
            运行(async e =>
            {
                await _浏览器.EvaluateScriptAsync("1"); // 等浏览器启动完，免得首次导航被启动时的导航中止
                await e.开始执行();
                状态表 = 状态(e);
                变量值 = 控件<DataGridView>(e, "Temp_var").Rows[0].Cells[1].Value;
            }, 带浏览器: true);
            Assert.Equal(new[] { "成功", "成功", "成功" }, 状态表);
            Assert.Equal("已点击", 变量值);
        }

        [Fact]
        public void 批量执行未授权被拒绝()
        {
            保存(请求("a"));
            // Checking Is_ExeCount before clicking Start执行 selects repeated execution. Without a
            // licence a message is shown and no request is sent.
            var 消息 = 运行(e =>
            {
                控件<CheckBox>(e, "Is_ExeCount").Checked = true;
                控件<Button>(e, "Start执行").PerformClick();
                return Task.CompletedTask;
            });
            Assert.Contains(消息, m => m.StartsWith("循环执行功能需要激活授权后才能使用"));
            Assert.Empty(_请求);
        }
    }
}
