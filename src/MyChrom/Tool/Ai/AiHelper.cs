using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MyChrom.Tool.Ai
{
    /// <summary>
    /// 本地 Ollama 调用：地址取环境变量 OLLAMA_HOST（与 ollama 命令行相同），默认 http://localhost:11434
    /// </summary>
    public static class AiHelper
    {
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };

        private static string 地址()
        {
            var host = Environment.GetEnvironmentVariable("OLLAMA_HOST");
            if (string.IsNullOrWhiteSpace(host)) return "http://localhost:11434";
            return (host.Contains("://") ? host : "http://" + host).TrimEnd('/');
        }

        /// <summary>已安装的本地模型名</summary>
        public static async Task<List<string>> GetInstalledOllamaModelNames()
        {
            var json = await 请求(new HttpRequestMessage(HttpMethod.Get, 地址() + "/api/tags")).ConfigureAwait(false);
            return json["models"]?.Select(m => (string)m["name"]).Where(n => !string.IsNullOrEmpty(n)).ToList()
                ?? new List<string>();
        }

        /// <summary>用指定模型回答提示词</summary>
        public static async Task<string> Go(string model, string prompt)
        {
            var body = JsonConvert.SerializeObject(new { model, prompt, stream = false });
            var json = await 请求(new HttpRequestMessage(HttpMethod.Post, 地址() + "/api/generate")
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            }).ConfigureAwait(false);
            return (string)json["response"];
        }

        private static async Task<JObject> 请求(HttpRequestMessage request)
        {
            using (request)
            using (var response = await _httpClient.SendAsync(request).ConfigureAwait(false))
            {
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    string 错误 = null;
                    try { 错误 = (string)JObject.Parse(text)["error"]; } catch (JsonException) { }
                    throw new HttpRequestException($"Ollama 请求失败（{(int)response.StatusCode}）：{错误 ?? response.ReasonPhrase}");
                }
                return JObject.Parse(text);
            }
        }
    }
}
