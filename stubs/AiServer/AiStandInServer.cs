// DeepSeek（OpenAI 兼容）与 Ollama 两套 HTTP 接口的服务替身：在 127.0.0.1 的空闲端口上按收到的请求作答；只编入测试项目，由测试启动和停止。
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AiServer
{
    public sealed class AiStandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string[] _models;

        public string ApiKey { get; }
        public decimal Balance { get; set; } = 10m;
        public string Url { get; }

        public AiStandInServer(string apiKey, params string[] models)
        {
            ApiKey = apiKey;
            _models = models;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch { return; }
                int status;
                object reply;
                try
                {
                    var body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    (status, reply) = Answer(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, ctx.Request.Headers["Authorization"], body);
                }
                catch (Exception ex)
                {
                    (status, reply) = (400, Error(ex.Message, "invalid_request_error"));
                }
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private (int, object) Answer(string method, string path, string auth, string body)
        {
            // Ollama：本机服务，不验密钥
            if (method == "GET" && path == "/api/tags")
                return (200, new { models = _models.Select(m => new { name = m, model = m }) });
            if (method == "POST" && path == "/api/generate")
            {
                var req = JObject.Parse(body);
                var model = (string)req["model"];
                if (!_models.Contains(model)) return (404, new { error = $"model '{model}' not found" });
                // Always answers with a single JSON object with done set, whatever the request's
                // stream field says; Ollama's /api/generate instead streams chunks unless stream
                // is false.
                return (200, new { model, response = Reply(model, (string)req["prompt"]), done = true });
            }

            // DeepSeek：Bearer 密钥
            if (auth != "Bearer " + ApiKey)
                return (401, Error("Authentication Fails, Invalid API key", "authentication_error"));
            if (method == "GET" && path.EndsWith("/models"))
                return (200, new { @object = "list", data = _models.Select(m => new { id = m, @object = "model", owned_by = "stand-in" }) });
            if (method == "GET" && path.EndsWith("/user/balance"))
            {
                var total = Balance.ToString(CultureInfo.InvariantCulture);
                return (200, new { is_available = Balance > 0, balance_infos = new[] { new { currency = "CNY", total_balance = total, granted_balance = "0", topped_up_balance = total } } });
            }
            if (method == "POST" && path.EndsWith("/chat/completions"))
            {
                var req = JObject.Parse(body);
                var model = (string)req["model"];
                if (Balance <= 0) return (402, Error("Insufficient Balance", "unknown_error"));
                if (!_models.Contains(model)) return (400, Error("Model Not Exist", "invalid_request_error"));
                var prompt = (string)req["messages"].Last(m => (string)m["role"] == "user")["content"];
                var message = new { role = "assistant", content = Reply(model, prompt) };
                // Only the last user message is answered, and stream and the sampling options are
                // ignored. The reply also lacks the id, created and usage fields that DeepSeek's
                // responses carry.
                return (200, new { @object = "chat.completion", model, choices = new[] { new { index = 0, message, finish_reason = "stop" } } });
            }
            return (404, Error($"{method} {path} not found", "invalid_request_error"));
        }

        // 回答由提示词算出：模型名加倒序的提示词
        private static string Reply(string model, string prompt) => model + ":" + new string(prompt.Reverse().ToArray());

        private static object Error(string message, string type) => new { error = new { message, type } };

        public void Dispose() => _listener.Close();
    }
}
