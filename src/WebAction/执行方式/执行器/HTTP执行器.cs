/*
 * Runs HTTP请求 actions through either the embedded Chromium browser or a standalone HttpClient, as
 * chosen by the request's own 执行方式. Both paths take the URL from 动作适配器, already tag-replaced and
 * pre-processed, and the body from 构建请求体. Both report errors as Fail instead of throwing. The
 * browser path returns the loaded main frame's text, and the HttpClient path returns the response
 * body.
 */
using System;
using System.Collections.Specialized;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using CefSharp;
using WebAction.实体类;
using WebAction.实体类.网络请求;
using WebAction.标签变数据;
using WebAction.数据处理;

namespace WebAction.执行方式.执行器
{
    /// <summary>
    /// HTTP 请求执行器
    /// 依据 HTTP请求.执行方式 自动切换两种引擎：
    ///   ① 浏览器模式：CefSharp LoadRequest，完整浏览器上下文
    ///   ② HTTP模式：System.Net.Http.HttpClient，无头轻量
    /// </summary>
    public class HTTP执行器 : I动作执行器
    {
        public async Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx)
        {
            // Any other action type is rejected here, because the settings below are read directly
            // from the HTTP请求 object.
            if (动作 is not HTTP请求 req)
                return 执行结果.Fail("动作类型不是 HTTP请求");

            // 取请求URL（已替换标签并应用前处理规则）
            var (_, url, __) = 动作适配器.提取参数(动作, ctx.标签上下文);

            // Only 执行方式.浏览器 selects the browser engine; every other value uses HttpClient.
            if (req.执行方式 == WebAction.实体类.执行方式.浏览器)
                return await 浏览器模式(req, url, ctx);
            else
                return await HTTP模式(req, url, ctx);
        }

        // ── 浏览器模式：CefSharp LoadRequest ─────────────────────

        private static async Task<执行结果> 浏览器模式(HTTP请求 req, string url, 执行上下文 ctx)
        {
            if (ctx.浏览器 == null)
                return 执行结果.Fail("浏览器模式：浏览器实例为空");

            try
            {
                var browser = ctx.浏览器.GetBrowser();
                var frame = browser?.MainFrame;
                if (frame == null)
                    return 执行结果.Fail("浏览器模式：MainFrame 为空");

                var body = 构建请求体(req, ctx);

                // The request is created without post data, which is set up below only when a body
                // is actually sent.
                var request = frame.CreateRequest(false);
                request.Url = url;
                // The method is upper-cased for Chromium, while the checks below compare without
                // regard to case, so "post" and "POST" behave the same.
                request.Method = req.请求方法.ToUpper();

                // 设置请求头（共享会话 Cookie 自动随请求发送）
                var headers = new NameValueCollection();
                // Only Content-Type is set in this mode; the request's Cookie and Referer fields
                // are not used here.
                headers["Content-Type"] = req.ContentType;
                request.Headers = headers;

                // 非 GET/HEAD 方法附加请求体
                if (!req.请求方法.Equals("GET", StringComparison.OrdinalIgnoreCase)
                    && !req.请求方法.Equals("HEAD", StringComparison.OrdinalIgnoreCase)
                    && !string.IsNullOrEmpty(body))
                {
                    request.InitializePostData();
                    var elem = request.PostData.CreatePostDataElement();
                    elem.Bytes = Encoding.UTF8.GetBytes(body);
                    request.PostData.AddElement(elem);
                }

                // 等待导航完成再注入 JS 读结果，防止 JS 引擎未就绪
                var navTask = ctx.浏览器.WaitForNavigationAsync(
                    timeout: TimeSpan.FromMilliseconds(req.超时ms));
                // The navigation wait starts before LoadRequest so that a fast navigation cannot
                // finish before anything is waiting for it.
                frame.LoadRequest(request);

                var navResponse = await navTask;
                if (navResponse.ErrorCode != CefErrorCode.None)
                    return 执行结果.Fail($"HTTP-浏览器 导航失败：{navResponse.ErrorCode}");

                // 额外等 JS 引擎报告可用
                var 截止 = DateTime.UtcNow.AddMilliseconds(req.超时ms);
                // Polls every 50 ms. This deadline starts after navigation, so the whole call can
                // take up to about twice 超时ms.
                while (!ctx.浏览器.CanExecuteJavascriptInMainFrame)
                {
                    if (DateTime.UtcNow >= 截止)
                        return 执行结果.Fail("HTTP-浏览器 等待JS引擎就绪超时");
                    await Task.Delay(50);
                }

                // The result is the main frame's text after loading, not the raw response bytes.
                return 执行结果.OK(await ctx.浏览器.GetMainFrame().GetTextAsync());
            }
            catch (Exception ex)
            {
                return 执行结果.Fail("HTTP-浏览器 执行异常：" + ex.Message);
            }
        }

        // ── HTTP模式：原有 HttpClient 实现 ──────────────────────────

        private static async Task<执行结果> HTTP模式(HTTP请求 req, string url, 执行上下文 ctx)
        {
            try
            {
                var body = 构建请求体(req, ctx);

                // A new handler and client are built for each call, and disposing the client also
                // disposes this handler.
                var handler = new HttpClientHandler { AllowAutoRedirect = req.允许自动跳转 };
                using var client = new HttpClient(handler);
                client.Timeout = TimeSpan.FromMilliseconds(req.超时ms);

                if (!string.IsNullOrEmpty(req.Cookie))
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Cookie", req.Cookie);
                if (!string.IsNullOrEmpty(req.Referer))
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Referer", req.Referer);

                // GET and HEAD are sent without content; every other method always carries a body,
                // even an empty one, with the configured Content-Type.
                HttpResponseMessage resp;
                if (req.请求方法.Equals("GET", StringComparison.OrdinalIgnoreCase) ||
                    req.请求方法.Equals("HEAD", StringComparison.OrdinalIgnoreCase))
                {
                    var msg = new HttpRequestMessage(new HttpMethod(req.请求方法), url);
                    resp = await client.SendAsync(msg);
                }
                else
                {
                    var content = new ByteArrayContent(Encoding.UTF8.GetBytes(body));
                    content.Headers.TryAddWithoutValidation("Content-Type", req.ContentType);
                    var msg = new HttpRequestMessage(new HttpMethod(req.请求方法), url)
                    { Content = content };
                    resp = await client.SendAsync(msg);
                }

                // The status code is not examined: any response that arrives is returned as OK
                // with its body text.
                return 执行结果.OK(await resp.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                return 执行结果.Fail("HTTP 执行异常：" + ex.Message);
            }
        }

        // ── 请求体构建 ──────────────────────────────────────────────

        /// <summary>构建请求体字符串（含标签替换）</summary>
        private static string 构建请求体(HTTP请求 req, 执行上下文 ctx)
        {
            // When there is no body object the body is empty.
            if (req.请求体 == null) return "";

            // Raw and JSON bodies are only tag-replaced, with no escaping; any other 模式 is handled
            // as a form.
            if (req.请求体.模式 == "Raw" || req.请求体.模式 == "JSON")
                return 标签引擎.替换(req.请求体.原始内容, ctx.标签上下文);

            // 表单模式：把 Key=Value 对编码为 application/x-www-form-urlencoded
            if (req.请求体.参数列表 == null || req.请求体.参数列表.Count == 0) return "";

            var sb = new System.Text.StringBuilder();
            foreach (var p in req.请求体.参数列表)
            {
                // Keys are escaped but not tag-replaced. Values are tag-replaced, passed through
                // their own rules and then escaped, so a="x y" and b="1" give "a=x%20y&b=1".
                var key = System.Uri.EscapeDataString(p.Key ?? "");
                var value = 标签引擎.替换(p.Value ?? "", ctx.标签上下文);

                // 逐参数处理规则
                if (p.处理规则 != null && p.处理规则.Count > 0)
                    value = 数据处理执行器.执行(数据处理执行器.从存储对象加载(p.处理规则), value);

                // The separator goes before every pair except the first.
                if (sb.Length > 0) sb.Append('&');
                sb.Append($"{key}={System.Uri.EscapeDataString(value)}");
            }
            return sb.ToString();
        }
    }
}
