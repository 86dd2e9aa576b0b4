/*
 * Downloads a runtime package file by file: GetRuntimeFileManifestAsync reads the package's
 * manifest.json, and DownloadRuntimeFileToPathAsync streams one listed file to disk while
 * reporting progress. Both build their URL with PackageUrl and use a fresh HttpClient from
 * CreateClient, which carries the client-id header and, when one is present, a Bearer token.
 * Failures come back in RuntimeDownloadResult rather than as exceptions, except a cancellation the
 * caller requested. RuntimeRidSelector picks the package key for the running process.
 */
#nullable disable
using System.Net.Http;
using Newtonsoft.Json;

namespace 网页自动化助手.Tool.系统更新;

/// <summary>从服务器 Data/myscriptdata/runtimes/{packageKey}/ 取散文件清单（manifest.json）与清单所列文件。</summary>
public sealed class RuntimePackageDownloader
{
    private readonly string _apiBaseUrl;
    private readonly string _accessToken;
    private readonly string _clientId;

    public RuntimePackageDownloader(string apiBaseUrl, string userName, string accessToken, string encryptKey, string clientId)
    {
        // Trailing slashes are trimmed so PackageUrl does not produce a double slash after the
        // base.
        _apiBaseUrl = (apiBaseUrl ?? string.Empty).TrimEnd('/');
        _accessToken = accessToken;
        _clientId = clientId;
    }

    /// <summary>
    /// A non-success status gives Success false with the numeric code in Message; the body is
    /// deserialized only when the status is a success.
    /// </summary>
    public async Task<RuntimeDownloadResult<RuntimeFileManifestApiData>> GetRuntimeFileManifestAsync(string packageKey, CancellationToken cancellationToken)
    {
        try
        {
            using var http = CreateClient(TimeSpan.FromSeconds(30));
            using var resp = await http.GetAsync(PackageUrl(packageKey, "manifest.json"), cancellationToken).ConfigureAwait(false);
            var body = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!resp.IsSuccessStatusCode)
            {
                return new RuntimeDownloadResult<RuntimeFileManifestApiData> { Success = false, Message = $"服务器错误：{(int)resp.StatusCode}" };
            }

            return new RuntimeDownloadResult<RuntimeFileManifestApiData> { Success = true, Data = JsonConvert.DeserializeObject<RuntimeFileManifestApiData>(body) };
        }
        catch (Exception ex) when (!(ex is OperationCanceledException) || !cancellationToken.IsCancellationRequested)
        {
            // The filter lets an OperationCanceledException propagate only when cancellationToken
            // was cancelled; an HttpClient timeout arrives as a cancellation with the token unset,
            // so it is reported here as a failure.
            return new RuntimeDownloadResult<RuntimeFileManifestApiData> { Success = false, Message = "获取清单失败：" + (ex.InnerException?.Message ?? ex.Message) };
        }
    }

    public async Task<RuntimeDownloadResult<string>> DownloadRuntimeFileToPathAsync(string packageKey, string relativePath, string destPath, Action<long, long> progress, CancellationToken cancellationToken)
    {
        try
        {
            using var http = CreateClient(TimeSpan.FromMinutes(30));
            // ResponseHeadersRead returns once the headers arrive, so the body streams to disk
            // instead of being buffered in memory first.
            using var resp = await http.GetAsync(PackageUrl(packageKey, relativePath), HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
            if (!resp.IsSuccessStatusCode)
            {
                return new RuntimeDownloadResult<string> { Success = false, Message = $"下载失败 {relativePath}：{(int)resp.StatusCode}" };
            }

            // This is -1 when the server sends no Content-Length, so progress receivers must allow
            // for an unknown total.
            var length = resp.Content.Headers.ContentLength ?? -1;
            using var input = await resp.Content.ReadAsStreamAsync().ConfigureAwait(false);
            using var output = new FileStream(destPath, FileMode.Create, FileAccess.Write, FileShare.None);
            var buffer = new byte[81920];
            long got = 0;
            int read;
            while ((read = await input.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
            {
                await output.WriteAsync(buffer, 0, read, cancellationToken).ConfigureAwait(false);
                got += read;
                // Reports cumulative bytes: a 200,000-byte file read in full 81,920-byte chunks
                // reports 81920, then 163840, then 200000.
                progress?.Invoke(got, length);
            }

            return new RuntimeDownloadResult<string> { Success = true, Data = destPath };
        }
        catch (Exception ex) when (!(ex is OperationCanceledException) || !cancellationToken.IsCancellationRequested)
        {
            return new RuntimeDownloadResult<string> { Success = false, Message = $"下载失败 {relativePath}：{ex.InnerException?.Message ?? ex.Message}" };
        }
    }

    private HttpClient CreateClient(TimeSpan timeout)
    {
        var http = new HttpClient { Timeout = timeout };
        http.DefaultRequestHeaders.Add(网页自动化助手.Tool.DLL.DLLHelper._ClientIdHeaderName(), _clientId);
        if (!string.IsNullOrEmpty(_accessToken))
        {
            http.DefaultRequestHeaders.Add("Authorization", "Bearer " + _accessToken);
        }

        return http;
    }

    /// <summary>
    /// Escapes packageKey and each '/'-separated segment of relativePath on its own, so the slashes
    /// stay path separators: 'win-x64' with 'sub dir/a.dll' gives
    /// '{base}/Data/myscriptdata/runtimes/win-x64/sub%20dir/a.dll'.
    /// </summary>
    private string PackageUrl(string packageKey, string relativePath) =>
        $"{_apiBaseUrl}/Data/myscriptdata/runtimes/{Uri.EscapeDataString(packageKey)}/{string.Join("/", relativePath.Split('/').Select(Uri.EscapeDataString))}";
}

/// <summary>
/// The methods above set Message only on failure and Data only on success.
/// </summary>
public sealed class RuntimeDownloadResult<T>
{
    public bool Success { get; set; }
    public string Message { get; set; }
    public T Data { get; set; }
}

/// <summary>本地已安装运行时清单（runtime_package.manifest.json）。</summary>
public sealed class RuntimePackageManifest
{
    [JsonProperty("version")] public string Version { get; set; } = string.Empty;
    [JsonProperty("installedAtUtc")] public DateTime InstalledAtUtc { get; set; }
    /// <summary>
    /// Case-insensitive keys make 'win-x64' and 'WIN-X64' the same entry.
    /// </summary>
    [JsonProperty("packages")] public Dictionary<string, RuntimePackageEntryManifest> Packages { get; set; } = new(StringComparer.OrdinalIgnoreCase);
    [JsonProperty("sha256")] public string Sha256 { get; set; } = string.Empty;
}

public sealed class RuntimePackageEntryManifest
{
    [JsonProperty("sha256")] public string Sha256 { get; set; } = string.Empty;
    [JsonProperty("sizeBytes")] public long SizeBytes { get; set; }
    [JsonProperty("installedAtUtc")] public DateTime InstalledAtUtc { get; set; }
}

public static class RuntimeRidSelector
{
    /// <summary>当前进程架构对应的运行时包名：win-x64、win-x86、win-arm64。</summary>
    public static string GetPackageKeyForCurrentProcess()
    {
        // Any architecture other than Arm64 and X86 maps to win-x64.
        switch (System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture)
        {
            case System.Runtime.InteropServices.Architecture.Arm64: return "win-arm64";
            case System.Runtime.InteropServices.Architecture.X86: return "win-x86";
            default: return "win-x64";
        }
    }
}
