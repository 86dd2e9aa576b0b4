// Stand-in for CefSharp.WinForms on Debian's Chromium: a headless /usr/bin/chromium per cache folder (each control a page in it), driven over the DevTools protocol and shown as screencast frames.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Dynamic;
using System.Net.WebSockets;
using System.Text;
using CefSharp.DevTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        const string 消息通道 = "__cefPostMessage";
        const string 消息脚本 = "window.CefSharp = window.CefSharp || {}; CefSharp.PostMessage = function (m) { " + 消息通道 + "(JSON.stringify(m === undefined ? null : m)); };";
        static readonly JsonSerializerSettings 忽略空值 = new() { NullValueHandling = NullValueHandling.Ignore };
        static readonly Dictionary<string, 共享进程> 进程表 = new();
        readonly RequestContext _context;
        readonly object _lock = new();
        readonly ClientWebSocket _ws = new();
        readonly SemaphoreSlim _sendLock = new(1, 1);
        readonly ConcurrentDictionary<int, TaskCompletionSource<JObject>> _calls = new();
        readonly List<TaskCompletionSource<WaitForNavigationAsyncResponse>> _navWaiters = new();
        Task _ready;
        共享进程 _进程;
        string _tempDir, _host, _targetId, _title;
        int _nextId;
        bool _disposed;
        volatile bool _jsReady;
        Browser _browser;
        Request _pendingRequest;
        Bitmap _shot;
        int _帧数;

        public ChromiumWebBrowser(string address = "", RequestContext requestContext = null)
        {
            Address = address;
            _context = requestContext;
        }

        public string Address { get; private set; }
        public bool CanExecuteJavascriptInMainFrame => _jsReady;
        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public event EventHandler<AddressChangedEventArgs> AddressChanged;
        public event EventHandler<TitleChangedEventArgs> TitleChanged;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        /// <summary>页面调用 CefSharp.PostMessage(消息) 时引发（经 Runtime.addBinding），不在界面线程。</summary>
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        internal string DevToolsFrontendUrl => $"http://{_host}/devtools/inspector.html?ws={_host}/devtools/page/{_targetId}";

        /// <summary>浏览器进程就绪前为 null。</summary>
        public IBrowser GetBrowser() { Ready(); return _browser; }
        public IFrame GetMainFrame() => GetBrowser()?.MainFrame;
        public DevToolsClient GetDevToolsClient() { Ready(); return new DevToolsClient(this); }

        public void Load(string url)
        {
            Address = url;
            _ = NavigateAsync(url);
        }

        /// <summary>
        /// Starts the browser if needed and waits for it, where CefSharp throws if the browser is
        /// not yet initialized or has no V8 context.
        /// </summary>
        public async Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            JObject r;
            try { r = await SendAsync("Runtime.evaluate", new { expression = script, returnByValue = true, awaitPromise = true }).ConfigureAwait(false); }
            catch (DevToolsClientException ex) { return new JavascriptResponse { Success = false, Message = ex.Message }; }
            if (r["exceptionDetails"] is JObject ex2)
                return new JavascriptResponse { Success = false, Message = (string)ex2["exception"]?["description"] ?? (string)ex2["text"] };
            return new JavascriptResponse { Success = true, Result = ToClr(r["result"]?["value"]) };
        }

        public async Task<string> GetSourceAsync() =>
            (await EvaluateScriptAsync("document.documentElement ? document.documentElement.outerHTML : ''").ConfigureAwait(false)).Result as string ?? "";

        /// <summary>等待下一次页面加载完成（Page.loadEventFired）或导航失败。</summary>
        public Task<WaitForNavigationAsyncResponse> WaitForNavigationAsync(TimeSpan? timeout = null)
        {
            var tcs = new TaskCompletionSource<WaitForNavigationAsyncResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (_navWaiters) _navWaiters.Add(tcs);
            if (timeout.HasValue)
                Task.Delay(timeout.Value).ContinueWith(_ => tcs.TrySetResult(new WaitForNavigationAsyncResponse(CefErrorCode.TimedOut)));
            Ready();
            return tcs.Task;
        }

        internal async void LoadRequest(Request req)
        {
            try
            {
                await SendAsync("Fetch.enable", 拦截).ConfigureAwait(false);
                _pendingRequest = req;
                Address = req.Url;
                await NavigateAsync(req.Url).ConfigureAwait(false);
            }
            catch { 导航结束(CefErrorCode.Failed); }
        }

        // 有 RequestHandler 时拦截全部请求，以便应答认证（Fetch.authRequired）
        object 拦截 => new { patterns = new[] { new { urlPattern = "*", resourceType = RequestHandler == null ? "Document" : null, requestStage = "Request" } }, handleAuthRequests = RequestHandler != null };

        async Task NavigateAsync(string url)
        {
            try
            {
                var r = await SendAsync("Page.navigate", new { url }).ConfigureAwait(false);
                if (!string.IsNullOrEmpty((string)r["errorText"])) 导航结束(CefErrorCode.Failed);
            }
            catch { 导航结束(CefErrorCode.Failed); }
        }

        void 导航结束(CefErrorCode code)
        {
            TaskCompletionSource<WaitForNavigationAsyncResponse>[] waiters;
            lock (_navWaiters) { waiters = _navWaiters.ToArray(); _navWaiters.Clear(); }
            foreach (var w in waiters) w.TrySetResult(new WaitForNavigationAsyncResponse(code));
        }

        internal async Task<JObject> SendAsync(string method, object prms = null)
        {
            await Ready().ConfigureAwait(false);
            return await Call(method, prms).ConfigureAwait(false);
        }

        Task Ready()
        {
            lock (_lock)
                return _disposed ? Task.FromException(new ObjectDisposedException(nameof(ChromiumWebBrowser))) : _ready ??= Task.Run(StartAsync);
        }

        async Task StartAsync()
        {
            string dir = _context?.CachePath;
            if (string.IsNullOrEmpty(dir)) dir = _tempDir = Path.Combine(Path.GetTempPath(), "chromium-" + Guid.NewGuid().ToString("N"));
            dir = Path.GetFullPath(dir);
            lock (进程表)
                lock (_lock)
                {
                    if (_disposed) throw new ObjectDisposedException(nameof(ChromiumWebBrowser));
                    // The proxy is fixed when chromium starts for a folder, so a later control on
                    // the same folder gets the first control's proxy, unlike CefSharp, where each
                    // RequestContext's proxy preference applies on its own.
                    if (!进程表.TryGetValue(dir, out _进程)) 进程表[dir] = _进程 = new 共享进程(dir, _context?.ProxyServer);
                    _进程.数++;
                }
            string 地址 = await _进程.地址.ConfigureAwait(false);
            _host = new Uri(地址).Authority;
            _targetId = (string)(await 浏览器命令(地址, "Target.createTarget", new { url = "about:blank", newWindow = true }).ConfigureAwait(false))["targetId"];
            _ws.Options.Proxy = null;
            await _ws.ConnectAsync(new Uri($"ws://{_host}/devtools/page/{_targetId}"), CancellationToken.None).ConfigureAwait(false);
            _ = Task.Run(ReceiveLoop);
            await Call("Page.enable").ConfigureAwait(false);
            await Call("Runtime.enable").ConfigureAwait(false);
            await Call("Runtime.addBinding", new { name = 消息通道 }).ConfigureAwait(false);
            await Call("Page.addScriptToEvaluateOnNewDocument", new { source = 消息脚本 }).ConfigureAwait(false);
            await Call("Page.startScreencast", new { format = "png" }).ConfigureAwait(false);
            if (RequestHandler != null) await Call("Fetch.enable", 拦截).ConfigureAwait(false);
            _browser = new Browser(this);
            Fit();
            if (!string.IsNullOrEmpty(Address)) _ = Call("Page.navigate", new { url = Address });
        }

        /// <summary>一个缓存目录（或临时目录）上的 chromium：其上的控件共用它，各开一个页面；最后一个控件释放时关闭。</summary>
        class 共享进程
        {
            public readonly string 目录;
            public readonly Task<string> 地址;
            public Process 进程;
            public int 数;

            public 共享进程(string dir, string proxy)
            {
                目录 = dir;
                地址 = Task.Run(() => 启动(proxy));
            }

            async Task<string> 启动(string proxy)
            {
                Directory.CreateDirectory(目录);
                string args = "--headless --no-sandbox --disable-gpu --no-first-run --disable-background-networking --disable-component-update --disable-sync --disable-client-side-phishing-detection --disable-default-apps --disable-extensions --no-pings --disable-domain-reliability --disable-breakpad --metrics-recording-only --safebrowsing-disable-auto-update --disable-features=Translate,MediaRouter,OptimizationHints,AutofillServerCommunication,CertificateTransparencyComponentUpdater --remote-debugging-port=0"
                    + $" \"--user-data-dir={目录}\"" + (string.IsNullOrEmpty(proxy) ? "" : $" \"--proxy-server={proxy}\"") + " --no-startup-window";
                var listening = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                进程 = new Process
                {
                    StartInfo = new ProcessStartInfo("/usr/bin/chromium", args) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true },
                    EnableRaisingEvents = true
                };
                进程.ErrorDataReceived += (s, e) =>
                {
                    const string 前缀 = "DevTools listening on ";
                    if (e.Data != null && e.Data.StartsWith(前缀)) listening.TrySetResult(e.Data.Substring(前缀.Length).Trim());
                };
                进程.OutputDataReceived += (s, e) => { };
                进程.Exited += (s, e) => listening.TrySetException(new InvalidOperationException("chromium 已退出"));
                进程.Start();
                进程.BeginErrorReadLine();
                进程.BeginOutputReadLine();
                if (await Task.WhenAny(listening.Task, Task.Delay(30000)).ConfigureAwait(false) != listening.Task)
                    throw new TimeoutException("chromium 未报告 DevTools 地址");
                return await listening.Task.ConfigureAwait(false);
            }

            public void 释放(string targetId)
            {
                bool 最后;
                lock (进程表) if (最后 = --数 == 0) 进程表.Remove(目录);
                // 最后一个控件：Browser.close 让 chromium 存好 cookie 与 localStorage 再退出，不退出才杀掉
                try { (最后 ? 浏览器命令(地址.Result, "Browser.close") : 浏览器命令(地址.Result, "Target.closeTarget", new { targetId })).Wait(5000); } catch { }
                if (最后) try { if (!进程.WaitForExit(10000)) 进程.Kill(); } catch { }
            }
        }

        /// <summary>经浏览器级的 DevTools 地址发一条命令。</summary>
        static async Task<JObject> 浏览器命令(string 地址, string method, object prms = null)
        {
            using var ws = new ClientWebSocket();
            ws.Options.Proxy = null;
            await ws.ConnectAsync(new Uri(地址), CancellationToken.None).ConfigureAwait(false);
            await 发送(ws, 1, method, prms).ConfigureAwait(false);
            var r = await 接收(ws).ConfigureAwait(false);
            return r?["error"] is JObject err ? throw new DevToolsClientException((string)err["message"]) : r?["result"] as JObject;
        }

        static Task 发送(ClientWebSocket ws, int id, string method, object prms) =>
            ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { id, method, @params = prms ?? new { } }, 忽略空值))), WebSocketMessageType.Text, true, CancellationToken.None);

        static async Task<JObject> 接收(ClientWebSocket ws)
        {
            var buf = new byte[1 << 16];
            var ms = new MemoryStream();
            while (true)
            {
                var r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None).ConfigureAwait(false);
                if (r.MessageType == WebSocketMessageType.Close) return null;
                ms.Write(buf, 0, r.Count);
                if (r.EndOfMessage) return JObject.Load(new JsonTextReader(new StringReader(Encoding.UTF8.GetString(ms.ToArray()))) { DateParseHandling = DateParseHandling.None });
            }
        }

        async Task<JObject> Call(string method, object prms = null)
        {
            int id = Interlocked.Increment(ref _nextId);
            var tcs = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            _calls[id] = tcs;
            await _sendLock.WaitAsync().ConfigureAwait(false);
            try { await 发送(_ws, id, method, prms).ConfigureAwait(false); }
            catch { _calls.TryRemove(id, out _); throw; }
            finally { _sendLock.Release(); }
            return await tcs.Task.ConfigureAwait(false);
        }

        async Task ReceiveLoop()
        {
            try
            {
                for (JObject msg; (msg = await 接收(_ws).ConfigureAwait(false)) != null;)
                {
                    if (msg["id"] != null && _calls.TryRemove((int)msg["id"], out var tcs))
                    {
                        if (msg["error"] is JObject err) tcs.TrySetException(new DevToolsClientException((string)err["message"]));
                        else tcs.TrySetResult(msg["result"] as JObject ?? new JObject());
                    }
                    else if (msg["method"] != null)
                    {
                        try { OnEvent((string)msg["method"], msg["params"] as JObject ?? new JObject()); } catch { }
                    }
                }
            }
            catch { }
            foreach (var id in _calls.Keys)
                if (_calls.TryRemove(id, out var tcs)) tcs.TrySetException(new InvalidOperationException("浏览器连接已断开"));
        }

        void OnEvent(string method, JObject p)
        {
            switch (method)
            {
                case "Page.frameNavigated" when (p["frame"]?["parentId"]) == null:
                    Address = (string)p["frame"]["url"];
                    Raise(() => AddressChanged?.Invoke(this, new AddressChangedEventArgs(Address)));
                    break;
                case "Page.frameStartedLoading" when (string)p["frameId"] == _targetId:
                    Raise(() => LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true)));
                    break;
                // Only the main page's load is reported, so FrameLoadEnd fires once per page,
                // whereas CefSharp raises it for every frame, iframes included.
                case "Page.loadEventFired":
                    Raise(() => LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false)));
                    Raise(() => FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(_browser?.MainFrame, Address)));
                    导航结束(CefErrorCode.None);
                    _ = 更新标题();
                    _ = 补画();
                    break;
                case "Runtime.executionContextCreated" when ((bool?)p["context"]?["auxData"]?["isDefault"]) == true && (string)p["context"]["auxData"]["frameId"] == _targetId:
                    _jsReady = true;
                    break;
                case "Runtime.executionContextsCleared":
                    _jsReady = false;
                    break;
                case "Runtime.bindingCalled" when (string)p["name"] == 消息通道:
                    var 消息 = ToClr(JToken.Parse((string)p["payload"]));
                    JavascriptMessageReceived?.Invoke(this, new JavascriptMessageReceivedEventArgs(_browser?.MainFrame, 消息));
                    break;
                case "Page.screencastFrame":
                    _ = Call("Page.screencastFrameAck", new { sessionId = (int)p["sessionId"] });
                    Interlocked.Increment(ref _帧数);
                    显示(Convert.FromBase64String((string)p["data"]));
                    break;
                case "Fetch.authRequired":
                    var 挑战 = p["authChallenge"];
                    var 源 = new Uri((string)挑战["origin"]);
                    var 认证 = new AuthCallback { 回答 = (response, username, password) => _ = Call("Fetch.continueWithAuth", new { requestId = (string)p["requestId"], authChallengeResponse = new { response, username, password } }) };
                    if (RequestHandler?.GetAuthCredentials(this, _browser, (string)挑战["origin"], (string)挑战["source"] == "Proxy", 源.Host, 源.Port, (string)挑战["realm"], (string)挑战["scheme"], 认证) != true)
                        认证.回答("CancelAuth", null, null);
                    break;
                case "Fetch.requestPaused":
                    var req = (string)p["resourceType"] == "Document" ? Interlocked.Exchange(ref _pendingRequest, null) : null;
                    string requestId = (string)p["requestId"];
                    if (req == null) { _ = Call("Fetch.continueRequest", new { requestId }); break; }
                    var headers = ((JObject)p["request"]["headers"]).Properties().Where(h => req.Headers[h.Name] == null)
                        .Select(h => new { name = h.Name, value = (string)h.Value })
                        .Concat(req.Headers.AllKeys.Select(k => new { name = k, value = req.Headers[k] })).ToArray();
                    var body = req.Elements.SelectMany(e => e.Bytes ?? new byte[0]).ToArray();
                    _ = Call("Fetch.continueRequest", new { requestId, method = req.Method, headers, postData = body.Length > 0 ? Convert.ToBase64String(body) : null })
                        .ContinueWith(_ => RequestHandler == null ? Call("Fetch.disable") : null);
                    break;
            }
        }

        void 显示(byte[] png)
        {
            var bmp = new Bitmap(new MemoryStream(png));
            Raise(() => { var old = _shot; _shot = bmp; old?.Dispose(); Invalidate(); });
        }

        // 载入后 Chromium 有时不再发 screencast 画面：半秒内没有新画面就截一张图显示
        async Task 补画()
        {
            int 帧数 = _帧数;
            await Task.Delay(500).ConfigureAwait(false);
            if (_帧数 != 帧数) return;
            try { 显示((await GetDevToolsClient().Page.CaptureScreenshotAsync(DevTools.Page.CaptureScreenshotFormat.Png).ConfigureAwait(false)).Data); }
            catch { }
        }

        /// <summary>
        /// The title is read only after a load, so later changes made by script never raise
        /// TitleChanged, unlike CefSharp, which reports every title change.
        /// </summary>
        async Task 更新标题()
        {
            var r = await EvaluateScriptAsync("document.title").ConfigureAwait(false);
            if (r.Result is string t && t != _title) { _title = t; Raise(() => TitleChanged?.Invoke(this, new TitleChangedEventArgs(t))); }
        }

        /// <summary>
        /// Handlers run on the control's thread through BeginInvoke once the handle exists, and
        /// directly otherwise. CefSharp instead raises AddressChanged, TitleChanged,
        /// LoadingStateChanged and FrameLoadEnd on its own threads.
        /// </summary>
        void Raise(Action a)
        {
            try
            {
                if (IsHandleCreated && !IsDisposed) BeginInvoke(a);
                else a();
            }
            catch { }
        }

        // ── 画面与输入 ─────────────────────────────────────────

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!DesignMode) _ = Ready();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_shot != null) e.Graphics.DrawImage(_shot, 0, 0, _shot.Width, _shot.Height);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Fit();
        }

        async void Fit()
        {
            if (_browser == null || Width <= 0 || Height <= 0) return;
            try { await Call("Emulation.setDeviceMetricsOverride", new { width = Width, height = Height, deviceScaleFactor = 1, mobile = false }); } catch { }
        }

        protected override async void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            await 转发鼠标("mousePressed", e);
        }

        protected override async void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            await 转发鼠标("mouseReleased", e);
            if (e.Button == MouseButtons.Right && _browser != null)
                MenuHandler?.RunContextMenu(this, _browser, _browser.MainFrame, new ContextMenuParams(e.X, e.Y));
        }

        protected override async void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_browser == null) return;
            // Only vertical wheel movement is sent, so horizontal scrolling never reaches the
            // page, unlike CefSharp.
            try { await Call("Input.dispatchMouseEvent", new { type = "mouseWheel", x = e.X, y = e.Y, deltaX = 0, deltaY = -e.Delta }); } catch { }
        }

        /// <summary>
        /// Only left and right presses and releases are forwarded, each with clickCount 1, so the
        /// page never sees a double-click. No mouse moves or keys are forwarded either, unlike
        /// CefSharp's WinForms control, which passes all input to the page.
        /// </summary>
        async Task 转发鼠标(string type, MouseEventArgs e)
        {
            if (_browser == null || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)) return;
            try { await Call("Input.dispatchMouseEvent", new { type, x = e.X, y = e.Y, button = e.Button == MouseButtons.Left ? "left" : "right", clickCount = 1 }); } catch { }
        }

        protected override void Dispose(bool disposing)
        {
            lock (_lock) _disposed = true;
            if (disposing)
            {
                try { _ws.Abort(); } catch { }
                _进程?.释放(_targetId);
                if (_tempDir != null) try { Directory.Delete(_tempDir, true); } catch { }
                _shot?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>CefSharp 的换算：对象为 IDictionary&lt;string, object&gt;（可 dynamic 访问），数组为 List&lt;object&gt;，整数为 int，其余数字为 double。</summary>
        static object ToClr(JToken t)
        {
            switch (t)
            {
                case JObject o:
                    IDictionary<string, object> d = new ExpandoObject();
                    foreach (var p in o.Properties()) d[p.Name] = ToClr(p.Value);
                    return d;
                case JArray a:
                    return a.Select(ToClr).ToList();
                case JValue v when v.Type == JTokenType.Integer:
                    long l = (long)v;
                    return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : (double)l;
                case JValue v:
                    return v.Value;
                default:
                    return null;
            }
        }

        class AuthCallback : IAuthCallback
        {
            public Action<string, string, string> 回答;
            public void Continue(string username, string password) => 回答("ProvideCredentials", username, password);
        }

        class ContextMenuParams : IContextMenuParams
        {
            public ContextMenuParams(int x, int y) { XCoord = x; YCoord = y; }
            public int XCoord { get; }
            public int YCoord { get; }
        }
    }
}
