/*
 * Handles sign-up, login, license activation and license checks against a server, and keeps the
 * signed-in user's license in memory and in a local file. Every request is encrypted with a
 * dynamic key fetched from the server. That key is cached for 23 hours under a lock, and
 * GetCurrentEncryptKey fetches it synchronously when it is absent, so any API call may first
 * trigger the key request. Each API method follows the same path: check the input, build the
 * business parameters, capture the key, wrap the parameters with client id, timestamp and nonce,
 * encrypt and post them, then decrypt the reply with that same key into an ApiResponse. Login,
 * activation and verification update the shared license object and save it to license.dat next to
 * the executable. That file is encrypted with a separate key from DLLHelper and tied to the
 * machine code. At startup the file is read and checked locally, and the server re-verifies it in
 * the background.
 */
using B2BPoster.dll.Helper;
using MyChrom.Entity.LicenseSystem;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebAction.日志工具;
using 网页自动化助手.Tool.DLL;

namespace MyChrom.Tool.LicenseSystem
{
    /// <summary>
    /// 授权管理器（完全基于API接口）
    /// </summary>
    public class LicenseManager
    {
        #region 单例模式

        /// <summary>
        /// The lazily created shared instance, built on first access to Instance; the constructor
        /// is public, so code can also create its own instances, and each one loads the license
        /// file on its own.
        /// </summary>
        private static LicenseManager _instance;
        private static readonly object _lock = new object();

        /// <summary>
        /// Double-checked locking: the unlocked null test skips the lock once the instance exists,
        /// and the second test inside the lock stops two threads that both saw null from each
        /// building a manager.
        /// </summary>
        public static LicenseManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                            _instance = new LicenseManager();
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region 字段

        /// <summary>
        /// The signed-in user's license and tokens. It is null when no valid local file was loaded
        /// or after ClearLicense, and many members test for that null before they read it.
        /// </summary>
        private LicenseInfo _currentLicense;

        /// <summary>
        /// Static key used only to encrypt and decrypt the local license.dat file, never for server
        /// traffic. It is read once, when the type is first used.
        /// </summary>
        private static string _encryptKey = DLLHelper._encryptKey();

        /// <summary>
        /// Set once in the constructor; SaveLocalLicense, LoadLocalLicense and ClearLicense all
        /// write, read or delete this one path.
        /// </summary>
        private string _licenseFilePath;

        /// <summary>
        /// API地址（从DLLHelper获取）
        /// </summary>
        private string _apiBaseUrl = DLLHelper._apiBaseUrl();

        /// <summary>
        /// 缓存的动态密钥
        /// </summary>
        private string _cachedDynamicKey = null;

        /// <summary>
        /// 密钥缓存过期时间（23小时）
        /// </summary>
        private DateTime _cachedKeyExpireTime = DateTime.MinValue;

        /// <summary>
        /// Guards _cachedDynamicKey and _cachedKeyExpireTime together, so a reader never sees a new
        /// key paired with an old expiry. Network calls are made outside this lock.
        /// </summary>
        private readonly object _keyLock = new object();

        #endregion

        #region 构造函数

        /// <summary>
        /// Loading in the constructor means CurrentLicense and IsActivated reflect the file as soon
        /// as Instance is first used, before VerifyStartup reloads it.
        /// </summary>
        public LicenseManager()
        {
            // 本地授权文件路径（仅用于启动验证）
            _licenseFilePath = Path.Combine(Application.StartupPath, "license.dat");

            // 加载本地授权信息（仅用于启动验证）
            LoadLocalLicense();
        }

        #endregion

        #region 动态密钥相关方法


        /// <summary>
        /// 初始化动态密钥（应用程序启动时调用）
        /// </summary>
        public async Task InitializeDynamicKeyAsync()
        {
            // If a key is cached and DateTime.Now is still before its expiry, nothing is fetched.
            // The initial DateTime.MinValue expiry makes this test fail until the first successful
            // fetch.
            lock (_keyLock)
            {
                if (!string.IsNullOrWhiteSpace(_cachedDynamicKey) && DateTime.Now < _cachedKeyExpireTime)
                {
                    return;
                }
            }

            // Any failure of the fetch is rethrown as InvalidOperationException with the original
            // as inner exception, so startup code can stop on a missing key.
            try
            {
                await GetDynamicKeyAsync();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"初始化动态密钥失败，无法使用系统功能：{ex.Message}", ex);
            }
        }

        /// <summary>
        /// 获取动态密钥
        /// </summary>
        private async Task<string> GetDynamicKeyAsync()
        {
            // Same freshness check as the callers, repeated here so that direct callers such as
            // GetCurrentEncryptKey also avoid a network round trip when the key is still valid.
            lock (_keyLock)
            {
                if (!string.IsNullOrWhiteSpace(_cachedDynamicKey) && DateTime.Now < _cachedKeyExpireTime)
                {
                    return _cachedDynamicKey;
                }
            }

            try
            {
                string getKeyUrl = DLLHelper._ApiGetEncryptKeyUrl();

                // A new HttpClient per fetch, disposed after the call. With the 10-second timeout
                // below, a hung server surfaces as an exception that the outer catch rewraps.
                using (var http = new HttpClient())
                {
                    http.Timeout = TimeSpan.FromSeconds(10);
                    // The client id travels as a request header here, not inside the encrypted
                    // body as in BuildRequestDataWithAuth, because this request may have no key to
                    // encrypt with.
                    http.DefaultRequestHeaders.Add(DLLHelper._ClientIdHeaderName(), DLLHelper._clientId());

                    string businessParams = BuildAuthParamsForFirstCall();
                    string encryptedForPost = "";
                    string postData = "";

                    // A valid key can be present here only if another thread stored one after the
                    // check above. Then the auth parameters are encrypted with it; otherwise the
                    // server gets an empty data field.
                    if (!string.IsNullOrWhiteSpace(_cachedDynamicKey) && DateTime.Now < _cachedKeyExpireTime)
                    {
                        encryptedForPost = CryptoHelper.AESEncrypt(businessParams, _cachedDynamicKey);
                        postData = $"data={Uri.EscapeDataString(encryptedForPost)}";
                    }
                    else
                    {
                        postData = "data=";
                    }

                    var content = new StringContent(postData, Encoding.UTF8, "application/x-www-form-urlencoded");
                    // ConfigureAwait(false) on both awaits lets the continuation run without the
                    // caller's synchronization context, which GetCurrentEncryptKey relies on when
                    // it blocks on this task.
                    var resp = await http.PostAsync(getKeyUrl, content).ConfigureAwait(false);
                    var body = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);

                    // Only a 2xx status with a non-blank body is parsed. Any other reply falls
                    // through to the "invalid key data" exception at the end.
                    if (resp.IsSuccessStatusCode && !string.IsNullOrWhiteSpace(body))
                    {
                        try
                        {
                            // First try the body as plain JSON. The key may sit at the top level
                            // as Key or nested as Data.Key, and the top-level Key wins when both
                            // exist.
                            dynamic jsonData = JsonConvert.DeserializeObject<dynamic>(body);

                            // A reply that parses but has Success not true, or has no key, does
                            // not reach the decrypt fallback in the catch below; it falls through
                            // to the throw.
                            if (jsonData != null && jsonData.Success == true)
                            {
                                if (jsonData.Key != null)
                                {
                                    string directKey = jsonData.Key.ToString();

                                    lock (_keyLock)
                                    {
                                        _cachedDynamicKey = directKey;
                                        // A new key is treated as valid for 23 hours from this
                                        // client's clock, whatever lifetime the server gives it.
                                        _cachedKeyExpireTime = DateTime.Now.AddHours(23);
                                    }

                                    return directKey;
                                }
                                else if (jsonData.Data != null && jsonData.Data.Key != null)
                                {
                                    string key = jsonData.Data.Key.ToString();

                                    lock (_keyLock)
                                    {
                                        _cachedDynamicKey = key;
                                        _cachedKeyExpireTime = DateTime.Now.AddHours(23);
                                    }

                                    return key;
                                }
                            }
                        }
                        catch
                        {
                            // Reached only when reading the body as plain JSON throws. If a key is
                            // already cached, the body is taken to be ciphertext under that key,
                            // possibly wrapped in JSON quotes, and only Data.Key is read from the
                            // decrypted JSON.
                            if (!string.IsNullOrWhiteSpace(_cachedDynamicKey))
                            {
                                try
                                {
                                    dynamic jsonData = JsonConvert.DeserializeObject<dynamic>(CryptoHelper.AESDecrypt(body.Trim().Trim('"'), _cachedDynamicKey));

                                    if (jsonData != null && jsonData.Success == true && jsonData.Data != null && jsonData.Data.Key != null)
                                    {
                                        string key = jsonData.Data.Key.ToString();

                                        lock (_keyLock)
                                        {
                                            _cachedDynamicKey = key;
                                            _cachedKeyExpireTime = DateTime.Now.AddHours(23);
                                        }

                                        return key;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                // Every path that did not return a key ends here, including non-success status,
                // blank body and JSON without a key.
                throw new Exception("服务器返回无效的密钥数据");
            }
            catch (Exception ex)
            {
                // The outer catch turns the exception above, HTTP errors and timeouts into one
                // message. Only the message text of the original is carried over, not the
                // exception itself.
                throw new Exception("必须从服务器获取动态密钥才能使用系统功能：" + ex.Message);
            }
        }

        /// <summary>
        /// 构建认证参数（第一次调用使用）
        /// </summary>
        private string BuildAuthParamsForFirstCall()
        {
            // The payload built by DLLHelper takes precedence; the hand-built string below is used
            // only when it returns null. An empty result would still be used.
            var dllPayload = DLLHelper._BuildAuthParams("");
            if (dllPayload != null)
            {
                return dllPayload;
            }

            // Unix seconds and a 32-character hex GUID with no dashes ("N" format) give each
            // request a fresh timestamp and nonce.
            long timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string nonce = Guid.NewGuid().ToString("N");
            string clientIp = GetClientIp();

            StringBuilder authParams = new StringBuilder();
            authParams.Append($"clientId={DLLHelper._clientId()}");
            authParams.Append($"&timestamp={timestamp}");
            authParams.Append($"&nonce={nonce}");
            // The ip pair is omitted, rather than sent empty, when GetClientIp finds no IPv4
            // address or fails.
            if (!string.IsNullOrWhiteSpace(clientIp))
            {
                authParams.Append($"&ip={Uri.EscapeDataString(clientIp)}");
            }
            return authParams.ToString();
        }

        /// <summary>
        /// 构建带认证参数的请求数据
        /// </summary>
        private string BuildRequestDataWithAuth(string businessParams)
        {
            // Same auth prefix as BuildAuthParamsForFirstCall, built again per call so every
            // request gets its own timestamp and nonce.
            long timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string nonce = Guid.NewGuid().ToString("N");
            string clientIp = GetClientIp();

            StringBuilder requestData = new StringBuilder();
            requestData.Append($"clientId={DLLHelper._clientId()}");
            requestData.Append($"&timestamp={timestamp}");
            requestData.Append($"&nonce={nonce}");
            if (!string.IsNullOrWhiteSpace(clientIp))
            {
                requestData.Append($"&ip={Uri.EscapeDataString(clientIp)}");
            }

            // Business parameters are appended after the auth fields. For example,
            // "username=a&password=h" gives
            // "clientId=…&timestamp=…&nonce=…&ip=…&username=a&password=h". Callers must pass them
            // already URL-escaped and must not start them with '&'.
            if (!string.IsNullOrWhiteSpace(businessParams))
            {
                requestData.Append($"&{businessParams}");
            }

            return requestData.ToString();
        }

        /// <summary>
        /// 获取当前可用的加密密钥（动态密钥）
        /// </summary>
        private string GetCurrentEncryptKey()
        {
            // 如果有缓存的动态密钥且未过期，直接返回
            lock (_keyLock)
            {
                // Fast path when the cached key is still fresh; the lock is held only for the
                // check, not for the fetch below.
                if (!string.IsNullOrWhiteSpace(_cachedDynamicKey) && DateTime.Now < _cachedKeyExpireTime)
                {
                    return _cachedDynamicKey;
                }
            }

            // 如果没有动态密钥，尝试异步获取
            try
            {
                // Blocks the calling thread, which may be the UI thread, for up to the 10-second
                // HTTP timeout. The result is read again from the cache, not from the returned
                // value, so an expiry that passed in between still leads to the error below.
                GetDynamicKeyAsync().GetAwaiter().GetResult();
                lock (_keyLock)
                {
                    if (!string.IsNullOrWhiteSpace(_cachedDynamicKey) && DateTime.Now < _cachedKeyExpireTime)
                    {
                        return _cachedDynamicKey;
                    }
                }
            }
            catch (Exception ex)
            {
                // Both fetch failures and the stale-after-fetch case end in
                // InvalidOperationException, so every API method that calls this turns a missing
                // key into its own failure message through its catch.
                throw new InvalidOperationException($"动态密钥未初始化，无法使用系统功能：{ex.Message}", ex);
            }

            throw new InvalidOperationException("动态密钥获取失败，无法使用系统功能");
        }

        /// <summary>
        /// 获取缓存的动态密钥（用于扩展程序等外部调用）
        /// </summary>
        public string GetCachedEncryptKey()
        {
            // Unlike GetCurrentEncryptKey, this never fetches: it returns null when no key is
            // cached or when the cached key is past its 23-hour expiry.
            lock (_keyLock)
            {
                if (!string.IsNullOrWhiteSpace(_cachedDynamicKey) && DateTime.Now < _cachedKeyExpireTime)
                {
                    return _cachedDynamicKey;
                }
            }
            return null;
        }

        /// <summary>
        /// 加密密码
        /// </summary>
        private string EncryptPassword(string password)
        {
            // DLLHelper is tried first; CryptoHelper is used only when it returns null or empty.
            // Callers accept only a 32-character result and treat anything else as an encryption
            // failure.
            var dllMd5 = DLLHelper._EncryptPassword(password);
            if (string.IsNullOrEmpty(dllMd5))
            {
                dllMd5 = CryptoHelper.EncryptPassword(password);
            }

            return dllMd5;
        }

        /// <summary>
        /// 构建最终要发送的POST数据（加密后）
        /// </summary>
        private string BuildFinalPostData(string businessParams)
        {
            // Fetches the key if needed, so this can throw InvalidOperationException. Callers also
            // capture the key just before this call to decrypt the reply with it.
            string currentKey = GetCurrentEncryptKey();
            // When DLLHelper supplies the full payload for these business parameters, it replaces
            // BuildRequestDataWithAuth, so no timestamp or nonce is added here.
            var dllPayload = DLLHelper._BuildAuthParams(businessParams);
            if (dllPayload != null)
            {
                string digest = CryptoHelper.AESEncrypt(dllPayload, currentKey);
                return "data=" + Uri.EscapeDataString(digest);
            }

            string fullRequestData = BuildRequestDataWithAuth(businessParams);
            string encryptedData = CryptoHelper.AESEncrypt(fullRequestData, currentKey);
            // The ciphertext is URL-escaped so that any reserved characters in it survive form
            // decoding under the single data field.
            return "data=" + Uri.EscapeDataString(encryptedData);
        }

        /// <summary>
        /// 获取客户端IP
        /// </summary>
        private string GetClientIp()
        {
            try
            {
                // Resolves this machine's own host name and takes the first IPv4 entry. IPv6-only
                // hosts and DNS failures both yield an empty string.
                var hostEntry = Dns.GetHostEntry(Dns.GetHostName());
                var ip = hostEntry.AddressList.FirstOrDefault(address => address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                return ip?.ToString() ?? "";
            }
            catch
            {
                return "";
            }
        }

        #endregion

        #region 属性

        /// <summary>
        /// 当前授权信息（本地缓存）
        /// </summary>
        public LicenseInfo CurrentLicense => _currentLicense;

        /// <summary>
        /// 解密并反序列化API响应
        /// </summary>
        private ApiResponse<T> DecryptAndDeserializeResponse<T>(string encryptedResponse, string encryptKey = null)
        {
            try
            {
                // Blank or null bodies become a failed ApiResponse, not an exception.
                if (string.IsNullOrWhiteSpace(encryptedResponse))
                {
                    return new ApiResponse<T>
                    {
                        Success = false,
                        Message = "响应数据为空",
                        Data = default(T)
                    };
                }

                // 先去除首尾空白字符
                string trimmedResponse = encryptedResponse.Trim();

                // 如果响应被JSON序列化过（带引号的字符串），需要先反序列化
                if (trimmedResponse.StartsWith("\"") && trimmedResponse.EndsWith("\""))
                {
                    // Undoes one level of JSON string encoding: it strips the outer quotes, then
                    // turns \" into " and \\ into \. For example, the body "a\"b" becomes a"b.
                    // Other JSON escapes are left as they are.
                    trimmedResponse = trimmedResponse.Substring(1, trimmedResponse.Length - 2);
                    trimmedResponse = trimmedResponse.Replace("\\\"", "\"").Replace("\\\\", "\\");
                }

                // 必须使用提供的密钥（动态密钥），不允许使用固定密钥
                if (string.IsNullOrWhiteSpace(encryptKey))
                {
                    // A missing key throws here, but the catch below turns it into a failed
                    // response whose message includes this text, so callers never see the
                    // exception.
                    throw new ArgumentException("加密密钥不能为空，必须使用动态密钥");
                }
                string keyToUse = encryptKey;

                // 解密数据
                string decryptedJson;
                // The reply is decrypted with the key the caller captured before sending, not with
                // the key cached now, which may have been refreshed in the meantime.
                decryptedJson = CryptoHelper.AESDecrypt(trimmedResponse, keyToUse);

                if (string.IsNullOrWhiteSpace(decryptedJson))
                {
                    return new ApiResponse<T>
                    {
                        Success = false,
                        Message = "解密后的数据为空",
                        Data = default(T)
                    };
                }

                // 反序列化JSON（使用更宽松的设置）
                var settings = new Newtonsoft.Json.JsonSerializerSettings
                {
                    DateFormatString = "yyyy-MM-ddTHH:mm:ss",
                    DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local,
                    DateParseHandling = Newtonsoft.Json.DateParseHandling.DateTime
                };

                // Dates are read as "yyyy-MM-ddTHH:mm:ss" and converted to local time, so EndDate
                // and StartDate compare against DateTime.Now in local time.
                var result = JsonConvert.DeserializeObject<ApiResponse<T>>(decryptedJson, settings);

                // A decrypted body of the JSON literal null gives a null result. It is replaced
                // with a failure so callers can always read Success without a null check.
                if (result == null)
                {
                    result = new ApiResponse<T>();
                    result.Success = false;
                    result.Message = "解密后的数据格式错误";
                    result.Data = default(T);
                }

                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    string trimmed = encryptedResponse.Trim();
                    if (trimmed.StartsWith("\"") && trimmed.EndsWith("\""))
                    {
                        trimmed = trimmed.Substring(1, trimmed.Length - 2);
                        trimmed = trimmed.Replace("\\\"", "\"").Replace("\\\\", "\\");
                    }

                    try
                    {
                        string dynamicKey = GetCurrentEncryptKey();
                        string decryptedWithDynamic = CryptoHelper.AESDecrypt(trimmed, dynamicKey);
                        bool isValid = !string.IsNullOrWhiteSpace(decryptedWithDynamic);
                    }
                    catch
                    {
                    }
                }
                catch (Exception)
                {
                }

                // Every decrypt or parse error ends as a failed response whose message starts with
                // "解密响应失败：", so the API methods' own catch blocks do not see these errors.
                return new ApiResponse<T>
                {
                    Success = false,
                    Message = "解密响应失败：" + ex.Message,
                    Data = default(T)
                };
            }
        }

        /// <summary>
        /// 授权是否有效（本地检查）
        /// </summary>
        public bool IsActivated
        {
            get
            {
                // Without a loaded license the answer is false without calling DLLHelper.
                // Otherwise the verdict comes entirely from DLLHelper._VerifyLicense, with the
                // dates passed as ticks.
                if (_currentLicense == null)
                    return false;

                var dllStatus = DLLHelper._VerifyLicense(
                    _currentLicense.Status,
                    _currentLicense.StartDate.Ticks,
                    _currentLicense.EndDate.Ticks,
                    _currentLicense.Username,
                    _currentLicense.MachineCode);

                return dllStatus;
            }
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 获取机器码（用于显示）
        /// </summary>
        public string GetMachineCode()
        {
            // Null and whitespace results are both turned into string.Empty, so callers comparing
            // machine codes never meet null.
            var machineCode = DLLHelper._GetMachineCode();
            if (!string.IsNullOrWhiteSpace(machineCode))
                return machineCode;

            return string.Empty;
        }

        /// <summary>
        /// 调用API注册用户
        /// </summary>
        public async Task<ApiResponse<object>> RegisterAsync(string username, string password, string email = null)
        {
            // The method contains no await, so the checks, the HTTP post and the decryption all
            // run synchronously on the caller's thread before the returned task completes.
            // Exceptions come back as failed responses rather than faulted tasks.
            try
            {
                // 验证参数
                if (string.IsNullOrWhiteSpace(username))
                {
                    return new ApiResponse<object> { Success = false, Message = "用户名不能为空" };
                }

                if (string.IsNullOrWhiteSpace(password))
                {
                    return new ApiResponse<object> { Success = false, Message = "密码不能为空" };
                }

                // The length limit is inclusive: 8 and 20 characters pass, 7 and 21 are rejected.
                // It is checked before hashing, on the raw password.
                if (password.Length < 8 || password.Length > 20)
                {
                    return new ApiResponse<object> { Success = false, Message = "密码长度必须在8-20个字符之间" };
                }

                // 加密密码
                string encryptedPassword = EncryptPassword(password);
                // A hash of any length other than 32 is rejected before anything is sent.
                if (string.IsNullOrEmpty(encryptedPassword) || encryptedPassword.Length != 32)
                {
                    return new ApiResponse<object> { Success = false, Message = "密码加密失败：请确认 MyDLL.dll 存在且版本正确" };
                }

                // 构建注册URL
                string registerUrl = DLLHelper._ApiRegisterUrl();

                // 构建业务参数（只包含业务数据，不包含时间戳、nonce等）
                string businessParams = $"username={Uri.EscapeDataString(username)}&password={Uri.EscapeDataString(encryptedPassword)}";
                // Email is optional; when blank it is left out of the parameters, not sent empty.
                if (!string.IsNullOrWhiteSpace(email))
                {
                    businessParams += $"&email={Uri.EscapeDataString(email)}";
                }

                // The key is captured before BuildFinalPostData so the reply can be decrypted with
                // the key that encrypted the request.
                string currentKey = GetCurrentEncryptKey();

                // 构建带认证参数的请求数据并加密
                string postData = BuildFinalPostData(businessParams);

                // 发送请求
                var postResult = HttpHelper.HttpCodeCreate_post(registerUrl, postData);

                // Only HTTP 200 counts. Any other status, including other 2xx codes, is reported
                // as a server error with that status.
                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var response = DecryptAndDeserializeResponse<object>(postResult.Html, currentKey);
                    return response;
                }
                else
                {
                    return new ApiResponse<object>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponse<object> { Success = false, Message = "注册失败：" + ex.Message };
            }
        }

        /// <summary>
        /// 调用API发送手机个人注册验证码
        /// </summary>
        public async Task<ApiResponse<object>> SendSmsCodeAsync(string phone, string scene = "register")
        {
            try
            {
                // 验证参数
                if (string.IsNullOrWhiteSpace(phone))
                {
                    return new ApiResponse<object> { Success = false, Message = "手机号不能为空" };
                }

                // Phone and scene are trimmed; a blank scene falls back to "register", so null, ""
                // and "  " all send scene=register.
                phone = phone.Trim();
                if (string.IsNullOrWhiteSpace(scene))
                {
                    scene = "register";
                }
                else
                {
                    scene = scene.Trim();
                }

                // Fetching the key here, before the request is built, makes a missing key fail
                // fast through the catch below with the "发送验证码失败：" prefix.
                string currentKey = GetCurrentEncryptKey();

                Task.Run(async () => await GetDynamicKeyAsync());

                string sendUrl = DLLHelper._ApiSendSmsUrl();
                string businessParams = $"phone={Uri.EscapeDataString(phone)}&scene={Uri.EscapeDataString(scene)}";

                string postData = BuildFinalPostData(businessParams);

                var postResult = HttpHelper.HttpCodeCreate_post(sendUrl, postData);

                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var response = DecryptAndDeserializeResponse<object>(postResult.Html, currentKey);
                    return response;
                }
                else
                {
                    return new ApiResponse<object>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponse<object> { Success = false, Message = "发送验证码失败：" + ex.Message };
            }
        }

        /// <summary>
        /// 调用API通过手机号+验证码注册
        /// </summary>
        public async Task<ApiResponse<object>> RegisterByPhoneAsync(string phone, string password, string smsCode, string email = null)
        {
            try
            {
                // The phone, code and email are trimmed before sending, but the password is not,
                // so spaces count toward its 8–20 length.
                if (string.IsNullOrWhiteSpace(phone))
                {
                    return new ApiResponse<object> { Success = false, Message = "手机号不能为空" };
                }

                if (string.IsNullOrWhiteSpace(password))
                {
                    return new ApiResponse<object> { Success = false, Message = "密码不能为空" };
                }

                if (string.IsNullOrWhiteSpace(smsCode))
                {
                    return new ApiResponse<object> { Success = false, Message = "验证码不能为空" };
                }

                // The same inclusive 8–20 limit as RegisterAsync, checked only after the three
                // blank checks above.
                if (password.Length < 8 || password.Length > 20)
                {
                    return new ApiResponse<object> { Success = false, Message = "密码长度必须在8-20个字符之间" };
                }

                string encryptedPassword = EncryptPassword(password);
                if (string.IsNullOrEmpty(encryptedPassword) || encryptedPassword.Length != 32)
                {
                    return new ApiResponse<object> { Success = false, Message = "密码加密失败" };
                }

                string registerUrl = DLLHelper._ApiRegisterByPhoneUrl();
                // All three values are escaped separately so '&' or '=' inside them cannot break
                // the form pairs.
                string businessParams = $"phone={Uri.EscapeDataString(phone.Trim())}&password={Uri.EscapeDataString(encryptedPassword)}&smsCode={Uri.EscapeDataString(smsCode.Trim())}";
                if (!string.IsNullOrWhiteSpace(email))
                {
                    businessParams += $"&email={Uri.EscapeDataString(email.Trim())}";
                }

                string currentKey = GetCurrentEncryptKey();
                string postData = BuildFinalPostData(businessParams);

                var postResult = HttpHelper.HttpCodeCreate_post(registerUrl, postData);

                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var response = DecryptAndDeserializeResponse<object>(postResult.Html, currentKey);
                    return response;
                }
                else
                {
                    return new ApiResponse<object>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponse<object> { Success = false, Message = "注册失败：" + ex.Message };
            }
        }

        /// <summary>
        /// 调用API重置密码（通过手机验证码）
        /// </summary>
        public async Task<ApiResponse<object>> ResetPasswordAsync(string phone, string newPassword, string smsCode)
        {
            try
            {
                // Needs the phone, the new password and the SMS code; the server checks the code,
                // this method only rejects blank values.
                if (string.IsNullOrWhiteSpace(phone))
                {
                    return new ApiResponse<object> { Success = false, Message = "手机号不能为空" };
                }

                if (string.IsNullOrWhiteSpace(newPassword))
                {
                    return new ApiResponse<object> { Success = false, Message = "新密码不能为空" };
                }

                if (string.IsNullOrWhiteSpace(smsCode))
                {
                    return new ApiResponse<object> { Success = false, Message = "验证码不能为空" };
                }

                if (newPassword.Length < 8 || newPassword.Length > 20)
                {
                    return new ApiResponse<object> { Success = false, Message = "新密码长度必须在8-20个字符之间" };
                }

                string encryptedNewPassword = EncryptPassword(newPassword);
                if (string.IsNullOrEmpty(encryptedNewPassword) || encryptedNewPassword.Length != 32)
                {
                    return new ApiResponse<object> { Success = false, Message = "密码加密失败" };
                }

                string resetPasswordUrl = DLLHelper._ApiResetPasswordUrl();
                // The hashed password is sent as newPassword, a different field name from the
                // register calls.
                string businessParams = $"phone={Uri.EscapeDataString(phone.Trim())}&newPassword={Uri.EscapeDataString(encryptedNewPassword)}&smsCode={Uri.EscapeDataString(smsCode.Trim())}";

                string currentKey = GetCurrentEncryptKey();
                string postData = BuildFinalPostData(businessParams);

                var postResult = HttpHelper.HttpCodeCreate_post(resetPasswordUrl, postData);

                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var response = DecryptAndDeserializeResponse<object>(postResult.Html, currentKey);
                    return response;
                }
                else
                {
                    return new ApiResponse<object>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponse<object> { Success = false, Message = "重置密码失败：" + ex.Message };
            }
        }

        /// <summary>
        /// 调用API登录（同时完成账号验证和授权状态验证）
        /// </summary>
        public async Task<ApiResponse<LoginResult>> LoginAsync(string username, string password)
        {
            try
            {
                // Unlike the register calls, username and password are not checked for blank here,
                // so a blank username still goes to the server.
                授权日志.信息($"用户登录：{username}");

                string encryptedPassword = EncryptPassword(password);

                // 验证加密结果是否有效（32位）
                if (string.IsNullOrEmpty(encryptedPassword) || encryptedPassword.Length != 32)
                {
                    授权日志.错误($"用户 {username} 密码加密失败");
                    return new ApiResponse<LoginResult>
                    {
                        Success = false,
                        Message = "密码加密失败：请确认 MyDLL.dll 存在且版本正确"
                    };
                }

                // 构建登录URL
                string loginUrl = DLLHelper._ApiLoginUrl();

                // 构建业务参数（只包含业务数据，不包含时间戳、nonce等）
                string businessParams = $"username={Uri.EscapeDataString(username)}&password={Uri.EscapeDataString(encryptedPassword)}";

                // 获取当前可用的加密密钥（动态密钥）
                string currentKey = GetCurrentEncryptKey();

                // 构建带认证参数的请求数据并加密
                string postData = BuildFinalPostData(businessParams);

                // 发送请求
                var postResult = HttpHelper.HttpCodeCreate_post(loginUrl, postData);
                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // 使用相同的密钥来解密响应（响应也是用相同的key加密的）
                    var response = DecryptAndDeserializeResponse<LoginResult>(postResult.Html, currentKey);

                    // A reply counts as a login only when Success is true and Data is present;
                    // otherwise nothing local changes and the reply is returned as-is.
                    if (response != null && response.Success && response.Data != null)
                    {
                        授权日志.信息($"用户 {username} 登录成功，UserId: {response.Data.UserId}");

                        // 判断是否是账号切换（使用新登录的账号不同于之前的账号）
                        bool isAccountChanged = _currentLicense != null &&
                                               !string.IsNullOrEmpty(_currentLicense.Username) &&
                                               _currentLicense.Username != response.Data.Username;

                        // An account switch is detected only when a license with a non-empty
                        // username is already loaded and the new username differs. The old license
                        // fields are zeroed so the saved snapshot below holds no license and
                        // nothing is restored for the new account.
                        if (isAccountChanged)
                        {
                            授权日志.信息($"检测到账号切换：{_currentLicense.Username} -> {response.Data.Username}");

                            // 账号切换时，清除旧账号的授权信息（避免使用旧账号的状态）
                            // 将旧账号的授权状态设置为未激活
                            _currentLicense.StartDate = DateTime.MinValue;
                            _currentLicense.EndDate = DateTime.MinValue;
                            _currentLicense.Status = 0;
                            _currentLicense.LicenseKey = "";
                        }

                        // 保存此时的已有授权（避免被覆盖）
                        DateTime oldStartDate = DateTime.MinValue;
                        // Snapshot of the license fields before the login data is written into the
                        // same object. With no license loaded, a fresh LicenseInfo is created and
                        // the snapshot stays at its zero values.
                        DateTime oldEndDate = DateTime.MinValue;
                        int oldStatus = 0;
                        string oldLicenseKey = "";

                        if (_currentLicense != null)
                        {
                            oldStartDate = _currentLicense.StartDate;
                            oldEndDate = _currentLicense.EndDate;
                            oldStatus = _currentLicense.Status;
                            oldLicenseKey = _currentLicense.LicenseKey ?? "";
                        }
                        else
                        {
                            _currentLicense = new LicenseInfo();
                        }

                        // Only identity, token and role fields come from the login reply;
                        // StartDate, EndDate, Status and LicenseKey are left to the snapshot and
                        // to VerifyLicenseAsync below.
                        _currentLicense.UserId = response.Data.UserId;
                        _currentLicense.Username = response.Data.Username;
                        _currentLicense.AccessToken = response.Data.AccessToken;
                        _currentLicense.RefreshToken = response.Data.RefreshToken;
                        _currentLicense.TokenExpireTime = response.Data.TokenExpireTime;

                        // 更新用户角色信息（用于判断普通版/代理版）
                        _currentLicense.UserRole = response.Data.UserRole;

                        // 账号切换时不恢复旧授权，避免使用错误的授权信息
                        if (!isAccountChanged && oldStatus > 0 && oldStartDate != DateTime.MinValue)
                        {
                            // Restores the snapshot only when the same account logs in again and
                            // the old license had a positive status and a real start date.
                            _currentLicense.StartDate = oldStartDate;
                            _currentLicense.EndDate = oldEndDate;
                            _currentLicense.Status = oldStatus;
                            _currentLicense.LicenseKey = oldLicenseKey;
                            授权日志.信息($"恢复本地授权信息：到期时间 {oldEndDate:yyyy-MM-dd}");
                        }

                        // 验证授权状态（确保本地和服务端同步）
                        try
                        {
                            // Verification uses the access token just stored. If the server
                            // reports a login on another device, VerifyLicenseAsync calls
                            // ClearLicense and _currentLicense becomes null, and SaveLocalLicense
                            // below then writes nothing.
                            var licenseResponse = await VerifyLicenseAsync();

                            // A failed verification is only logged; the login still counts as
                            // successful and the login reply is returned.
                            if (licenseResponse != null && licenseResponse.Success && licenseResponse.Data != null)
                            {
                                授权日志.信息($"授权验证成功：到期时间 {licenseResponse.Data.EndDate:yyyy-MM-dd}");
                            }
                            else
                            {
                                授权日志.警告($"授权验证失败或未激活：{licenseResponse?.Message}");
                            }
                        }
                        catch (Exception ex)
                        {
                            授权日志.错误("", ex);
                        }

                        // 保存授权信息到本地（授权验证完成后）
                        SaveLocalLicense();
                        // Saved after verification so the file holds the server's latest dates and
                        // status, not just the login data.
                        授权日志.信息("授权信息已保存到本地");
                    }
                    else
                    {
                        授权日志.错误($"用户 {username} 登录失败：{response?.Message}");
                    }

                    return response;
                }
                else
                {
                    授权日志.错误($"用户 {username} 登录失败：服务器错误 {postResult.StatusCode}");
                    return new ApiResponse<LoginResult>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}"
                    };
                }
            }
            catch (Exception ex)
            {
                授权日志.错误($"用户 {username} 登录异常", ex);
                return new ApiResponse<LoginResult> { Success = false, Message = "登录失败121312：" + ex.Message };
            }
        }



        /// <summary>
        /// 调用API激活授权
        /// </summary>
        public async Task<ApiResponse<LicenseInfo>> ActivateLicenseAsync(string licenseKey)
        {
            try
            {
                // Logs at most the first 8 characters followed by "..."; a 4-character key "ABCD"
                // logs "ABCD...". For null the ?. chain yields null and the blank check below
                // rejects it.
                授权日志.信息($"开始激活授权码：{licenseKey?.Substring(0, Math.Min(8, licenseKey?.Length ?? 0))}...");

                if (string.IsNullOrWhiteSpace(licenseKey))
                {
                    授权日志.警告("激活失败：授权码为空");
                    return new ApiResponse<LicenseInfo> { Success = false, Message = "授权码不能为空" };
                }

                // Activation needs a logged-in user with an access token, even though the token
                // itself is not among the parameters sent.
                if (_currentLicense == null || string.IsNullOrEmpty(_currentLicense.AccessToken))
                {
                    授权日志.警告("激活失败：用户未登录");
                    return new ApiResponse<LicenseInfo> { Success = false, Message = "请先登录账号" };
                }

                // Separate from the token check: a license with a token but no username is still
                // treated as not logged in.
                if (string.IsNullOrEmpty(_currentLicense?.Username))
                {
                    授权日志.警告("激活失败：用户名为空");
                    return new ApiResponse<LicenseInfo> { Success = false, Message = "请先登录账号" };
                }

                // 构建激活URL
                string activateUrl = DLLHelper._ApiActivateUrl();

                // 构建业务参数（只包含业务数据，不包含时间戳、nonce等）
                string businessParams = $"licenseKey={Uri.EscapeDataString(licenseKey)}&username={Uri.EscapeDataString(_currentLicense.Username)}";

                // 获取当前可用的加密密钥（动态密钥）
                string currentKey = GetCurrentEncryptKey();

                // 构建带认证参数的请求数据并加密
                string postData = BuildFinalPostData(businessParams);

                // 发送请求
                var postResult = HttpHelper.HttpCodeCreate_post(activateUrl, postData);
                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // 使用相同的密钥来解密响应（响应也是用相同的key加密的）
                    var response = DecryptAndDeserializeResponse<LicenseInfo>(postResult.Html, currentKey);

                    // On success the license fields and role are replaced from the reply, while
                    // UserId, Username and RefreshToken stay as they are.
                    if (response != null && response.Success && response.Data != null)
                    {
                        授权日志.信息($"授权码激活成功：用户 {_currentLicense.Username}，到期时间 {response.Data.EndDate:yyyy-MM-dd}");

                        // 更新授权信息（保留原有的accessToken和username）
                        _currentLicense.LicenseKey = response.Data.LicenseKey;
                        _currentLicense.StartDate = response.Data.StartDate;
                        _currentLicense.EndDate = response.Data.EndDate;
                        _currentLicense.Status = response.Data.Status;
                        _currentLicense.UserRole = response.Data.UserRole; // 更新用户角色信息（用于判断普通版/代理版）

                        // 如果服务器返回了新的AccessToken，更新它
                        if (!string.IsNullOrEmpty(response.Data.AccessToken))
                        {
                            // A blank AccessToken in the reply keeps the current one, so
                            // activation never logs the user out locally.
                            _currentLicense.AccessToken = response.Data.AccessToken;
                        }

                        SaveLocalLicense();
                        授权日志.信息("授权信息已保存到本地");
                    }
                    else
                    {
                        授权日志.错误($"授权码激活失败：{response?.Message}");
                    }

                    return response;
                }
                else
                {
                    return new ApiResponse<LicenseInfo>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponse<LicenseInfo> { Success = false, Message = "激活失败：" + ex.Message };
            }
        }

        /// <summary>
        /// 调用API验证授权（返回服务器最新授权信息）
        /// </summary>
        public async Task<ApiResponse<LicenseInfo>> VerifyLicenseAsync()
        {
            try
            {
                授权日志.信息("开始验证授权");

                // Without a loaded license or access token the server is not contacted, and the
                // cached license is left untouched.
                if (_currentLicense == null || string.IsNullOrEmpty(_currentLicense.AccessToken))
                {
                    授权日志.警告("授权验证失败：未登录或Token已过期");
                    return new ApiResponse<LicenseInfo> { Success = false, Message = "未登录或Token已过期" };
                }

                if (string.IsNullOrEmpty(_currentLicense?.Username))
                {
                    授权日志.警告("授权验证失败：用户名为空");
                    return new ApiResponse<LicenseInfo> { Success = false, Message = "请先登录账号" };
                }

                // 构建验证URL
                string verifyUrl = DLLHelper._ApiVerifyUrl();

                // 构建业务参数（只包含业务数据，不包含时间戳、nonce等）
                string businessParams = $"username={Uri.EscapeDataString(_currentLicense.Username)}";
                // The token is always non-empty here because of the check above, so accessToken is
                // always sent.
                if (!string.IsNullOrEmpty(_currentLicense.AccessToken))
                {
                    businessParams += $"&accessToken={Uri.EscapeDataString(_currentLicense.AccessToken)}";
                }

                // 获取当前可用的加密密钥（动态密钥）
                string currentKey = GetCurrentEncryptKey();

                // 构建带认证参数的请求数据并加密
                string postData = BuildFinalPostData(businessParams);

                // 发送请求
                var postResult = HttpHelper.HttpCodeCreate_post(verifyUrl, postData);
                // The offline fallback in the catch does not cover a non-200 status; that case
                // returns a plain failure.
                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // 使用相同的密钥来解密响应（响应也是用相同的key加密的）
                    var response = DecryptAndDeserializeResponse<LicenseInfo>(postResult.Html, currentKey);

                    if (response != null)
                    {
                        if (response.Success && response.Data != null)
                        {
                            // 验证成功，更新本地缓存
                            授权日志.信息($"授权验证成功：用户 {_currentLicense.Username}，到期时间 {response.Data.EndDate:yyyy-MM-dd}");

                            // A successful verification overwrites the dates, status and role; a
                            // null LicenseKey in the reply keeps the local one.
                            _currentLicense.StartDate = response.Data.StartDate;
                            _currentLicense.EndDate = response.Data.EndDate;
                            _currentLicense.Status = response.Data.Status;
                            // The ?? keeps the stored license key when the server omits it; an
                            // empty string from the server still overwrites it.
                            _currentLicense.LicenseKey = response.Data.LicenseKey ?? _currentLicense.LicenseKey;
                            _currentLicense.UserRole = response.Data.UserRole; // 更新用户角色信息（用于判断普通版/代理版）

                            SaveLocalLicense();
                            授权日志.信息("授权信息已更新到本地");
                        }
                        else
                        {
                            // 验证失败，检查是否是账号被顶掉或授权过期
                            if (response.Message != null)
                            {
                                // 账号在其他设备登录（ActivationId不匹配）
                                if (response.Message.Contains("账号已在其他设备登录") ||
                                    response.Message.Contains("已在其他设备登录") ||
                                    response.Message.Contains("请重新登录"))
                                {
                                    // Matched by substring of the server's message, so any of the
                                    // three phrases, including the general "请重新登录", logs the user
                                    // out completely.
                                    授权日志.警告($"检测到账号 {_currentLicense.Username} 已在其他设备登录");

                                    // 清除本地授权信息并退出登录
                                    ClearLicense();

                                    // Returns a new response instead of the server's, because
                                    // _currentLicense is now null and callers should not touch it.
                                    return new ApiResponse<LicenseInfo> { Success = false, Message = "账号已在其他设备登录，请重新登录", Data = null };
                                }
                                // 授权过期（没有激活记录或已过期）
                                else if (response.Message.Contains("未找到激活记录") ||
                                         response.Message.Contains("授权已过期") ||
                                         response.Message.Contains("未激活"))
                                {
                                    授权日志.警告($"授权验证失败：{response.Message}");

                                    // 清除本地授权信息（但保留登录状态）
                                    _currentLicense.StartDate = DateTime.MinValue;
                                    // Expired or missing activation zeroes only the license
                                    // fields, leaves the tokens so the user stays logged in, and
                                    // persists the cleared state at once.
                                    _currentLicense.EndDate = DateTime.MinValue;
                                    _currentLicense.Status = 0;
                                    _currentLicense.LicenseKey = "";

                                    SaveLocalLicense();
                                    授权日志.信息("已清空本地授权信息");
                                }
                            }
                        }
                    }

                    // Failure messages that match neither group are returned unchanged and leave
                    // the local license as it was.
                    return response;
                }
                else
                {
                    授权日志.错误($"授权验证失败：服务器错误 {postResult.StatusCode}");
                    return new ApiResponse<LicenseInfo>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}"
                    };
                }
            }
            catch (Exception ex)
            {
                // Reached mainly by a missing key or an exception from HttpHelper, since
                // DecryptAndDeserializeResponse returns failures instead of throwing.
                授权日志.错误("", ex);

                // 如果网络错误，且本地授权有效，返回本地授权（离线模式）
                if (_currentLicense != null && !_currentLicense.IsExpired)
                {
                    // Offline mode: when the cached license is not expired, per its IsExpired
                    // property, the local copy is reported as a successful verification.
                    授权日志.信息("使用本地缓存授权（网络不可用）");
                    return new ApiResponse<LicenseInfo>
                    {
                        Success = true,
                        Message = "使用本地缓存授权（网络不可用）",
                        Data = _currentLicense
                    };
                }

                return new ApiResponse<LicenseInfo> { Success = false, Message = "验证失败：" + ex.Message };
            }
        }

        /// <summary>
        /// 启动时验证授权（读取本地授权信息 -> 调用API验证 -> 判断是否授权成功）
        /// </summary>
        public bool VerifyStartup()
        {
            try
            {
                // Synchronous check meant for startup. Its result rests on local data only, and
                // the server check runs afterwards.
                授权日志.信息($"启动时验证授权");

                // 1. 读取本地授权信息
                LoadLocalLicense();

                // LoadLocalLicense has already nulled the license for a missing, empty,
                // undecryptable or machine-mismatched file, so all those cases fail here.
                if (_currentLicense == null)
                {
                    授权日志.警告($"启动验证失败：未找到本地授权信息");
                    return false;
                }

                // 2. 检查本地授权是否有效（时间是否未过期）
                if (!IsActivated)
                {
                    // The file loaded, but DLLHelper._VerifyLicense rejected its status, dates,
                    // username or machine code.
                    授权日志.警告($"启动验证失败：授权未激活或已过期（用户：{_currentLicense.Username}）");
                    return false;
                }

                授权日志.信息($"启动验证成功：用户 {_currentLicense.Username}，到期时间 {_currentLicense.EndDate:yyyy-MM-dd}");

                // 3. 异步验证服务器端（不影响启动判断，但会更新本地缓存）
                Task.Run(async () =>
                {
                    // Fire-and-forget: true is returned before this finishes, and a server answer
                    // of "other device" or "expired" may later clear or zero the license while the
                    // app is already running.
                    try
                    {
                        await VerifyLicenseAsync();
                    }
                    catch (Exception ex)
                    {
                        授权日志.错误("", ex);
                    }
                });

                // True means only that the local file passed IsActivated.
                return true;
            }
            catch (Exception ex)
            {
                授权日志.错误("", ex);
                return false;
            }
        }

        #endregion

        #region 本地授权文件操作（仅用于启动验证）

        /// <summary>
        /// Writes the in-memory license to license.dat, first stamping it with this machine's code
        /// so LoadLocalLicense can reject the file on another machine. Errors such as an unwritable
        /// folder are logged and swallowed, so callers never learn whether the save worked.
        /// </summary>
        private void SaveLocalLicense()
        {
            try
            {
                if (_currentLicense == null)
                    return;

                // 确保机器码是当前机器的
                _currentLicense.MachineCode = GetMachineCode();

                // The whole LicenseInfo, including access and refresh tokens, is serialized and
                // then encrypted with the static file key rather than the dynamic server key, so
                // the file stays readable after the dynamic key changes.
                string json = JsonConvert.SerializeObject(_currentLicense);
                string encrypted = CryptoHelper.AESEncrypt(json, _encryptKey);

                // Overwrites any existing file in full; a license that is null was already
                // rejected above, so no empty file is written.
                File.WriteAllText(_licenseFilePath, encrypted, Encoding.UTF8);
                授权日志.调试($"授权信息已保存到本地：{_licenseFilePath}");
            }
            catch (Exception ex)
            {
                授权日志.错误("", ex);
            }
        }

        /// <summary>
        /// Rebuilds _currentLicense from license.dat, and leaves it null on a missing, empty or
        /// undecryptable file, a machine-code mismatch or any exception.
        /// </summary>
        private void LoadLocalLicense()
        {
            try
            {
                // A missing file is the normal not-logged-in case and is logged only at debug
                // level.
                if (!File.Exists(_licenseFilePath))
                {
                    授权日志.调试($"本地授权文件不存在");
                    _currentLicense = null;
                    return;
                }

                string encrypted = File.ReadAllText(_licenseFilePath, Encoding.UTF8);
                if (string.IsNullOrWhiteSpace(encrypted))
                {
                    授权日志.警告($"本地授权文件为空");
                    _currentLicense = null;
                    return;
                }

                // Decrypted with the same static key SaveLocalLicense uses; a blank result is
                // treated as corruption.
                string decrypted = CryptoHelper.AESDecrypt(encrypted, _encryptKey);
                if (string.IsNullOrWhiteSpace(decrypted))
                {
                    授权日志.错误($"本地授权文件解密失败");
                    _currentLicense = null;
                    return;
                }

                _currentLicense = JsonConvert.DeserializeObject<LicenseInfo>(decrypted);

                // 验证机器码是否匹配
                if (_currentLicense != null && !string.IsNullOrEmpty(_currentLicense.MachineCode))
                {
                    // The check is skipped when the stored machine code is empty, so only files
                    // that carry a code are tied to a machine.
                    string currentMachineCode = GetMachineCode();
                    if (_currentLicense.MachineCode != currentMachineCode)
                    {
                        授权日志.警告($"本地授权文件机器码不匹配，清除授权信息");
                        // On mismatch the license is dropped and the file deleted, so a copied
                        // file is rejected once and then gone; a failed delete is ignored.
                        _currentLicense = null;

                        // 删除不匹配的授权文件
                        try
                        {
                            File.Delete(_licenseFilePath);
                        }
                        catch { }
                    }
                }

                if (_currentLicense != null)
                {
                    授权日志.调试($"成功加载本地授权信息：用户 {_currentLicense.Username}");
                }
            }
            catch (Exception ex)
            {
                // Covers read errors and malformed JSON; the license is reset to null so no partly
                // loaded state remains.
                授权日志.错误("", ex);
                _currentLicense = null;
            }
        }

        /// <summary>
        /// 登出（调用API并清除本地登录信息）
        /// </summary>
        public async Task<ApiResponse<object>> LogoutAsync()
        {
            try
            {
                // With no user to log out, it only clears local state and reports success, with no
                // network call.
                if (_currentLicense == null || string.IsNullOrEmpty(_currentLicense.Username))
                {
                    授权日志.信息($"登出：本地无登录信息");
                    ClearLicense();
                    return new ApiResponse<object>
                    {
                        Success = true,
                        Message = "已清除本地登录信息",
                        Data = null
                    };
                }

                授权日志.信息($"用户登出：{_currentLicense.Username}");

                // 构建登出URL
                string logoutUrl = DLLHelper._ApiLogoutUrl();

                // 构建业务参数（只包含业务数据，不包含时间戳、nonce等）
                string businessParams = $"username={Uri.EscapeDataString(_currentLicense.Username)}";
                // The access token is added only when present, unlike VerifyLicenseAsync, which
                // requires it.
                if (!string.IsNullOrEmpty(_currentLicense.AccessToken))
                {
                    businessParams += $"&accessToken={Uri.EscapeDataString(_currentLicense.AccessToken)}";
                }

                // 获取当前可用的加密密钥（动态密钥）
                string currentKey = GetCurrentEncryptKey();

                // 构建带认证参数的请求数据并加密
                string postData = BuildFinalPostData(businessParams);

                // 发送请求
                var postResult = HttpHelper.HttpCodeCreate_post(logoutUrl, postData);
                // On HTTP 200 the local login is cleared only when the server confirms; a failed
                // reply leaves the user logged in locally.
                if (postResult.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // 使用相同的密钥来解密响应（响应也是用相同的key加密的）
                    var response = DecryptAndDeserializeResponse<object>(postResult.Html, currentKey);

                    if (response != null && response.Success)
                    {
                        授权日志.信息($"用户 {_currentLicense.Username} 登出成功");
                        ClearLicense();
                    }
                    else
                    {
                        授权日志.警告($"用户 {_currentLicense.Username} 登出失败：{response?.Message}");
                    }

                    return response ?? new ApiResponse<object>
                    {
                        Success = true,
                        Message = "登出成功",
                        Data = null
                    };
                }
                else
                {
                    // A non-200 status and any exception below both clear local state anyway, so
                    // the user ends up logged out locally even when the server never heard the
                    // request.
                    授权日志.错误($"用户 {_currentLicense.Username} 登出失败：服务器错误 {postResult.StatusCode}");
                    // 即使API调用失败，也清除本地登录信息
                    ClearLicense();
                    return new ApiResponse<object>
                    {
                        Success = false,
                        Message = $"服务器错误：{postResult.StatusCode}，已清除本地登录信息",
                        Data = null
                    };
                }
            }
            catch (Exception ex)
            {
                // _currentLicense may already be null here if ClearLicense ran before the
                // exception, hence the ?. in the log message.
                授权日志.错误($"用户登出异常：{_currentLicense?.Username}", ex);
                // 即使出现异常，也清除本地登录信息
                ClearLicense();
                return new ApiResponse<object>
                {
                    Success = false,
                    Message = "登出失败：" + ex.Message + "，已清除本地登录信息",
                    Data = null
                };
            }
        }

        /// <summary>
        /// 清除本地授权信息（登出）
        /// </summary>
        public void ClearLicense()
        {
            try
            {
                授权日志.信息($"清除本地授权信息");

                // The in-memory license is cleared before the file is deleted, so a failed delete
                // still leaves the session logged out, although the file may be loaded again at
                // the next start.
                _currentLicense = null;

                if (File.Exists(_licenseFilePath))
                {
                    File.Delete(_licenseFilePath);
                    授权日志.调试($"已删除本地授权文件：{_licenseFilePath}");
                }
            }
            catch (Exception ex)
            {
                授权日志.错误("", ex);
            }
        }

        #endregion
    }
}
