// Stand-in for CefSharp.DevTools on Debian's Chromium: each call is the DevTools protocol method of the same name, sent to the page's chromium.
using CefSharp.WinForms;

namespace CefSharp.DevTools
{
    public class DevToolsClient
    {
        internal DevToolsClient(ChromiumWebBrowser b)
        {
            DOM = new CefSharp.DevTools.DOM.DOMClient(b);
            Input = new CefSharp.DevTools.Input.InputClient(b);
            Page = new CefSharp.DevTools.Page.PageClient(b);
        }

        public CefSharp.DevTools.DOM.DOMClient DOM { get; }
        public CefSharp.DevTools.Input.InputClient Input { get; }
        public CefSharp.DevTools.Page.PageClient Page { get; }

        // DevTools 的枚举值是首字母小写的名字，如 KeyDown → "keyDown"
        internal static string 协议名(Enum e) { var s = e.ToString(); return char.ToLowerInvariant(s[0]) + s.Substring(1); }
    }

    public class DevToolsClientException : Exception
    {
        public DevToolsClientException(string message) : base(message) { }
    }
}

namespace CefSharp.DevTools.DOM
{
    /// <summary>
    /// Holds only NodeId, while CefSharp's Node also carries the node's name, type, attributes,
    /// children and more.
    /// </summary>
    public class Node { public int NodeId { get; set; } }
    public class GetDocumentResponse { public Node Root { get; set; } }
    public class QuerySelectorResponse { public int NodeId { get; set; } }
    public class QuerySelectorAllResponse { public int[] NodeIds { get; set; } }

    public class DOMClient
    {
        readonly ChromiumWebBrowser _b;
        internal DOMClient(ChromiumWebBrowser b) => _b = b;

        public async Task<GetDocumentResponse> GetDocumentAsync(int? depth = null, bool? pierce = null) =>
            new() { Root = new Node { NodeId = (int)(await _b.SendAsync("DOM.getDocument", new { depth, pierce }).ConfigureAwait(false))["root"]["nodeId"] } };

        public async Task<QuerySelectorResponse> QuerySelectorAsync(int nodeId, string selector) =>
            new() { NodeId = (int)(await _b.SendAsync("DOM.querySelector", new { nodeId, selector }).ConfigureAwait(false))["nodeId"] };

        public async Task<QuerySelectorAllResponse> QuerySelectorAllAsync(int nodeId, string selector) =>
            new() { NodeIds = (await _b.SendAsync("DOM.querySelectorAll", new { nodeId, selector }).ConfigureAwait(false))["nodeIds"].ToObject<int[]>() };

        public Task FocusAsync(int? nodeId = null) => _b.SendAsync("DOM.focus", new { nodeId });

        public Task SetFileInputFilesAsync(IList<string> files, int? nodeId = null) => _b.SendAsync("DOM.setFileInputFiles", new { files, nodeId });
    }
}

namespace CefSharp.DevTools.Input
{
    public enum DispatchKeyEventType { KeyDown, KeyUp, RawKeyDown, Char }
    public enum DispatchMouseEventType { MousePressed, MouseReleased, MouseMoved, MouseWheel }
    /// <summary>
    /// Lacks Back and Forward, which CefSharp's MouseButton has, as the protocol does.
    /// </summary>
    public enum MouseButton { None, Left, Middle, Right }

    public class InputClient
    {
        readonly ChromiumWebBrowser _b;
        internal InputClient(ChromiumWebBrowser b) => _b = b;

        /// <summary>
        /// Takes only some of the optional arguments CefSharp's method has. Timestamp, autoRepeat,
        /// isKeypad, location and the like cannot be sent.
        /// </summary>
        public Task DispatchKeyEventAsync(DispatchKeyEventType type, int? modifiers = null, string text = null, string code = null, string key = null, int? windowsVirtualKeyCode = null) =>
            _b.SendAsync("Input.dispatchKeyEvent", new { type = DevToolsClient.协议名(type), modifiers, text, code, key, windowsVirtualKeyCode });

        public Task DispatchMouseEventAsync(DispatchMouseEventType type, double x, double y, int? modifiers = null, MouseButton? button = null, int? clickCount = null, double? deltaX = null, double? deltaY = null) =>
            _b.SendAsync("Input.dispatchMouseEvent", new { type = DevToolsClient.协议名(type), x, y, modifiers, button = button.HasValue ? DevToolsClient.协议名(button.Value) : null, clickCount, deltaX, deltaY });

        public Task InsertTextAsync(string text) => _b.SendAsync("Input.insertText", new { text });
    }
}

namespace CefSharp.DevTools.Page
{
    public enum CaptureScreenshotFormat { Jpeg, Png, Webp }

    public class Viewport
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Scale { get; set; }
    }

    public class CaptureScreenshotResponse { public byte[] Data { get; set; } }

    public class PageClient
    {
        readonly ChromiumWebBrowser _b;
        internal PageClient(ChromiumWebBrowser b) => _b = b;

        public async Task<CaptureScreenshotResponse> CaptureScreenshotAsync(CaptureScreenshotFormat? format = null, Viewport clip = null)
        {
            var r = await _b.SendAsync("Page.captureScreenshot", new
            {
                format = format.HasValue ? DevToolsClient.协议名(format.Value) : null,
                clip = clip == null ? null : new { x = clip.X, y = clip.Y, width = clip.Width, height = clip.Height, scale = clip.Scale }
            }).ConfigureAwait(false);
            return new CaptureScreenshotResponse { Data = Convert.FromBase64String((string)r["data"]) };
        }

        public Task ReloadAsync(bool? ignoreCache = null) => _b.SendAsync("Page.reload", new { ignoreCache });
    }
}
