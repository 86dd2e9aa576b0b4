/*
 * Wraps an HTTP JSON chat service with OpenAI-style endpoints. DeepSeekApi sends chat completions,
 * lists models and queries the account balance, and uses Newtonsoft.Json to map request and
 * response bodies onto the small data classes declared here. Each constructor first loads the API
 * key and base URL from an INI section, may then override them, and rebuilds the shared HttpClient
 * and its default headers from the current DeepSeekConfig. Chat history, a one-hour model list
 * cache and call statistics live in each DeepSeekApi instance and share one lock. Failures inside
 * the request paths pass through ProcessException, so callers catch DeepSeekException or its
 * subclasses, each carrying an ErrorCode string.
 */
using Newtonsoft.Json;
using System.Globalization;
using System.Net.Http.Headers;
using System.Text;

namespace 网页自动化助手.插件.Ai
{
    /// <summary>
    /// DeepSeek聊天消息
    /// </summary>
    public class ChatMessage
    {
        /// <summary>
        /// The roles this client writes are user and assistant.
        /// </summary>
        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        /// <summary>
        /// Timestamp has no JSON name and never reaches a request body, because SendChatAsync
        /// projects each message to role and content only.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// DeepSeek API响应
    /// </summary>
    public class DeepSeekResponse
    {
        /// <summary>
        /// Only the first choice is read. A missing or empty array makes SendChatAsync fall back to
        /// a fixed placeholder reply.
        /// </summary>
        [JsonProperty("choices")]
        public Choice[] Choices { get; set; }
    }

    /// <summary>
    /// 响应选择
    /// </summary>
    public class Choice
    {
        [JsonProperty("message")]
        public ChatMessage Message { get; set; }
    }

    /// <summary>
    /// DeepSeek错误响应
    /// </summary>
    public class DeepSeekError
    {
        /// <summary>
        /// Filled from the body of a failed call. Error.Message is the text matched against known
        /// phrases to pick InsufficientBalanceException or InvalidApiKeyException.
        /// </summary>
        [JsonProperty("error")]
        public ErrorDetail Error { get; set; }
    }

    /// <summary>
    /// 错误详情
    /// </summary>
    public class ErrorDetail
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    /// <summary>
    /// OpenAI兼容的模型列表响应
    /// </summary>
    public class OpenAICompatibleModelsResponse
    {
        [JsonProperty("object")]
        public string Object { get; set; }

        [JsonProperty("data")]
        public OpenAICompatibleModelInfo[] Data { get; set; }
    }

    /// <summary>
    /// OpenAI兼容的模型信息
    /// </summary>
    public class OpenAICompatibleModelInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("object")]
        public string Object { get; set; }

        /// <summary>
        /// Nullable, so a JSON null in created deserializes without error. This is the model list
        /// type that FetchModelsFromApiAsync reads.
        /// </summary>
        [JsonProperty("created")]
        public long? Created { get; set; }

        [JsonProperty("owned_by")]
        public string OwnedBy { get; set; }
    }

    /// <summary>
    /// DeepSeek模型列表响应
    /// </summary>
    public class DeepSeekModelsResponse
    {
        [JsonProperty("object")]
        public string Object { get; set; }

        [JsonProperty("data")]
        public DeepSeekModelInfo[] Data { get; set; }
    }

    /// <summary>
    /// DeepSeek模型信息
    /// </summary>
    public class DeepSeekModelInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("object")]
        public string Object { get; set; }

        [JsonProperty("owned_by")]
        public string OwnedBy { get; set; }
    }

    /// <summary>
    /// ModelsResponse（为了兼容性，简化命名）
    /// </summary>
    public class ModelsResponse
    {
        [JsonProperty("data")]
        public ModelInfo[] Data { get; set; }
    }

    /// <summary>
    /// ModelInfo（为了兼容性，简化命名）
    /// </summary>
    public class ModelInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("object")]
        public string Object { get; set; }

        [JsonProperty("created")]
        public long Created { get; set; }

        [JsonProperty("owned_by")]
        public string OwnedBy { get; set; }
    }

    /// <summary>
    /// 余额不足异常
    /// </summary>
    public class InsufficientBalanceException : DeepSeekException
    {
        /// <summary>
        /// The error code is fixed. SendChatAsync throws this when the service's error text
        /// mentions an insufficient balance or quota.
        /// </summary>
        public InsufficientBalanceException(string message) : base(message, "INSUFFICIENT_BALANCE") { }
    }

    /// <summary>
    /// 无效API Key异常
    /// </summary>
    public class InvalidApiKeyException : DeepSeekException
    {
        /// <summary>
        /// Thrown for a bad key format before any request, for a missing key when listing models,
        /// and when the service's error text mentions an invalid key or Unauthorized.
        /// </summary>
        public InvalidApiKeyException(string message, string errorCode = "INVALID_API_KEY")
            : base(message, errorCode)
        {
        }
    }

    /// <summary>
    /// DeepSeek余额查询响应
    /// </summary>
    public class UserBalanceResponse
    {
        [JsonProperty("is_available")]
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Each entry becomes one BalanceDetail in GetBalanceAsync, in the same order.
        /// </summary>
        [JsonProperty("balance_infos")]
        public BalanceInfo[] BalanceInfos { get; set; }
    }

    /// <summary>
    /// 余额详细信息
    /// </summary>
    public class BalanceInfo
    {
        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("total_balance")]
        public string TotalBalance { get; set; }

        [JsonProperty("granted_balance")]
        public string GrantedBalance { get; set; }

        [JsonProperty("topped_up_balance")]
        public string ToppedUpBalance { get; set; }
    }

    /// <summary>
    /// Holds one HttpClient plus per-instance state: the chat history, the model cache and the
    /// statistics. _config and _httpClient are read and replaced outside the lock, while the
    /// collections and statistics are only touched inside it.
    /// </summary>
    public class DeepSeekApi : IDisposable
    {
        /// <summary>
        /// Not readonly because InitializeHttpClient swaps in a new client whenever the configured
        /// timeout differs from the current one.
        /// </summary>
        private HttpClient _httpClient;
        /// <summary>
        /// Oldest-first list of user and assistant messages, trimmed from the front to 100 entries
        /// whenever a user message is added.
        /// </summary>
        private readonly List<ChatMessage> _chatHistory;
        /// <summary>
        /// Only the key models is used, paired with the same key in _cacheTimestamps to decide
        /// expiry.
        /// </summary>
        private readonly Dictionary<string, List<string>> _modelCache;
        private readonly Dictionary<string, DateTime> _cacheTimestamps;
        private DeepSeekConfig _config;
        private ApiStatistics _statistics;
        /// <summary>
        /// A list stored at time T is served for any call before T plus one hour. The first call at
        /// T plus one hour or later fetches again.
        /// </summary>
        private readonly TimeSpan _cacheExpiry = TimeSpan.FromHours(1);
        /// <summary>
        /// Guards _chatHistory, _modelCache, _cacheTimestamps and _statistics. After construction
        /// every read and write of them goes through it.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// 初始化DeepSeek API客户端
        /// </summary>
        public DeepSeekApi()
        {
            // The HttpClient is kept while the timeout stays the same. Its default headers are
            // rewritten whenever the config changes; a changed timeout takes a new client.
            _httpClient = new HttpClient();
            _chatHistory = new List<ChatMessage>();
            _modelCache = new Dictionary<string, List<string>>();
            _cacheTimestamps = new Dictionary<string, DateTime>();
            // StartTime marks the beginning of the statistics window, and ResetStatistics starts a
            // new one.
            _statistics = new ApiStatistics { StartTime = DateTime.Now };

            // 加载配置
            LoadConfig();

            // 初始化HTTP客户端
            InitializeHttpClient();
        }

        /// <summary>
        /// 使用API Key初始化
        /// </summary>
        /// <param name="apiKey">DeepSeek API Key</param>
        public DeepSeekApi(string apiKey) : this()
        {
            // Only null or empty is rejected here. Unlike SetApiKey, the sk- format check is not
            // applied and the key is not written to the INI file.
            if (string.IsNullOrEmpty(apiKey))
                throw new ArgumentException("API Key不能为空", nameof(apiKey));

            _config.ApiKey = apiKey;
            // The loaded config's timeout is kept, so only the headers need rebuilding to carry
            // the new Authorization value.
            UpdateHttpClientHeaders();
        }

        /// <summary>
        /// 使用自定义配置初始化
        /// </summary>
        /// <param name="config">API配置</param>
        public DeepSeekApi(DeepSeekConfig config) : this()
        {
            // The passed object replaces the INI-loaded config entirely, base URL included, and is
            // stored by reference rather than copied.
            _config = config ?? throw new ArgumentNullException(nameof(config));
            ValidateConfig();
            // Rebuilds the client because the chained constructor already built one from the
            // INI-loaded config, whose timeout and key may differ.
            InitializeHttpClient();
        }

        #region 模型管理

        /// <summary>
        /// 获取可用模型列表（异步）
        /// </summary>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>模型ID列表</returns>
        public async Task<List<string>> GetAvailableModelsAsync(CancellationToken cancellationToken = default)
        {
            // Timing starts before the cache check, so a cache hit is recorded as a successful
            // call with a near-zero duration.
            var startTime = DateTime.Now;

            try
            {
                // 检查缓存
                var cacheKey = "models";
                lock (_lockObject)
                {
                    // All three conditions must hold. After RefreshModelsAsync removes both
                    // entries, the next call goes to the API.
                    if (_modelCache.ContainsKey(cacheKey) &&
                        _cacheTimestamps.ContainsKey(cacheKey) &&
                        DateTime.Now - _cacheTimestamps[cacheKey] < _cacheExpiry)
                    {
                        RecordCall(true, DateTime.Now - startTime);
                        // The cached List object itself is returned, so every caller within the
                        // hour receives the same instance.
                        return _modelCache[cacheKey];
                    }
                }

                // 从API获取模型列表
                var models = await FetchModelsFromApiAsync(cancellationToken);

                // 更新缓存
                lock (_lockObject)
                {
                    // An empty list from the API is cached too and served for the whole hour. The
                    // fetch runs outside the lock, so two concurrent misses may both call the API,
                    // and the later result overwrites the earlier.
                    _modelCache[cacheKey] = models;
                    _cacheTimestamps[cacheKey] = DateTime.Now;
                }

                RecordCall(true, DateTime.Now - startTime);
                return models;
            }
            catch (Exception ex)
            {
                RecordCall(false, DateTime.Now - startTime);
                // ProcessException returns DeepSeekException subclasses unchanged and wraps
                // everything else, so callers see one exception family.
                throw ProcessException(ex);
            }
        }

        /// <summary>
        /// 刷新模型列表
        /// </summary>
        /// <param name="cancellationToken">取消令牌</param>
        public async Task RefreshModelsAsync(CancellationToken cancellationToken = default)
        {
            // Both entries are removed together under the lock, so a value is never left without
            // its timestamp.
            lock (_lockObject)
            {
                _modelCache.Remove("models");
                _cacheTimestamps.Remove("models");
            }

            // The fresh list is stored in the cache and discarded here; callers read it through
            // GetAvailableModelsAsync.
            await GetAvailableModelsAsync(cancellationToken);
        }

        #endregion

        #region 聊天功能

        /// <summary>
        /// 发送消息到DeepSeek（简化版本）
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="model">模型名称</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>AI回复</returns>
        public async Task<string> SendMessageAsync(string message, string model = "deepseek-chat",
            CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(message))
                throw new ArgumentException("消息内容不能为空", nameof(message));

            // These values equal the ChatRequest defaults. History is included, so successive
            // calls continue one conversation.
            var request = new ChatRequest
            {
                Message = message,
                Model = model,
                Temperature = 0.7,
                MaxTokens = 4000,
                IncludeHistory = true
            };

            var response = await SendChatAsync(request, cancellationToken);
            // Only the reply text is returned; the model and timing in ChatResponse are dropped.
            return response.Content;
        }

        /// <summary>
        /// 发送聊天请求
        /// </summary>
        /// <param name="request">聊天请求</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>聊天响应</returns>
        public async Task<ChatResponse> SendChatAsync(ChatRequest request,
            CancellationToken cancellationToken = default)
        {
            // These checks run before the try block, so invalid arguments throw plain argument
            // exceptions and are not counted in the statistics.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            if (string.IsNullOrWhiteSpace(request.Message))
                throw new ArgumentException("消息内容不能为空", nameof(request));

            var startTime = DateTime.Now;

            try
            {
                // 构建消息历史
                var userMessage = new ChatMessage
                {
                    Role = "user",
                    Content = request.Message,
                    Timestamp = DateTime.Now
                };

                lock (_lockObject)
                {
                    // The user message enters the history before the request is sent and stays
                    // there if the request fails, so the next call with history resends it.
                    _chatHistory.Add(userMessage);

                    // 限制历史记录长度
                    while (_chatHistory.Count > 100)
                    {
                        // Drops the oldest entries first. With 100 stored, adding one gives 101,
                        // and removing index 0 brings it back to 100.
                        _chatHistory.RemoveAt(0);
                    }
                }

                // 构建请求数据
                var messages = request.IncludeHistory ?
                    GetChatHistory().ToArray() :
                    new[] { userMessage };

                // messages is a snapshot copied under the lock that ends with this user message;
                // without history only the current message is sent. Property names become the JSON
                // keys as written, so max_tokens keeps its underscore spelling. stream is false,
                // so the whole reply arrives in one body.
                var requestData = new
                {
                    model = request.Model,
                    messages = messages.Select(m => new { role = m.Role, content = m.Content }).ToArray(),
                    stream = false,
                    max_tokens = request.MaxTokens,
                    temperature = request.Temperature
                };

                // The body is UTF-8 JSON. Authorization comes from the client's default headers
                // set in UpdateHttpClientHeaders.
                var content = new StringContent(
                    JsonConvert.SerializeObject(requestData),
                    Encoding.UTF8,
                    "application/json");

                // 发送请求
                var response = await _httpClient.PostAsync(
                    $"{_config.BaseUrl}/v1/chat/completions", content, cancellationToken);

                // The body is read as text before the status check, so the same string can be
                // parsed either as a reply or as an error.
                var responseContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    // Malformed JSON here throws a Newtonsoft JsonException, which the catch turns
                    // into PARSE_ERROR.
                    var result = JsonConvert.DeserializeObject<DeepSeekResponse>(responseContent);
                    // Takes the first choice's content. Any null along the chain gives the
                    // placeholder text, which is then stored in history like a real reply.
                    var responseText = result?.Choices?.FirstOrDefault()?.Message?.Content ?? "无回复内容";

                    // 添加回复到历史记录
                    var assistantMessage = new ChatMessage
                    {
                        Role = "assistant",
                        Content = responseText,
                        Timestamp = DateTime.Now
                    };

                    lock (_lockObject)
                    {
                        // The reply is appended without trimming. The history can therefore hold
                        // 101 entries until the next user message trims it.
                        _chatHistory.Add(assistantMessage);
                    }

                    // TokensUsed is set to 0 because no usage data is read from the response.
                    var chatResponse = new ChatResponse
                    {
                        Content = responseText,
                        Model = request.Model,
                        TokensUsed = 0,
                        ResponseTime = DateTime.Now - startTime
                    };

                    RecordCall(true, DateTime.Now - startTime);
                    return chatResponse;
                }
                else
                {
                    // A non-JSON error body makes this deserialization throw, and the caller then
                    // sees PARSE_ERROR instead of the HTTP error. ReasonPhrase is used when the
                    // body has no error.message.
                    var error = JsonConvert.DeserializeObject<DeepSeekError>(responseContent);
                    var errorMessage = error?.Error?.Message ?? response.ReasonPhrase;

                    // 检查是否为余额不足错误
                    if (errorMessage.Contains("Insufficient Balance") || errorMessage.Contains("insufficient_quota"))
                    {
                        // Matching uses case-sensitive Contains, so only these exact spellings are
                        // recognised. The balance check comes before the key check.
                        throw new InsufficientBalanceException("账户余额不足，请前往 https://platform.deepseek.com/ 充值后继续使用");
                    }

                    // 检查是否为无效API Key错误
                    if (errorMessage.Contains("Invalid API key") || errorMessage.Contains("Unauthorized"))
                    {
                        throw new InvalidApiKeyException("API Key无效，请检查并更新您的API密钥", "INVALID_API_KEY");
                    }

                    // Any other error text gets the API_ERROR code. Because it is thrown inside
                    // the try, it passes through ProcessException unchanged.
                    throw new DeepSeekException($"API错误: {errorMessage}", "API_ERROR");
                }
            }
            catch (Exception ex)
            {
                RecordCall(false, DateTime.Now - startTime);
                throw ProcessException(ex);
            }
        }

        /// <summary>
        /// 清除聊天历史
        /// </summary>
        public void ClearChatHistory()
        {
            lock (_lockObject)
            {
                // Only the history is cleared, so the next SendChatAsync sends just its own
                // message as the conversation.
                _chatHistory.Clear();
            }
        }

        /// <summary>
        /// 获取聊天历史
        /// </summary>
        /// <returns>聊天历史</returns>
        public List<ChatMessage> GetChatHistory()
        {
            lock (_lockObject)
            {
                // Returns a copy, so callers can enumerate or change the list without holding the
                // lock. The ChatMessage objects themselves are shared.
                return new List<ChatMessage>(_chatHistory);
            }
        }

        #endregion

        #region 账户功能

        /// <summary>
        /// 获取用户余额信息
        /// </summary>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>余额信息</returns>
        public async Task<UserBalanceInfo> GetBalanceAsync(CancellationToken cancellationToken = default)
        {
            var startTime = DateTime.Now;

            try
            {
                // This path has no /v1 prefix, unlike the chat and model endpoints. No key check
                // is made first, so without a key the request goes out with no Authorization
                // header.
                var response = await _httpClient.GetAsync($"{_config.BaseUrl}/user/balance", cancellationToken);
                var responseContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    var balanceResponse = JsonConvert.DeserializeObject<UserBalanceResponse>(responseContent);

                    var result = new UserBalanceInfo
                    {
                        IsAvailable = balanceResponse.IsAvailable,
                        QueryTime = DateTime.Now,
                        Balances = new List<BalanceDetail>()
                    };

                    // A response without balance_infos gives an empty Balances list. Amounts
                    // arrive as strings with a dot, read whatever the culture, and any amount that
                    // cannot be parsed as a decimal becomes 0.
                    if (balanceResponse.BalanceInfos != null)
                    {
                        foreach (var balanceInfo in balanceResponse.BalanceInfos)
                        {
                            result.Balances.Add(new BalanceDetail
                            {
                                Currency = balanceInfo.Currency,
                                TotalBalance = decimal.TryParse(balanceInfo.TotalBalance, NumberStyles.Number, CultureInfo.InvariantCulture, out var total) ? total : 0,
                                GrantedBalance = decimal.TryParse(balanceInfo.GrantedBalance, NumberStyles.Number, CultureInfo.InvariantCulture, out var granted) ? granted : 0,
                                ToppedUpBalance = decimal.TryParse(balanceInfo.ToppedUpBalance, NumberStyles.Number, CultureInfo.InvariantCulture, out var toppedUp) ? toppedUp : 0
                            });
                        }
                    }

                    RecordCall(true, DateTime.Now - startTime);
                    return result;
                }
                else
                {
                    var error = JsonConvert.DeserializeObject<DeepSeekError>(responseContent);
                    var errorMessage = error?.Error?.Message ?? response.ReasonPhrase;

                    // Only the invalid-key case is singled out here; every other failure becomes
                    // BALANCE_ERROR.
                    if (errorMessage.Contains("Invalid API key") || errorMessage.Contains("Unauthorized"))
                    {
                        throw new InvalidApiKeyException("API Key无效，请检查并更新您的API密钥", "INVALID_API_KEY");
                    }

                    throw new DeepSeekException($"余额查询失败: {errorMessage}", "BALANCE_ERROR");
                }
            }
            catch (Exception ex)
            {
                RecordCall(false, DateTime.Now - startTime);
                throw ProcessException(ex);
            }
        }

        #endregion

        #region 配置管理

        /// <summary>
        /// 设置API Key
        /// </summary>
        /// <param name="apiKey">API Key</param>
        public void SetApiKey(string apiKey)
        {
            // Whitespace-only keys are rejected here, before the format check.
            if (string.IsNullOrWhiteSpace(apiKey))
                throw new ArgumentException("API Key不能为空", nameof(apiKey));

            // The format check runs before anything changes, so a rejected key leaves the config,
            // headers and INI file as they were.
            if (!ValidateApiKey(apiKey))
                throw new InvalidApiKeyException("API Key格式无效", "INVALID_API_KEY");

            _config.ApiKey = apiKey;
            UpdateHttpClientHeaders();
            // Saving comes last and swallows its own errors, so the key is used even if it could
            // not be stored.
            SaveConfig();
        }

        /// <summary>
        /// 更新配置
        /// </summary>
        /// <param name="config">新配置</param>
        public void UpdateConfig(DeepSeekConfig config)
        {
            // The order matters: the new config is validated before the client and the settings
            // are updated from it. An invalid key throws and puts the previous config back.
            var previous = _config;
            _config = config ?? throw new ArgumentNullException(nameof(config));
            try { ValidateConfig(); }
            catch { _config = previous; throw; }
            InitializeHttpClient();
            // SaveConfig writes only the key, so a new base URL or timeout lasts only for this
            // instance.
            SaveConfig();
        }

        /// <summary>
        /// 获取当前配置
        /// </summary>
        /// <returns>当前配置</returns>
        public DeepSeekConfig GetConfig()
        {
            // A field-by-field copy, so editing the returned object changes nothing until it is
            // passed to UpdateConfig.
            return new DeepSeekConfig
            {
                ApiKey = _config.ApiKey,
                BaseUrl = _config.BaseUrl,
                Timeout = _config.Timeout,
                UserAgent = _config.UserAgent,
                ProxyUrl = _config.ProxyUrl,
                MaxRetries = _config.MaxRetries,
                EnableStatistics = _config.EnableStatistics
            };
        }

        #endregion

        #region 统计信息

        /// <summary>
        /// 获取API使用统计
        /// </summary>
        /// <returns>统计信息</returns>
        public ApiStatistics GetStatistics()
        {
            lock (_lockObject)
            {
                // The copy is taken under the lock, so the counters agree with each other.
                // SuccessRate is computed from the copied counts.
                return new ApiStatistics
                {
                    TotalCalls = _statistics.TotalCalls,
                    SuccessfulCalls = _statistics.SuccessfulCalls,
                    FailedCalls = _statistics.FailedCalls,
                    AverageResponseTime = _statistics.AverageResponseTime,
                    MaxResponseTime = _statistics.MaxResponseTime,
                    MinResponseTime = _statistics.MinResponseTime,
                    StartTime = _statistics.StartTime
                };
            }
        }

        /// <summary>
        /// 重置统计信息
        /// </summary>
        public void ResetStatistics()
        {
            lock (_lockObject)
            {
                // Replacing the object also resets MinResponseTime to zero, which RecordCall
                // treats as no minimum yet.
                _statistics = new ApiStatistics { StartTime = DateTime.Now };
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 加载配置
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                // 从配置文件加载
                var savedApiKey = 网页自动化助手.Tool.IniConfig.IniReadValue("deepseekapi", "apikey");
                var savedBaseUrl = 网页自动化助手.Tool.IniConfig.IniReadValue("deepseekapi", "baseurl");

                // The key is taken as read, even when empty. The base URL overrides the default
                // only when it is non-empty. The other values repeat the DeepSeekConfig defaults.
                _config = new DeepSeekConfig
                {
                    ApiKey = savedApiKey,
                    Timeout = TimeSpan.FromMinutes(2),
                    UserAgent = "DeepSeek-API-Client/1.0",
                    MaxRetries = 3,
                    EnableStatistics = true
                };
                if (!string.IsNullOrEmpty(savedBaseUrl))
                    _config.BaseUrl = savedBaseUrl;
            }
            catch
            {
                // If reading the INI file throws, the client starts without a key and with the
                // default base URL. Listing models then throws until a key is set.
                _config = new DeepSeekConfig
                {
                    Timeout = TimeSpan.FromMinutes(2),
                    UserAgent = "DeepSeek-API-Client/1.0",
                    MaxRetries = 3,
                    EnableStatistics = true
                };
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SaveConfig()
        {
            try
            {
                // An empty key is never written, so clearing the key in memory leaves the saved
                // one in the INI file.
                if (!string.IsNullOrEmpty(_config.ApiKey))
                {
                    网页自动化助手.Tool.IniConfig.IniWriteValue("deepseekapi", "apikey", _config.ApiKey);
                }
            }
            catch
            {
                // 保存失败时静默忽略
            }
        }

        /// <summary>
        /// 验证配置
        /// </summary>
        private void ValidateConfig()
        {
            if (_config == null)
                throw new ArgumentNullException(nameof(_config));

            // An empty key passes, so a config may be applied without a key. Only a key that is
            // present must have the right format.
            if (!string.IsNullOrEmpty(_config.ApiKey) && !ValidateApiKey(_config.ApiKey))
                throw new InvalidApiKeyException("配置中的API Key格式无效", "INVALID_API_KEY");
        }

        /// <summary>
        /// 验证API Key格式
        /// </summary>
        private bool ValidateApiKey(string apiKey)
        {
            // Checks format only, without contacting the service: a case-sensitive sk- prefix and
            // at least 11 characters. For example, sk- plus 7 characters (10 in all) fails, and
            // sk- plus 8 characters (11) passes.
            return !string.IsNullOrWhiteSpace(apiKey) && apiKey.StartsWith("sk-") && apiKey.Length > 10;
        }

        /// <summary>
        /// 初始化HTTP客户端
        /// </summary>
        private void InitializeHttpClient()
        {
            // HttpClient refuses a new Timeout once it has sent a request, so a changed timeout
            // takes a new client.
            if (_httpClient.Timeout != _config.Timeout)
            {
                // The default HttpClient timeout is 100 seconds and the loaded config has 2
                // minutes, so the client made in the constructor is replaced here at once.
                _httpClient.Dispose();
                _httpClient = new HttpClient { Timeout = _config.Timeout };
            }
            UpdateHttpClientHeaders();
        }

        /// <summary>
        /// 更新HTTP客户端请求头
        /// </summary>
        private void UpdateHttpClientHeaders()
        {
            // Clearing first drops the previous Authorization header, so removing the key leaves
            // no stale header behind.
            _httpClient.DefaultRequestHeaders.Clear();

            if (!string.IsNullOrEmpty(_config.ApiKey))
            {
                _httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {_config.ApiKey}");
            }

            // As default headers, these go out with every request this client sends.
            _httpClient.DefaultRequestHeaders.Add("User-Agent", _config.UserAgent);
            _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        }

        /// <summary>
        /// 从API获取模型列表
        /// </summary>
        private async Task<List<string>> FetchModelsFromApiAsync(CancellationToken cancellationToken)
        {
            // Checked before sending, so a missing key fails at once with INVALID_API_KEY rather
            // than as a server error.
            if (string.IsNullOrEmpty(_config.ApiKey))
                throw new InvalidApiKeyException("API Key未配置", "INVALID_API_KEY");

            var response = await _httpClient.GetAsync($"{_config.BaseUrl}/v1/models", cancellationToken);
            var responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var modelsResponse = JsonConvert.DeserializeObject<OpenAICompatibleModelsResponse>(responseContent);

                if (modelsResponse?.Data != null && modelsResponse.Data.Any())
                {
                    // Drops null or empty ids and sorts the rest with the default string comparer.
                    // For example, b, empty and a gives a, b.
                    return modelsResponse.Data
                        .Select(m => m.Id)
                        .Where(id => !string.IsNullOrEmpty(id))
                        .OrderBy(id => id)
                        .ToList();
                }

                // An empty or absent data array yields an empty list, which
                // GetAvailableModelsAsync then caches.
                return new List<string>(); // 返回空列表而不是预设模型
            }
            else
            {
                var error = JsonConvert.DeserializeObject<DeepSeekError>(responseContent);
                var errorMessage = error?.Error?.Message ?? response.ReasonPhrase;

                // 检查是否为无效API Key错误
                if (errorMessage.Contains("Invalid API key") || errorMessage.Contains("Unauthorized"))
                {
                    throw new InvalidApiKeyException("API Key无效，请检查并更新您的API密钥", "INVALID_API_KEY");
                }

                throw new DeepSeekException($"获取模型列表失败: {errorMessage}", "MODEL_ERROR");
            }
        }

        /// <summary>
        /// 记录API调用统计
        /// </summary>
        private void RecordCall(bool success, TimeSpan responseTime)
        {
            // The flag is read outside the lock. While it is false, calls leave every counter and
            // time untouched.
            if (!_config.EnableStatistics)
                return;

            lock (_lockObject)
            {
                _statistics.TotalCalls++;

                // Each call adds one to TotalCalls and one to exactly one of SuccessfulCalls or
                // FailedCalls, so those two add up to TotalCalls.
                if (success)
                    _statistics.SuccessfulCalls++;
                else
                    _statistics.FailedCalls++;

                // 更新响应时间统计
                if (_statistics.MinResponseTime == TimeSpan.Zero || responseTime < _statistics.MinResponseTime)
                    _statistics.MinResponseTime = responseTime;

                // MaxResponseTime starts at zero, so the first call sets it.
                if (responseTime > _statistics.MaxResponseTime)
                    _statistics.MaxResponseTime = responseTime;

                // 计算平均响应时间
                var totalTime = _statistics.AverageResponseTime.TotalMilliseconds * (_statistics.TotalCalls - 1) +
                               responseTime.TotalMilliseconds;
                // Keeps a running mean without storing a sum: the old mean times the earlier call
                // count, plus the new time, divided by the new count. For example, a mean of 200
                // ms over 2 calls followed by a 500 ms call gives (400 + 500) / 3 = 300 ms.
                _statistics.AverageResponseTime = TimeSpan.FromMilliseconds(totalTime / _statistics.TotalCalls);
            }
        }

        /// <summary>
        /// 处理异常
        /// </summary>
        private Exception ProcessException(Exception ex)
        {
            // DeepSeekException and its subclasses, NetworkException included, are returned as
            // they are, so their codes survive the rethrow.
            if (ex is DeepSeekException)
                return ex;

            if (ex is HttpRequestException httpEx)
                return new NetworkException($"网络请求失败: {httpEx.Message}", httpEx, "NETWORK_ERROR");

            // Any TaskCanceledException becomes TIMEOUT_ERROR, whether it came from the HttpClient
            // timeout or from the caller's cancellation token.
            if (ex is TaskCanceledException)
                return new NetworkException("请求超时，请检查网络连接", ex, "TIMEOUT_ERROR");

            // This is Newtonsoft's JsonException, the base of the reader and serialization errors
            // that DeserializeObject throws.
            if (ex is JsonException jsonEx)
                return new DeepSeekException($"响应解析失败: {jsonEx.Message}", jsonEx, "PARSE_ERROR");

            // Anything else, such as a null reference, is wrapped with UNKNOWN_ERROR and kept as
            // the inner exception.
            return new DeepSeekException($"未知错误: {ex.Message}", ex, "UNKNOWN_ERROR");
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Only the HttpClient is released; history, cache and statistics stay as they are.
            _httpClient?.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// DeepSeek配置
    /// </summary>
    public class DeepSeekConfig
    {
        public string ApiKey { get; set; }
        /// <summary>
        /// Endpoint paths are appended with a leading slash, so the base URL should have no
        /// trailing slash.
        /// </summary>
        public string BaseUrl { get; set; } = "https://api.deepseek.com";
        /// <summary>
        /// Compared with the client's timeout in InitializeHttpClient; a different value builds a
        /// new HttpClient.
        /// </summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(2);
        public string UserAgent { get; set; } = "DeepSeek-API-Client/1.0";
        public string ProxyUrl { get; set; }
        public int MaxRetries { get; set; } = 3;
        /// <summary>
        /// When false, RecordCall returns at once, and GetStatistics keeps reporting whatever was
        /// counted before.
        /// </summary>
        public bool EnableStatistics { get; set; } = true;
    }

    /// <summary>
    /// 聊天请求
    /// </summary>
    public class ChatRequest
    {
        public string Message { get; set; }
        public string Model { get; set; } = "deepseek-chat";
        public double Temperature { get; set; } = 0.7;
        /// <summary>
        /// Sent in the request body as max_tokens, next to temperature.
        /// </summary>
        public int MaxTokens { get; set; } = 4000;
        /// <summary>
        /// When true, the stored history is sent: at most 100 messages, ending with the new one.
        /// </summary>
        public bool IncludeHistory { get; set; } = true;
    }

    /// <summary>
    /// 聊天响应
    /// </summary>
    public class ChatResponse
    {
        public string Content { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// SendChatAsync always sets this to 0.
        /// </summary>
        public int TokensUsed { get; set; }
        public TimeSpan ResponseTime { get; set; }
    }

    /// <summary>
    /// 用户余额信息
    /// </summary>
    public class UserBalanceInfo
    {
        public bool IsAvailable { get; set; }
        public DateTime QueryTime { get; set; }
        public List<BalanceDetail> Balances { get; set; } = new List<BalanceDetail>();
    }

    /// <summary>
    /// 余额详细信息
    /// </summary>
    public class BalanceDetail
    {
        public string Currency { get; set; }
        public decimal TotalBalance { get; set; }
        public decimal GrantedBalance { get; set; }
        public decimal ToppedUpBalance { get; set; }
    }

    /// <summary>
    /// API统计信息
    /// </summary>
    public class ApiStatistics
    {
        public long TotalCalls { get; set; }
        public long SuccessfulCalls { get; set; }
        public long FailedCalls { get; set; }
        /// <summary>
        /// A fraction from 0 to 1. For example, 3 successes in 4 calls gives 0.75, and it is 0
        /// before any call.
        /// </summary>
        public double SuccessRate => TotalCalls > 0 ? (double)SuccessfulCalls / TotalCalls : 0;
        public TimeSpan AverageResponseTime { get; set; }
        public TimeSpan MaxResponseTime { get; set; }
        /// <summary>
        /// Zero means no call has been recorded yet.
        /// </summary>
        public TimeSpan MinResponseTime { get; set; }
        public DateTime StartTime { get; set; }
    }

    /// <summary>
    /// DeepSeek异常
    /// </summary>
    public class DeepSeekException : Exception
    {
        /// <summary>
        /// The codes set in this file are INSUFFICIENT_BALANCE, INVALID_API_KEY, API_ERROR,
        /// BALANCE_ERROR, MODEL_ERROR, NETWORK_ERROR, TIMEOUT_ERROR, PARSE_ERROR and UNKNOWN_ERROR.
        /// </summary>
        public string ErrorCode { get; set; }

        public DeepSeekException(string message, string errorCode = null) : base(message)
        {
            ErrorCode = errorCode;
        }

        public DeepSeekException(string message, Exception innerException, string errorCode = null) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }
    }

    /// <summary>
    /// 网络异常
    /// </summary>
    public class NetworkException : DeepSeekException
    {
        /// <summary>
        /// Derives from DeepSeekException, so ProcessException passes it through and callers can
        /// catch it with the others.
        /// </summary>
        public NetworkException(string message, string errorCode = null) : base(message, errorCode) { }
        public NetworkException(string message, Exception innerException, string errorCode = null) : base(message, innerException, errorCode) { }
    }
}
