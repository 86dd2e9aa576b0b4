// Stand-in for CefSharp on Debian's Chromium: the interfaces and types the program uses, backed by ChromiumWebBrowser over the DevTools protocol.
using System.Collections.Specialized;
using CefSharp.WinForms;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }
        void Load(string url);
        IBrowser GetBrowser();
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
        void ShowDevTools(object windowInfo = null, int inspectElementAtX = 0, int inspectElementAtY = 0);
    }

    public interface IFrame
    {
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
        Task<string> GetTextAsync();
        IRequest CreateRequest(bool initializePostData = true);
        void LoadRequest(IRequest request);
    }

    public interface IRequest
    {
        string Url { get; set; }
        string Method { get; set; }
        NameValueCollection Headers { get; set; }
        IPostData PostData { get; }
        void InitializePostData();
    }

    public interface IPostData
    {
        IPostDataElement CreatePostDataElement();
        bool AddElement(IPostDataElement element);
    }

    public interface IPostDataElement
    {
        byte[] Bytes { get; set; }
    }

    public interface IContextMenuParams
    {
        int XCoord { get; }
        int YCoord { get; }
    }

    /// <summary>右键点击页面时由 ChromiumWebBrowser 在界面线程调用；坐标为页面视口坐标。</summary>
    public interface IContextMenuHandler
    {
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters);
    }

    /// <summary>Chromium 要求认证时（代理 407 或网站 401）由 ChromiumWebBrowser 调用：返回 true 并经 callback.Continue 给出账号，否则取消。</summary>
    public interface IRequestHandler
    {
        bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);
    }

    public interface IAuthCallback
    {
        void Continue(string username, string password);
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    /// <summary>
    /// Only these three codes exist here, whereas CefSharp's CefErrorCode lists Chromium's full set
    /// of network error codes.
    /// </summary>
    public enum CefErrorCode { None = 0, Failed = -2, TimedOut = -7 }

    public class WaitForNavigationAsyncResponse
    {
        public WaitForNavigationAsyncResponse(CefErrorCode errorCode) => ErrorCode = errorCode;
        public CefErrorCode ErrorCode { get; }
    }

    public class RequestContextSettings
    {
        public string CachePath { get; set; }
    }

    public class RequestContext
    {
        public RequestContext(RequestContextSettings settings = null) => CachePath = settings?.CachePath;
        internal string CachePath { get; }
        internal string ProxyServer { get; private set; }

        /// <summary>只认 "proxy"：{ mode = "fixed_servers", server = "host:port" } 或 mode = "direct"；须在浏览器启动前设置。</summary>
        public bool SetPreference(string name, object value, out string error)
        {
            error = "";
            if (name == "proxy" && value is IDictionary<string, object> d)
            {
                ProxyServer = d.TryGetValue("mode", out var m) && "direct".Equals(m) ? null : d.TryGetValue("server", out var s) ? s?.ToString() : null;
                return true;
            }
            // Any preference other than "proxy" is rejected here, whereas CefSharp accepts any
            // preference Chromium knows and applies it at once. Here the proxy is only read when
            // the browser process starts.
            error = "不支持的设置：" + name;
            return false;
        }
    }

    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(string address) => Address = address;
        public string Address { get; }
    }

    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title) => Title = title;
        public string Title { get; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading) => IsLoading = isLoading;
        public bool IsLoading { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame, string url) { Frame = frame; Url = url; }
        public IFrame Frame { get; }
        public string Url { get; }
    }

    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public JavascriptMessageReceivedEventArgs(IFrame frame, object message) { Frame = frame; Message = message; }
        public IFrame Frame { get; }
        /// <summary>按 EvaluateScriptAsync 的换算：对象为 IDictionary&lt;string, object&gt;</summary>
        public object Message { get; }
    }

    class Browser : IBrowser
    {
        readonly ChromiumWebBrowser _b;
        public Browser(ChromiumWebBrowser b) { _b = b; MainFrame = new Frame(b); }
        public IFrame MainFrame { get; }

        /// <summary>
        /// The window info and the inspect coordinates are ignored: a new form always opens the
        /// DevTools front end. CefSharp can instead host DevTools in a given window and inspect the
        /// element at that point.
        /// </summary>
        public void ShowDevTools(object windowInfo = null, int inspectElementAtX = 0, int inspectElementAtY = 0)
        {
            var form = new Form { Text = "开发者工具", Size = new Size(1000, 700) };
            form.Controls.Add(new ChromiumWebBrowser(_b.DevToolsFrontendUrl) { Dock = DockStyle.Fill });
            form.Show();
        }
    }

    class Frame : IFrame
    {
        readonly ChromiumWebBrowser _b;
        public Frame(ChromiumWebBrowser b) => _b = b;
        public Task<JavascriptResponse> EvaluateScriptAsync(string script) => _b.EvaluateScriptAsync(script);

        public async Task<string> GetTextAsync() =>
            (await _b.EvaluateScriptAsync("document.documentElement ? document.documentElement.innerText : ''").ConfigureAwait(false)).Result as string ?? "";

        public IRequest CreateRequest(bool initializePostData = true)
        {
            var r = new Request();
            if (initializePostData) r.InitializePostData();
            return r;
        }

        public void LoadRequest(IRequest request) => _b.LoadRequest((Request)request);
    }

    class Request : IRequest, IPostData
    {
        public string Url { get; set; } = "";
        public string Method { get; set; } = "GET";
        public NameValueCollection Headers { get; set; } = new();
        public IPostData PostData { get; private set; }
        public void InitializePostData() => PostData = this;
        internal List<IPostDataElement> Elements { get; } = new();
        public IPostDataElement CreatePostDataElement() => new PostDataElement();
        public bool AddElement(IPostDataElement element) { Elements.Add(element); return true; }
    }

    class PostDataElement : IPostDataElement
    {
        public byte[] Bytes { get; set; }
    }
}
