/*
 * Runs automation actions against a real ChromiumWebBrowser pointed at a local HTTP server. 回环页面
 * picks a free loopback port, serves a fixed test page, an echo endpoint and a fallback page
 * titled with the request path, and owns one browser that every test in 动作Tests shares. Each test
 * reloads the page with 打开, runs an action through the same executor choice the runner makes, then
 * checks the result's success flag, executor label, return value or error text. It also checks
 * page state read back with 求值.
 */
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CefSharp;
using CefSharp.DevTools.Page;
using CefSharp.WinForms;
using WebAction.执行方式;
using WebAction.实体类;
using WebAction.实体类.数据获取;
using WebAction.实体类.数据输入;
using WebAction.实体类.系统操作;
using WebAction.实体类.网络请求;
using WebAction.实体类.页面操作;
using WebAction.实体类.鼠标操作;

namespace WebAutomationHelper.Tests
{
    /// <summary>回环页面服务 + 一个浏览器替身，整组测试共用</summary>
    public sealed class 回环页面 : IDisposable
    {
        /// <summary>
        /// Each element serves one test. The 3000px body makes the window scrollable. #box sits
        /// 1000px down with its own scrollable content. #area holds two 甲 links to /a1 and one 乙
        /// link, for the dedupe and exclusion checks. The inline handlers write into #out or the
        /// title so that results can be read back.
        /// </summary>
        public const string 首页 = @"<html><head><title>测试页</title></head><body style='height:3000px;margin:0'>
<button id='btn' style='width:120px;height:40px;background:#c00;color:#fff' onclick=""document.getElementById('out').textContent='已点击'"">按钮</button>
<div id='out'></div>
<input id='in' onkeydown=""if(event.key=='Enter')document.getElementById('out').textContent='回车:'+this.value"">
<p id='txt' onmouseover=""document.title='悬停'"">你好 <b>世界</b></p>
<div id='area'><a href='/a1'>甲</a><a href='/a2'>乙</a><a href='/a1'>甲</a></div>
<select id='sel'><option value='1'>一</option><option value='2'>二</option></select>
<input type='file' id='file'>
<div id='box' style='margin-top:1000px;height:100px;overflow:auto'><div style='height:1000px'></div></div>
</body></html>";

        readonly HttpListener _http = new();
        public string 地址 { get; }
        public ChromiumWebBrowser 浏览器 { get; } = new() { Size = new Size(800, 600) };

        public 回环页面()
        {
            // Binding port 0 lets the OS choose a free port. The listener is stopped right away,
            // and that port number becomes the HttpListener prefix.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            地址 = $"http://127.0.0.1:{((IPEndPoint)l.LocalEndpoint).Port}/";
            l.Stop();
            _http.Prefixes.Add(地址);
            _http.Start();
            // The accept loop serves one request at a time. Every request body is read as UTF-8,
            // even when it is empty. /echo returns "收到:METHOD:body", and any other path except "/"
            // gets an empty page whose title is the path, which navigation tests read back.
            Task.Run(async () =>
            {
                while (_http.IsListening)
                {
                    var c = await _http.GetContextAsync();
                    string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string html = c.Request.Url.AbsolutePath switch
                    {
                        "/" => 首页,
                        "/echo" => $"收到:{c.Request.HttpMethod}:{body}",
                        _ => $"<html><head><title>{c.Request.Url.AbsolutePath}</title></head><body></body></html>",
                    };
                    var bytes = Encoding.UTF8.GetBytes(html);
                    c.Response.ContentType = "text/html; charset=utf-8";
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            });
        }

        public async Task 打开(string 路径 = "")
        {
            await 浏览器.EvaluateScriptAsync("1"); // 先等浏览器就绪，免得首次 Load 与启动时的导航相互中止
            // The navigation wait is created before Load, so a fast load cannot finish before
            // anyone is listening for it.
            var nav = 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(30));
            浏览器.Load(地址 + 路径);
            Assert.Equal(CefErrorCode.None, (await nav).ErrorCode);
        }

        /// <summary>
        /// Returns only the script's Result; a script error surfaces as a null result here, not as
        /// an exception.
        /// </summary>
        public async Task<object> 求值(string js) => (await 浏览器.EvaluateScriptAsync(js)).Result;

        /// <summary>
        /// The browser is disposed first, then the listener is stopped, which ends the accept
        /// loop's IsListening condition.
        /// </summary>
        public void Dispose()
        {
            浏览器.Dispose();
            _http.Stop();
        }
    }

    /// <summary>
    /// The fixture makes one 回环页面 and browser for the whole class. xUnit still builds a new 动作Tests
    /// per test, so _ctx and its temporary variables start fresh each time.
    /// </summary>
    public class 动作Tests : IClassFixture<回环页面>
    {
        readonly 回环页面 _页;
        readonly 执行上下文 _ctx;

        public 动作Tests(回环页面 页)
        {
            _页 = 页;
            _ctx = new 执行上下文 { 浏览器 = 页.浏览器 };
        }

        /// <summary>按 runner 的方式：执行方式为智能时走默认执行器，否则走该方式的执行器</summary>
        Task<执行结果> 执行(动作基类 动作) =>
            (动作.执行方式 == 执行方式.智能 ? 执行器工厂.获取默认() : 执行器工厂.获取(动作.执行方式)).执行(动作, _ctx);

        [Fact]
        public async Task 鼠标_点击滚动与截图匹配点击()
        {
            await _页.打开();
            // A plain 点击 in 智能 mode goes to the default executor, which reports the "CDP降级" label;
            // the page's own onclick handler proves the click landed.
            var r = await 执行(new 点击 { 元素路径 = "#btn" });
            Assert.True(r.成功, r.错误信息);
            Assert.Equal("CDP降级", r.执行方式标签);
            Assert.Equal("已点击", await _页.求值("document.getElementById('out').textContent"));

            r = await 执行(new 鼠标悬停 { 元素路径 = "#txt" });
            Assert.True(r.成功, r.错误信息);
            Assert.Equal("悬停", await _页.求值("document.title"));

            r = await 执行(new 鼠标滚动 { 滚动量 = 400 });
            Assert.True(r.成功, r.错误信息);
            // Scrolling is asynchronous, so the test waits half a second before reading scrollY.
            await Task.Delay(500);
            Assert.True(Convert.ToDouble(await _页.求值("scrollY")) > 0);

            // 截图匹配：取按钮的截图作模板，重新打开页面后按图点击
            await _页.打开();
            // With body margin 0 the button fills the 120x40 clip at the top-left corner, so the
            // PNG is an exact template of it after the page reloads.
            var shot = await _页.浏览器.GetDevToolsClient().Page.CaptureScreenshotAsync(format: CaptureScreenshotFormat.Png,
                clip: new Viewport { X = 0, Y = 0, Width = 120, Height = 40, Scale = 1 });
            r = await 执行(new 点击 { 定位方式 = 定位方式.截图匹配, 截图数据 = Convert.ToBase64String(shot.Data) });
            Assert.True(r.成功, r.错误信息);
            Assert.Equal("CDP截图匹配", r.执行方式标签);
            Assert.Equal("已点击", await _页.求值("document.getElementById('out').textContent"));

            // 排除文本：含“甲”的链接不点，只剩“乙”
            r = await 执行(new 区域指定HTML标签随机点击 { 元素路径 = "#area", HTML标签 = "a", 排除文本 = "甲", 执行方式 = 执行方式.浏览器 });
            // Only 乙 survives the exclusion, and the server's fallback page for /a2 sets the title
            // to "/a2" once navigation completes.
            Assert.Equal("乙", r.返回值);
            await Task.Delay(500);
            Assert.Equal("/a2", await _页.求值("document.title"));
        }

        [Fact]
        public async Task 数据输入_设置与追加后回车()
        {
            await _页.打开();
            Assert.True((await 执行(new 设置数据 { 元素路径 = "#in", 数据值 = "abc" })).成功);
            // Temporary variable 1 holds "def", and the [临时变量1] placeholder in 追加数据 expands to it.
            // The input therefore ends as "abcdef", and the Enter event makes the page write
            // "回车:abcdef".
            _ctx.标签上下文.设置临时变量(1, "def");
            var r = await 执行(new 设置追加数据 { 元素路径 = "#in", 追加数据 = "[临时变量1]", 触发事件 = 输入后触发事件类型.Enter键 });
            Assert.True(r.成功, r.错误信息);
            Assert.Equal("回车:abcdef", await _页.求值("document.getElementById('out').textContent"));
        }

        [Fact]
        public async Task 数据获取_浏览器方式取值与智能方式缺脚本库()
        {
            await _页.打开();
            await _页.求值("document.getElementById('in').value = '输入值'");
            var r = await 执行(new 获取数据 { 元素路径 = "#in", 执行方式 = 执行方式.浏览器 });
            Assert.Equal("输入值", r.返回值);
            r = await 执行(new 获取元素文本内容 { 元素路径 = "#txt", 执行方式 = 执行方式.浏览器 });
            Assert.Equal("你好 世界", r.返回值);
            r = await 执行(new 获取区链接 { 元素路径 = "#area", 执行方式 = 执行方式.浏览器 });
            // Three anchors collapse to two absolute URLs: the repeated /a1 appears once, and the
            // relative hrefs are resolved against the server address.
            Assert.Equal($"[\"{_页.地址}a1\",\"{_页.地址}a2\"]", r.返回值);
            r = await 执行(new 全选获取数据 { 元素路径 = "#txt" });
            Assert.Equal("你好 世界", r.返回值);
            r = await 执行(new 获取当前URL());
            Assert.Equal(_页.地址, r.返回值);

            // 智能方式下只有 JS 实现的获取动作，因页面脚本库不在而报脚本错误
            r = await 执行(new 获取元素文本内容 { 元素路径 = "#txt" });
            Assert.False(r.成功);
            // The error names the missing page function, testGetElementText.
            Assert.Contains("testGetElementText", r.错误信息);

            // A 200 ms lookup timeout keeps the failing search short; the error text quotes the
            // selector.
            r = await 执行(new 获取外部HTML { 元素路径 = "#没有", 执行方式 = 执行方式.浏览器, 查找超时ms = 200 });
            Assert.Equal("未找到元素：#没有", r.错误信息);
        }

        [Fact]
        public async Task 全选获取数据_输入框有焦点时取区域文本()
        {
            await _页.打开();
            await _页.求值("document.getElementById('in').focus()");
            var r = await 执行(new 全选获取数据 { 元素路径 = "#area" });
            // Even with the input focused, the area's text is returned with all three link texts,
            // the duplicate 甲 included.
            Assert.Equal("甲乙甲", r.返回值);
        }

        [Fact]
        public async Task 鼠标滚动_首屏以下的滚动框()
        {
            await _页.打开();
            // #box starts below the first screen, so the action must bring it into view before the
            // wheel scrolls its own content.
            var r = await 执行(new 鼠标滚动 { 元素路径 = "#box", 滚动量 = 100 });
            Assert.True(r.成功, r.错误信息);
            await Task.Delay(500);
            Assert.True(Convert.ToDouble(await _页.求值("document.getElementById('box').scrollTop")) > 0);
            // 窗口只停在滚入视口处，滚轮没有再滚动窗口
            Assert.Equal(true, await _页.求值("(function(y){ document.getElementById('box').scrollIntoView({ block: 'center', inline: 'center' }); return scrollY == y; })(scrollY)"));
        }

        /// <summary>
        /// Each row names an action type from 动作工厂 and the page function it calls. The selector is
        /// set only when the action has an 元素路径 property. Every case must fail with a "JS执行错误"
        /// message that names that function.
        /// </summary>
        [Theory]
        [InlineData("下拉选择", "testSelectOption")]
        [InlineData("下拉随机选择", "testRandomSelectOption")]
        [InlineData("弹窗自动确定", "testHandleNativeAlert")]
        [InlineData("输入框自动拒绝", "testHandleNativeAlert")]
        public async Task 下拉与弹窗_只有页面脚本库能执行(string 动作类型, string 脚本函数)
        {
            await _页.打开();
            var 动作 = 动作工厂.创建(动作类型);
            动作.GetType().GetProperty("元素路径")?.SetValue(动作, "#sel");
            var r = await 执行(动作);
            Assert.False(r.成功);
            Assert.StartsWith("JS执行错误", r.错误信息);
            Assert.Contains(脚本函数, r.错误信息);
        }

        [Fact]
        public void 设置与获取属性_页面脚本收到属性名()
        {
            // GetMethod takes (action name, selector, value, attribute), and the attribute name is
            // placed between selector and value in the generated call.
            Assert.Equal("testSetAttribute(\"#a\",\"title\",\"值\")", MyChrom.Tool.ScriptLogic.Selector_WebApi.GetMethod("设置属性", "#a", "值", "title"));
            Assert.Equal("testGetAttribute(\"#a\",\"title\")", MyChrom.Tool.ScriptLogic.Selector_WebApi.GetMethod("获取属性", "#a", "", "title"));
        }

        [Fact]
        public async Task 页面_上传打开与刷新()
        {
            await _页.打开();
            // A unique temp folder holding one file, so the upload's file choice is known in
            // advance: the input's first file must be a.txt.
            var 目录 = Path.Combine(Path.GetTempPath(), "上传" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(目录);
            File.WriteAllText(Path.Combine(目录, "a.txt"), "x");
            var r = await 执行(new 本地上传 { 元素路径 = "#file", 文件目录 = 目录 });
            Assert.True(r.成功, r.错误信息);
            Assert.Equal("a.txt", await _页.求值("document.getElementById('file').files[0].name"));

            r = await 执行(new 打开URL { URL地址 = _页.地址 + "第二页" });
            Assert.True(r.成功, r.错误信息);
            // The title echoes Url.AbsolutePath, which percent-encodes the non-ASCII path, so 第二页
            // shows up as its UTF-8 escapes.
            Assert.Equal("/%E7%AC%AC%E4%BA%8C%E9%A1%B5", await _页.求值("document.title"));

            // A marker on window survives only until a real reload, so typeof returning
            // "undefined" shows the page was reloaded.
            await _页.求值("window.标记 = 1");
            r = await 执行(new 刷新页面());
            Assert.True(r.成功, r.错误信息);
            Assert.Equal("undefined", await _页.求值("typeof window.标记"));
        }

        [Fact]
        public async Task 系统_保存变量为txt与清空变量()
        {
            var 目录 = Path.Combine(Path.GetTempPath(), "保存" + Guid.NewGuid().ToString("N"));
            _ctx.标签上下文.设置临时变量(1, "第一");
            _ctx.标签上下文.设置临时变量(3, "第三");
            // Variables 1 and 3 are set with 2 left unset. The file holds "第一\r\n第三" with no gap
            // line, and the padded, CRLF-ended file name is trimmed to 结果.txt.
            var r = await 执行(new 保存变量为txt { 保存路径 = 目录, 文件名 = " 结果\r\n" });
            Assert.True(r.成功, r.错误信息);
            Assert.Equal(Path.Combine(目录, "结果.txt"), r.返回值);
            Assert.Equal("第一\r\n第三", File.ReadAllText(r.返回值));

            Assert.True((await 执行(new 清空临时变量())).成功);
            Assert.Empty(_ctx.标签上下文.临时变量);

            r = await 执行(new 切换标题());
            // With no product on the context, 切换标题 fails with this exact message.
            Assert.Equal("切换标题：未选择产品，请先在界面选择产品分类和产品名称", r.错误信息);

            // 切换文章并删除旧文章：分类里只剩另一篇
            string 分类 = "分类" + Guid.NewGuid().ToString("N"), 分类目录 = Path.Combine(Application.StartupPath, "Data", "文章管理", 分类, "二");
            Directory.CreateDirectory(分类目录);
            File.WriteAllText(Path.Combine(分类目录, "甲.txt"), "甲文");
            File.WriteAllText(Path.Combine(分类目录, "乙.txt"), "乙文");
            _ctx.标签上下文.文章 = new MyChrom.Entity.文章 { 文章标题 = "甲", 文章分类 = 分类, 文章分类二 = "二" };
            r = await 执行(new 切换文章 { 执行后删除数据 = "是" });
            Assert.Equal("乙", r.返回值);
            Assert.False(File.Exists(Path.Combine(分类目录, "甲.txt")));
            Assert.Equal("乙文", _ctx.标签上下文.文章.文章内容);
            Directory.Delete(Path.GetDirectoryName(分类目录), true);
        }

        [Fact]
        public async Task HTTP_两种模式()
        {
            var 请求 = new HTTP请求 { 请求URL = _页.地址 + "echo" };
            请求.请求体.参数列表.Add(new Http请求参数条目 { Key = "名 称", Value = "a&b" });
            var r = await 执行(请求);
            Assert.True(r.成功, r.错误信息);
            // The default request is a form POST. Both key and value are UTF-8 percent-encoded, so
            // the space becomes %20 and the & becomes %26, giving "名 称=a&b" on the wire as one
            // pair.
            Assert.Equal("收到:POST:%E5%90%8D%20%E7%A7%B0=a%26b", r.返回值);

            await _页.打开();
            r = await 执行(new 浏览器HTTP请求 { 请求URL = _页.地址 + "echo", 请求方法 = "GET" });
            Assert.True(r.成功, r.错误信息);
            // A GET through the browser sends no body, so the echo ends after the method.
            Assert.Equal("收到:GET:", r.返回值);
        }
    }
}
