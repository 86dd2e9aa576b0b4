/*
 * Serves fixed pages over HTTP on a loopback port for browser tests. The constructor takes a port
 * that was free a moment earlier by binding port 0, starts an HttpListener on it and runs 循环 on a
 * background thread. 添加 can be chained and may fill the path table while the server runs, so both
 * 添加 and 循环 lock it.
 */
using System.Net;
using System.Text;
using System.Threading;

namespace WebAutomationHelper.Tests
{
    /// <summary>
    /// 测试用本机 HTTP 服务：按路径返回给定内容
    /// </summary>
    sealed class 页面服务 : IDisposable
    {
        private readonly HttpListener _监听 = new HttpListener();
        private readonly Dictionary<string, (string 类型, string 内容)> _页面 = new Dictionary<string, (string, string)>();
        public string Url { get; }

        public 页面服务()
        {
            var 端口 = 空闲端口();
            Url = $"http://127.0.0.1:{端口}";
            _监听.Prefixes.Add(Url + "/");
            _监听.Start();
            new Thread(循环) { IsBackground = true }.Start();
        }

        public 页面服务 添加(string 路径, string 内容, string 类型 = "text/html; charset=utf-8")
        {
            lock (_页面) _页面[路径] = (类型, 内容);
            return this;
        }

        private void 循环()
        {
            while (_监听.IsListening)
            {
                HttpListenerContext 请求;
                // GetContext throws once Dispose closes the listener, which ends the thread.
                try { 请求 = _监听.GetContext(); } catch { return; }
                (string 类型, string 内容) 页;
                bool 有;
                // Lookup uses only the absolute path, so query strings are ignored; unknown paths
                // get a 404 with a plain-text not found body.
                lock (_页面) 有 = _页面.TryGetValue(请求.Request.Url.AbsolutePath, out 页);
                var 数据 = Encoding.UTF8.GetBytes(有 ? 页.内容 : "not found");
                请求.Response.StatusCode = 有 ? 200 : 404;
                请求.Response.ContentType = 有 ? 页.类型 : "text/plain";
                请求.Response.OutputStream.Write(数据, 0, 数据.Length);
                请求.Response.Close();
            }
        }

        private static int 空闲端口()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var 端口 = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return 端口;
        }

        public void Dispose() => _监听.Close();
    }
}
