/*
 * Prepares the browser runtime before use and reports the outcome as a RuntimeBootstrapResult
 * instead of throwing for the failures it detects. The steps run in a fixed order: check whether
 * the app may run, initialize the encryption key, fetch the file manifest for the current
 * architecture, check free disk space, take a process-wide lock, and hand the file sync to
 * RuntimeFileSync. After the sync it moves libcef.dll out of older folder layouts and checks for
 * it, retrying a few times. The classes at the end are Newtonsoft.Json shapes for the server
 * manifest and for the sync state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MyChrom.Tool.LicenseSystem;
using Newtonsoft.Json;
using WebAction.日志工具;
using 网页自动化助手.Tool.DLL;

namespace 网页自动化助手.Tool.系统更新;

/// <summary>
/// 启动时按服务器<b>散文件清单</b>（runtimes/{rid}）同步浏览器运行时，并校验 libcef.dll 布局。
/// </summary>
public static class RuntimeBootstrapper
{
    /// <summary>
    /// File name joined to the base directory and passed to RuntimeFileSync as the local manifest
    /// path.
    /// </summary>
    private const string ManifestFileName = "runtime_package.manifest.json";
    /// <summary>
    /// One-slot semaphore; because it is static, every call in the process shares it, so only one
    /// sync runs at a time.
    /// </summary>
    private static readonly SemaphoreSlim DeployLock = new(1, 1);

    /// <summary>
    /// Progress goes to the callback as a percentage and a text; this method reports only 2 and 100
    /// itself, and any values in between come from RuntimeFileSync. Returns Success false with a
    /// user-facing Message on each failure it detects; cancellation during the awaited calls
    /// surfaces as an exception instead.
    /// </summary>
    public static async Task<RuntimeBootstrapResult> EnsureRuntimesAsync(
        Action<int, string>? progressCallback,
        CancellationToken cancellationToken = default)
    {
        浏览器日志.信息("开始确保运行时环境");

        // Checked first, so nothing touches the key or the network when the app may not be used; a
        // null gate message becomes empty.
        var gate = await ApiNetworkGate.CheckCanUseAppAsync(cancellationToken).ConfigureAwait(false);
        if (!gate.Ok)
        {
            return new RuntimeBootstrapResult { Success = false, Message = gate.UserMessage ?? string.Empty };
        }

        var baseDir = AppDomain.CurrentDomain.BaseDirectory;
        var manifestPath = Path.Combine(baseDir, ManifestFileName);

        浏览器日志.调试($"基础目录: {baseDir}，清单路径: {manifestPath}");

        var licenseManager = LicenseManager.Instance;
        浏览器日志.信息("初始化动态加密密钥");
        // Must finish before GetCachedEncryptKey below, which only reads the cached value.
        await licenseManager.InitializeDynamicKeyAsync().ConfigureAwait(false);

        var encryptKey = licenseManager.GetCachedEncryptKey();
        // A key that is null, empty or only whitespace is treated as not ready, and the method
        // stops here.
        if (string.IsNullOrWhiteSpace(encryptKey))
        {
            系统日志.错误(nameof(RuntimeBootstrapper), "网络或安全组件未就绪，加密密钥为空");
            浏览器日志.错误("加密密钥未就绪，无法继续");
            return new RuntimeBootstrapResult
            {
                Success = false,
                Message = "加密密钥未就绪，请检查网络后重试。",
            };
        }

        浏览器日志.信息("加密密钥获取成功");

        // Built from the cached key and the client id; the second and third arguments are empty
        // strings here.
        var downloader = new RuntimePackageDownloader(
            DLLHelper._apiBaseUrl(),
            string.Empty,
            string.Empty,
            encryptKey,
            DLLHelper._clientId());

        浏览器日志.调试($"API 地址: {DLLHelper._apiBaseUrl()}，客户端 ID: {DLLHelper._clientId()}");

        progressCallback?.Invoke(2, "正在准备…");

        // This id picks both the server manifest and the local runtimes/{rid} folder that later
        // steps sync, move and verify.
        var primaryRid = RuntimeRidSelector.GetPackageKeyForCurrentProcess();

        浏览器日志.信息($"当前架构: {primaryRid}");
        浏览器日志.信息("开始获取运行时文件清单");

        var fileManifest = await downloader.GetRuntimeFileManifestAsync(primaryRid, cancellationToken).ConfigureAwait(false);
        // All three conditions must hold; a failed request, a null file list or an empty list each
        // skip the block and reach the failure result at the end.
        if (fileManifest.Success && fileManifest.Data?.Files != null && fileManifest.Data.Files.Count > 0)
        {
            浏览器日志.信息($"获取清单成功: {fileManifest.Data.Files.Count} 个文件，版本: {fileManifest.Data.Version}，总大小: {fileManifest.Data.TotalSizeBytes / 1024.0 / 1024.0:F2} MB");
            浏览器日志.调试($"清单 SHA256: {fileManifest.Data.ManifestSha256}");

            // Headroom of 20% plus 128 MB over the manifest size; e.g. 200 MB of files needs 240 +
            // 128 = 368 MB free.
            var requiredBytes = (long)(fileManifest.Data.TotalSizeBytes * 1.2) + 128L * 1024 * 1024;

            if (!HasEnoughDiskSpace(baseDir, requiredBytes))
            {
                系统日志.错误(nameof(RuntimeBootstrapper), 
                    "本地磁盘空间不足，无法下载浏览器运行时");
                浏览器日志.错误($"磁盘空间不足，需要 {requiredBytes / 1024.0 / 1024.0:F2} MB");
                return new RuntimeBootstrapResult
                {
                    Success = false,
                    Message = "磁盘空间不足，无法下载浏览器运行时文件。",
                };
            }

            浏览器日志.信息("磁盘空间检查通过");

            // Records whether WaitAsync succeeded, so the finally block releases only a slot that
            // was really taken.
            var lockTakenFiles = false;
            try
            {
                浏览器日志.调试("尝试获取安装锁");
                // Waits up to 20 minutes for another deployment in this process to finish; the
                // semaphore is static, so it does not coordinate separate processes.
                lockTakenFiles = await DeployLock.WaitAsync(TimeSpan.FromMinutes(20), cancellationToken).ConfigureAwait(false)
                    ? true
                    : false;
                // A 20-minute timeout makes WaitAsync return false and ends the method here. A
                // cancelled token throws instead, and the finally block then skips the release.
                if (!lockTakenFiles)
                {
                    系统日志.错误(nameof(RuntimeBootstrapper), 
                        "无法获取安装锁，可能已有其他窗口在安装");
                    浏览器日志.错误("无法获取安装锁（可能另一实例正在安装）");
                    return new RuntimeBootstrapResult
                    {
                        Success = false,
                        Message = "无法获取运行时安装锁（可能另一实例正在安装）。",
                    };
                }

                浏览器日志.信息("获取安装锁成功");
                浏览器日志.信息("开始文件同步");

                // Receives the server manifest data, the downloader and the progress callback; the
                // lock stays held for the whole sync.
                var syncFilesResult = await RuntimeFileSync.SyncAsync(
                    baseDir,
                    manifestPath,
                    primaryRid,
                    fileManifest.Data,
                    downloader,
                    progressCallback,
                    cancellationToken).ConfigureAwait(false);
                if (!syncFilesResult.Success)
                {
                    系统日志.错误(nameof(RuntimeBootstrapper), 
                        "浏览器组件文件同步失败：" + syncFilesResult.Message);
                    浏览器日志.错误($"文件同步失败: {syncFilesResult.Message}");
                    // The sync result goes back to the caller unchanged, so its own Message is
                    // what the caller sees.
                    return syncFilesResult;
                }

                浏览器日志.信息("文件同步完成");
                浏览器日志.信息("开始整理运行时目录结构");

                // Must run before verification: it moves libcef.dll from older flat layouts into
                // runtimes/{rid}/native so the check below can find it.
                TryNormalizeRuntimeLayoutToRid(baseDir, primaryRid);

                浏览器日志.信息("开始验证运行时布局");

                bool layoutOk = false;
                // Up to five checks 150 ms apart, giving the file system time to settle after
                // moves; no delay after the last attempt.
                for (int attempt = 0; attempt < 5; attempt++)
                {
                    // For example, if the file appears on the third check, the log shows 3/5 and
                    // the loop stops; total extra wait is at most 4 × 150 = 600 ms.
                    if (RuntimeLayoutVerifier.VerifyForRid(baseDir, primaryRid))
                    {
                        layoutOk = true;
                        浏览器日志.信息($"布局验证通过（尝试 {attempt + 1}/5）");
                        break;
                    }

                    if (attempt < 4)
                    {
                        浏览器日志.警告($"布局验证失败，重试 {attempt + 1}/5");
                        // A cancelled token makes this delay throw, which ends the method through
                        // the finally block.
                        await Task.Delay(150, cancellationToken).ConfigureAwait(false);
                    }
                }

                if (!layoutOk)
                {
                    系统日志.错误(nameof(RuntimeBootstrapper),
                        "浏览器内核文件布局校验未通过，架构：" + primaryRid);
                    浏览器日志.错误($"布局验证失败: 未找到 runtimes\\{primaryRid}\\native\\libcef.dll");
                    return new RuntimeBootstrapResult
                    {
                        Success = false,
                        Message = $"未在 runtimes\\{primaryRid}\\native 下找到 libcef.dll。请检查服务器散文件目录与 manifest.json。",
                    };
                }

                // Reported only on success; the failure paths return without a final progress
                // value.
                progressCallback?.Invoke(100, "浏览器运行时安装完成");
                浏览器日志.信息("浏览器运行时安装完成");

                return new RuntimeBootstrapResult { Success = true, Message = "ok" };
            }
            finally
            {
                // Release only if acquired, otherwise the semaphore count would exceed its maximum
                // of 1 and throw.
                if (lockTakenFiles)
                {
                    DeployLock.Release();
                    浏览器日志.调试("释放安装锁");
                }
            }
        }

        // Reached both when the request fails and when it succeeds with no files, so an empty
        // manifest is treated as failure.
        var fileManifestReason = string.IsNullOrWhiteSpace(fileManifest.Message)
            ? "服务器未返回有效的散文件清单。"
            : fileManifest.Message!.Trim();
        系统日志.错误(nameof(RuntimeBootstrapper), 
            "无法获取有效的浏览器组件清单：" + fileManifestReason);
        浏览器日志.错误($"获取清单失败: {fileManifestReason}");

        return new RuntimeBootstrapResult
        {
            Success = false,
            Message =
                $"无法安装浏览器运行时（架构 {primaryRid}）：{fileManifestReason} 请在服务器 Data/myscriptdata/runtimes/{primaryRid}/ 部署 manifest.json 及清单所列全部文件（参见 runtimes/README_DEPLOY.txt）。",
        };
    }

    /// <summary>
    /// Any error or unresolvable root counts as enough space, so a failed check never blocks
    /// installation.
    /// </summary>
    private static bool HasEnoughDiskSpace(string baseDir, long requiredBytes)
    {
        try
        {
            // GetFullPath turns a relative base directory into an absolute one, and GetPathRoot
            // then gives its drive root.
            var root = Path.GetPathRoot(Path.GetFullPath(baseDir));
            if (string.IsNullOrEmpty(root))
            {
                return true;
            }

            var drive = new DriveInfo(root);
            // The comparison is strict, so free space exactly equal to the requirement fails the
            // check.
            return drive.AvailableFreeSpace > requiredBytes;
        }
        catch
        {
            return true;
        }
    }

    private static void TryNormalizeRuntimeLayoutToRid(string baseDir, string rid)
    {
        // All moves below target this folder under the base directory.
        var runtimesRoot = Path.Combine(baseDir, "runtimes");
        // Already in the expected place: nothing to move.
        if (File.Exists(Path.Combine(runtimesRoot, rid, "native", "libcef.dll")))
        {
            return;
        }

        // 整理过程中允许静默处理异常，不中断流程
        try
        {
            // Layout runtimes/native plus runtimes/locales is moved under runtimes/{rid}/native;
            // existing destinations are never overwritten.
            if (File.Exists(Path.Combine(runtimesRoot, "native", "libcef.dll")))
            {
                var dest = Path.Combine(runtimesRoot, rid);
                var nsrc = Path.Combine(runtimesRoot, "native");
                var ndst = Path.Combine(dest, "native");
                // Creates runtimes/{rid} if needed; this folder then exists even when the native
                // move below is skipped.
                Directory.CreateDirectory(dest);
                // If runtimes/{rid}/native already exists, the old native folder stays where it
                // is.
                if (Directory.Exists(nsrc) && !Directory.Exists(ndst))
                {
                    Directory.Move(nsrc, ndst);
                }

                // Locales end up inside the native folder, giving runtimes/{rid}/native/locales.
                var lsrc = Path.Combine(runtimesRoot, "locales");
                var ldst = Path.Combine(ndst, "locales");
                if (Directory.Exists(lsrc) && !Directory.Exists(ldst))
                {
                    Directory.Move(lsrc, ldst);
                }
            }

            // If the first move produced the expected file, the base-directory fallback is not
            // needed.
            if (File.Exists(Path.Combine(runtimesRoot, rid, "native", "libcef.dll")))
            {
                return;
            }

            // Second fallback: a {rid} folder sitting directly in the base directory is moved
            // under runtimes, again only if the target does not exist.
            var stray = Path.Combine(baseDir, rid);
            // The whole {rid} folder is moved, together with everything under it.
            if (File.Exists(Path.Combine(stray, "native", "libcef.dll")))
            {
                if (!Directory.Exists(runtimesRoot))
                {
                    Directory.CreateDirectory(runtimesRoot);
                }

                var finalPath = Path.Combine(runtimesRoot, rid);
                // If runtimes/{rid} already exists, even when empty, the stray folder stays in the
                // base directory.
                if (!Directory.Exists(finalPath))
                {
                    Directory.Move(stray, finalPath);
                }
            }
        }
        catch
        {
            // 忽略整理异常，不影响主流程
        }
    }
}

/// <summary>
/// Result passed from EnsureRuntimesAsync to its caller; the sync step returns the same type, and
/// its result is passed through as is.
/// </summary>
public sealed class RuntimeBootstrapResult
{
    public bool Success { get; set; }
    /// <summary>
    /// Never set by the code shown here.
    /// </summary>
    public bool Skipped { get; set; }

    /// <summary>
    /// "ok" on success; on failure, the text shown to the user.
    /// </summary>
    public string Message { get; set; } = string.Empty;
}

internal static class RuntimeLayoutVerifier
{
    /// <summary>
    /// A single existence check; it does not look at file content or size.
    /// </summary>
    public static bool VerifyForRid(string baseDir, string rid) =>
        File.Exists(Path.Combine(baseDir, "runtimes", rid, "native", "libcef.dll"));
}

/// <summary>
/// Data part of the server's file-manifest response; property names map to the camelCase JSON keys.
/// </summary>
public sealed class RuntimeFileManifestApiData
{
    [JsonProperty("version")] public string Version { get; set; } = string.Empty;

    [JsonProperty("packageKey")] public string PackageKey { get; set; } = string.Empty;

    /// <summary>
    /// Drives the disk-space requirement and the megabyte figure in the log.
    /// </summary>
    [JsonProperty("totalSizeBytes")] public long TotalSizeBytes { get; set; }

    [JsonProperty("packageVersion")] public string PackageVersion { get; set; } = string.Empty;

    [JsonProperty("manifestSha256")] public string ManifestSha256 { get; set; } = string.Empty;

    /// <summary>
    /// Nullable; EnsureRuntimesAsync treats null or an empty list as a failed manifest.
    /// </summary>
    [JsonProperty("files")] public List<RuntimeFileItemApi>? Files { get; set; }
}

/// <summary>
/// One file listed in the manifest, with its path, byte size and SHA-256 hash as text.
/// </summary>
public sealed class RuntimeFileItemApi
{
    [JsonProperty("path")] public string Path { get; set; } = string.Empty;

    [JsonProperty("size")] public long Size { get; set; }

    [JsonProperty("sha256")] public string Sha256 { get; set; } = string.Empty;
}

/// <summary>
/// JSON shape for sync progress: the manifest hash, the package key and a map of completed entries
/// keyed by path.
/// </summary>
public sealed class RuntimeFilesSyncState
{
    [JsonProperty("manifestSha256")] public string ManifestSha256 { get; set; } = string.Empty;

    [JsonProperty("packageKey")] public string PackageKey { get; set; } = string.Empty;

    /// <summary>
    /// Keys compare case-insensitively so Windows paths differing only in case map to one entry.
    /// </summary>
    [JsonProperty("completed")] public Dictionary<string, string> Completed { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}
