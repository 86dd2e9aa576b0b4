/*
 * Pulls links to downloadable files out of free text and saves them to a folder. It also holds two
 * encrypted browser scripts that are decrypted the first time they are read. ExtractFileLinks runs
 * up to four regex passes over the text, and every candidate goes through IsValidDownloadableLink,
 * which drops duplicates and URLs whose path extension is not in the allowed set. Start then
 * downloads each link in turn and joins the status strings. JavaScriptResourceManager is a lazily
 * created singleton: SetEncryptedContent must run before its script properties are read, or they
 * throw. ScriptHelper turns that state, or any failure, into an empty string.
 */
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

namespace MyChrom.Tool;

public class Ddown
{
    /// <summary>
    /// Downloads one link at a time and numbers each result from 1, so two links give
    /// "1-&lt;status&gt;  2-&lt;status&gt;  ", where status is the success text or an exception
    /// message. A link that is not an absolute URI throws from new Uri here, outside
    /// DownloadImage's try, and that fails the whole call.
    /// </summary>
    public static string Start(List<string> fileLinks, string path)
    {
        var results = new StringBuilder();
        int num = 1;
        foreach (string item in fileLinks)
        {
            // 获取文件名并拼接路径
            string fileName = Path.GetFileName(new Uri(item).LocalPath);
            // The file name is the last segment of the URL path, so any query string is dropped.
            // Two links ending in the same name share one target file, and the later download
            // overwrites the earlier one.
            string savePath = Path.Combine(path, fileName);

            // 下载文件
            string re = DownloadImage(item, savePath);

            results.Append(num.ToString() + "-" + re + "  ");
            num++;
        }
        return results.ToString();
    }

    // 从文本中提取可下载的文件链接
    public static List<string> ExtractFileLinks(string text)
    {
        // This one list is shared by every pass and also serves as the duplicate filter.
        List<string> fileLinks = new();

        if (string.IsNullOrWhiteSpace(text))
        {
            return fileLinks;
        }

        // 方案1：直接检测是否是JSON格式的图片链接列表（优先处理）
        // 格式示例: ["https://xxx.jpg", "https://xxx.jpg"]
        if (text.Trim().StartsWith("[") && text.Contains("]"))
        {
            try
            {
                // Captures an http(s) URL between single or double quotes and stops at the first
                // quote or backslash, so an escaped character inside a JSON string ends the match.
                string pattern = "[\\\"'](?<url>https?://[^\\\"'\\\\]+)[\\\"']";
                MatchCollection matches = Regex.Matches(text, pattern);
                foreach (Match match in matches)
                {
                    string link = match.Groups["url"].Value;
                    if (IsValidDownloadableLink(link, fileLinks))
                    {
                        fileLinks.Add(link);
                    }
                }
                if (fileLinks.Count > 0)
                {
                    return fileLinks;
                }
            }
            catch { }
        }

        // 方案2：提取HTML src/href属性
        try
        {
            // Takes quoted URLs from src= or href= attributes and allows whitespace on either side
            // of the equals sign.
            string pattern = @"(?:src|href)\s*=\s*[\""'](?<url>https?://[^\""']+)[\""']";
            MatchCollection matches = Regex.Matches(text, pattern);
            foreach (Match match in matches)
            {
                string link = match.Groups["url"].Value;
                if (IsValidDownloadableLink(link, fileLinks))
                {
                    fileLinks.Add(link);
                }
            }
        }
        catch { }

        // 方案3：提取Markdown链接 [文本](url)
        try
        {
            // Opens on ( or [ and closes on ) or ], so both [url] and (url) are captured; the
            // closer is not paired with its opener. The capture is trimmed because it may contain
            // spaces.
            string pattern = @"[\(\[](?<url>https?://[^\)\]]+)[\)\]]";
            MatchCollection matches = Regex.Matches(text, pattern);
            foreach (Match match in matches)
            {
                string link = match.Groups["url"].Value.Trim();
                if (IsValidDownloadableLink(link, fileLinks))
                {
                    fileLinks.Add(link);
                }
            }
        }
        catch { }

        // 方案4：通用URL提取
        try
        {
            // 匹配URL，排除前后的引号、中括号等特殊字符
            string pattern = @"https?://[a-zA-Z0-9\-\.\u4e00-\u9fa5/_~:/?#\[\]@!$&'()*+,;=%]+";
            MatchCollection matches = Regex.Matches(text, pattern);
            foreach (Match match in matches)
            {
                string link = match.Value;
                // 清理URL两端的特殊字符
                link = link.Trim('"', '\'', '[', ']', '(', ')', '{', '}', '<', '>', ',', ';', ':', ' ', '\t', '\r', '\n', '.', '?', '!', '。', '？', '！');

                // Well-formedness is checked before IsValidDownloadableLink because
                // IsDownloadableFile builds a Uri, and a throw there would hit the catch and skip
                // this pass's remaining matches.
                if (!string.IsNullOrEmpty(link) && Uri.IsWellFormedUriString(link, UriKind.Absolute) && IsValidDownloadableLink(link, fileLinks))
                {
                    fileLinks.Add(link);
                }
            }
        }
        catch { }

        return fileLinks;
    }

    // 判断是否是有效的可下载链接
    private static bool IsValidDownloadableLink(string link, List<string> existingLinks)
    {
        if (string.IsNullOrWhiteSpace(link))
        {
            return false;
        }

        // 去重
        if (existingLinks.Any(l => l.Equals(link, StringComparison.OrdinalIgnoreCase)))
        {
            return false;
        }

        if (!IsDownloadableFile(link))
        {
            return false;
        }

        if (!Uri.IsWellFormedUriString(link, UriKind.Absolute))
        {
            return false;
        }

        return true;
    }

    // 判断URL是否是可以下载的文件
    private static bool IsDownloadableFile(string url)
    {
        string[] correctExtensions = { ".zip", ".pdf", ".jpg", ".png", ".mp4", ".exe", ".webp" };
        string extension = Path.GetExtension(new Uri(url).LocalPath).ToLower();
        return Array.Exists(correctExtensions, ext => ext == extension);
    }

    // 下载文件到指定路径
    private static bool DownloadFile(string url, string savePath)
    {
        using (var client = new HttpClient())
        {
            try
            {
                var response = client.GetAsync(url).Result;
                response.EnsureSuccessStatusCode();

                using (var fs = new FileStream(savePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    response.Content.CopyToAsync(fs).Wait();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Blocks on both the GET and the copy. A non-success status throws from
    /// EnsureSuccessStatusCode, and the exception message becomes the returned status. The file is
    /// opened only after a successful response and always gets a .jpg extension, so a .pdf link is
    /// saved as name.jpg.
    /// </summary>
    private static string DownloadImage(string url, string savePath)
    {
        using (var client = new HttpClient())
        {
            try
            {
                var response = client.GetAsync(url).Result;
                response.EnsureSuccessStatusCode();

                using (var fs = new FileStream(Path.ChangeExtension(savePath, ".jpg"), FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    response.Content.CopyToAsync(fs).Wait();
                }
                return "下载成功！";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}

/// <summary>
/// Keeps the two encrypted script texts supplied at runtime together with cached decrypted copies.
/// New content clears the caches, so the next read decrypts again.
/// </summary>
public class JavaScriptResourceManager
{
    private static JavaScriptResourceManager? _instance;
    private static readonly object _lock = new object();

    /// <summary>
    /// The key is fetched from a helper on every access rather than stored in a field.
    /// </summary>
    private static string ENCRYPT_KEY
    {
        get { return KeyObfuscator.GetJSResourceKey(); }
    }

    // 加密的JavaScript内容（运行时设置）
    private const string _encryptedGetSelectorDom = "";
    private const string _encryptedSelectorApi = "";

    // 所有解密后的脚本缓存
    private string? _decryptedGetSelectorDom;
    private string? _decryptedSelectorApi;

    // 运行时设置的加密内容（用于动态加载完整内容）
    private string? _runtimeEncryptedGetSelectorDom;
    private string? _runtimeEncryptedSelectorApi;

    /// <summary>
    /// Double-checked locking creates a single instance. _lock is also the lock that
    /// SetEncryptedContent takes.
    /// </summary>
    public static JavaScriptResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new JavaScriptResourceManager();
                    }
                }
            }
            return _instance;
        }
    }

    private JavaScriptResourceManager() { }

    // 获取GetSelectorDom脚本
    public string GetSelectorDomScript
    {
        // Decrypts on first read and caches the result without taking _lock. It throws
        // InvalidOperationException if no content was set. A failed decryption returns "", which
        // is non-null and so is cached; later reads return "" until SetEncryptedContent is called
        // again.
        get
        {
            if (_decryptedGetSelectorDom == null)
            {
                string encrypted = _runtimeEncryptedGetSelectorDom ?? "";
                if (string.IsNullOrEmpty(encrypted))
                {
                    throw new InvalidOperationException("GetSelectorDom.js的加密内容未设置！");
                }
                _decryptedGetSelectorDom = DecryptJavaScript(encrypted);
            }
            return _decryptedGetSelectorDom;
        }
    }

    // 获取SelectorApi脚本
    public string SelectorApiScript
    {
        get
        {
            if (_decryptedSelectorApi == null)
            {
                string encrypted = _runtimeEncryptedSelectorApi ?? "";
                if (string.IsNullOrEmpty(encrypted))
                {
                    throw new InvalidOperationException("SelectorApi.js的加密内容未设置！");
                }
                _decryptedSelectorApi = DecryptJavaScript(encrypted);
            }
            return _decryptedSelectorApi;
        }
    }

    // 解密JavaScript内容
    private string DecryptJavaScript(string encryptedContent)
    {
        try
        {
            if (string.IsNullOrEmpty(encryptedContent))
            {
                return "";
            }
            string result = CryptoHelper.AESDecrypt(encryptedContent, ENCRYPT_KEY);
            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    byte[] encodedBytes = Convert.FromBase64String(result);
                    result = System.Text.Encoding.UTF8.GetString(encodedBytes);
                }
                catch { }
            }
            return result ?? "";
        }
        catch (Exception)
        {
            return "";
        }
    }

    // 设置加密内容（用于运行时动态加载加密的JavaScript）
    public void SetEncryptedContent(string getSelectorDomEncrypted, string selectorApiEncrypted)
    {
        // The texts are replaced and both caches are cleared under the same lock, so a new pair is
        // always decrypted fresh.
        lock (_lock)
        {
            _runtimeEncryptedGetSelectorDom = getSelectorDomEncrypted;
            _runtimeEncryptedSelectorApi = selectorApiEncrypted;
            _decryptedGetSelectorDom = null;
            _decryptedSelectorApi = null;
        }
    }

    // 获取所有脚本的组合
    public string GetAllScripts()
    {
        // Throws if either script is unset. The two scripts are joined with a blank line between
        // them.
        return GetSelectorDomScript + "\n\n" + SelectorApiScript;
    }

    // 检查是否已初始化
    public bool IsInitialized()
    {
        // Reports only that both encrypted texts are non-empty. It does not check that they
        // decrypt.
        string getSelectorDom = _runtimeEncryptedGetSelectorDom ?? "";
        string selectorApi = _runtimeEncryptedSelectorApi ?? "";
        return !string.IsNullOrEmpty(getSelectorDom) && !string.IsNullOrEmpty(selectorApi);
    }
}

public class ScriptHelper
{
    /// <summary>
    /// Returns an empty string when the manager is uninitialized, when decryption gives nothing, or
    /// on any exception, so callers cannot tell these cases apart.
    /// </summary>
    public static string GetGetSelecterDom()
    {
        try
        {
            var manager = JavaScriptResourceManager.Instance;
            if (manager.IsInitialized())
            {
                string result = manager.GetSelectorDomScript;
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
        }
        catch (Exception) { }
        return string.Empty;
    }

    /// <summary>
    /// Same pattern as GetGetSelecterDom, applied to the second script.
    /// </summary>
    public static string GetSelecterApi()
    {
        try
        {
            var manager = JavaScriptResourceManager.Instance;
            if (manager.IsInitialized())
            {
                string result = manager.SelectorApiScript;
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
        }
        catch (Exception) { }
        return string.Empty;
    }
}
