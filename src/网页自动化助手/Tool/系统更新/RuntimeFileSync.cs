/*
 * Downloads every file in a server manifest into runtimes/<packageKey> under the base directory.
 * It skips files whose local SHA-256 already matches and rejects any path that resolves outside
 * that folder. Each download streams into a ".part" file next to the target and is hashed before
 * it replaces the target. After every file, a JSON state file records completed paths and hashes;
 * that state is reset whenever the manifest hash or package key changes. Progress is reported on a
 * 5–95 scale from byte counts, and a local package manifest is written once all files succeed.
 */
#nullable disable
using System.Text;
using Newtonsoft.Json;

namespace 网页自动化助手.Tool.系统更新;

/// <summary>按服务器扁平清单同步 runtimes 到程序目录（Private 流式 + .part + 续传）。</summary>
public static class RuntimeFileSync
{
    /// <summary>
    /// Stored in baseDir. It holds the package key, the manifest hash and a map from each completed
    /// relative path to its hash.
    /// </summary>
    private const string StateFileName = "runtime_files_sync.state.json";

    /// <summary>相邻两个文件之间略停顿，减轻代理/部分软件误拦截连续小文件（约 25ms～50ms 量级在本地可忽略）。</summary>
    private const int BetweenFileDelayMs = 40;

    /// <summary>
    /// Returns a failed result on the first invalid path, failed download, hash mismatch or
    /// exception inside the download block, and files finished before that point stay in place. The
    /// cancellation check at the start of each file throws instead of returning a result.
    /// </summary>
    public static async Task<RuntimeBootstrapResult> SyncAsync(
        string baseDir,
        string manifestPath,
        string packageKey,
        RuntimeFileManifestApiData api,
        RuntimePackageDownloader downloader,
        Action<int, string> progressCallback,
        CancellationToken cancellationToken)
    {
        // A missing or empty file list counts as a failure, not as nothing to do.
        if (api.Files == null || api.Files.Count == 0)
        {
            return new RuntimeBootstrapResult { Success = false, Message = "服务器清单为空" };
        }

        var statePath = Path.Combine(baseDir, StateFileName);
        var ridRoot = Path.Combine(baseDir, "runtimes", packageKey);
        Directory.CreateDirectory(ridRoot);
        // The full root gets exactly one trailing separator, so a sibling folder such as
        // "runtimes/keyX" cannot pass the prefix test meant for "runtimes/key".
        var ridRootPrefix = Path.GetFullPath(ridRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

        var state = LoadState(statePath);
        // Saved progress is kept only when both the manifest hash and the package key match,
        // ignoring case. Otherwise a fresh state replaces it and its Completed entries are
        // dropped.
        if (!string.Equals(state.ManifestSha256, api.ManifestSha256, StringComparison.OrdinalIgnoreCase) ||
            !string.Equals(state.PackageKey, packageKey, StringComparison.OrdinalIgnoreCase))
        {
            state = new RuntimeFilesSyncState
            {
                PackageKey = packageKey,
                ManifestSha256 = api.ManifestSha256,
            };
        }

        var total = api.Files.Count;
        long doneBytes = 0;
        // The floor of 1 keeps the progress divisions from dividing by zero when the total size is
        // 0.
        var totalBytes = Math.Max(1L, api.TotalSizeBytes);

        for (var i = 0; i < total; i++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var item = api.Files[i];
            // The path is normalized to forward slashes with no leading slash. This form is used
            // both as the state key and as the path passed to the downloader.
            var rel = item.Path.Replace('\\', '/').TrimStart('/');
            if (string.IsNullOrEmpty(rel))
            {
                continue;
            }

            // GetFullPath collapses ".." segments, so the prefix check below sees the real target.
            // For example, "../x.dll" resolves to runtimes/x.dll and fails the check.
            var destPath = Path.GetFullPath(Path.Combine(ridRoot, rel.Replace('/', Path.DirectorySeparatorChar)));
            if (!destPath.StartsWith(ridRootPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return new RuntimeBootstrapResult { Success = false, Message = "清单路径无效 " + rel };
            }

            var parent = Path.GetDirectoryName(destPath);
            if (!string.IsNullOrEmpty(parent))
            {
                Directory.CreateDirectory(parent);
            }

            if (File.Exists(destPath))
            {
                // An existing file is hashed in full on every run. A match counts it as done; a
                // mismatch falls through to a fresh download.
                var local = await ComputeFileSha256HexAsync(destPath, cancellationToken).ConfigureAwait(false);
                if (string.Equals(local, item.Sha256.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    state.Completed[rel] = local;
                    SaveState(statePath, state);
                    doneBytes += item.Size;
                    // Example: 30 MB done out of 60 MB gives 5 + 45 = 50. The cap at 95 covers
                    // cases where the per-file sizes add up to more than TotalSizeBytes.
                    var qReady = 5 + (int)(90.0 * doneBytes / totalBytes);
                    if (qReady > 95)
                    {
                        qReady = 95;
                    }

                    progressCallback?.Invoke(qReady, $"已就绪 {i + 1}/{total} {rel}");
                    continue;
                }
            }

            progressCallback?.Invoke(5 + (int)(90.0 * doneBytes / totalBytes), $"下载 {i + 1}/{total} {rel}");
            var partPath = destPath + ".part";
            try
            {
                // Any leftover part file is deleted first, so each download starts from zero.
                if (File.Exists(partPath))
                {
                    try
                    {
                        File.Delete(partPath);
                    }
                    catch
                    {
                        /* ignore */
                    }
                }

                // Throttle state. A callback is forwarded only if 250 ms have passed or 512 KB
                // more have arrived since the last one, and the initial -1 lets the first callback
                // through.
                long lastNotifyBytes = -1;
                var lastNotifyUtc = DateTime.MinValue;
                var dl = await downloader.DownloadRuntimeFileToPathAsync(
                    packageKey,
                    rel,
                    partPath,
                    (got, len) =>
                    {
                        var baseDone = doneBytes;
                        // When the length is unknown (len <= 0), the percentage stays at the bytes
                        // of earlier files and only the MB text advances.
                        var aggDone = len > 0 ? baseDone + got : baseDone;
                        var q = 5 + (int)(90.0 * Math.Min(aggDone, totalBytes) / totalBytes);
                        if (q > 95)
                        {
                            q = 95;
                        }

                        var now = DateTime.UtcNow;
                        if ((now - lastNotifyUtc).TotalMilliseconds < 250 && lastNotifyBytes >= 0 &&
                            (got - lastNotifyBytes) < 512 * 1024)
                        {
                            return;
                        }

                        lastNotifyBytes = got;
                        lastNotifyUtc = now;
                        var mb = (got / 1048576.0).ToString("F2");
                        progressCallback?.Invoke(q, $"下载 {rel} ({mb} MB)");
                    },
                    cancellationToken).ConfigureAwait(false);

                if (!dl.Success)
                {
                    return new RuntimeBootstrapResult { Success = false, Message = dl.Message ?? "下载失败 " + rel };
                }

                // The .part file is checked against the manifest hash. A mismatch deletes it and
                // aborts the whole sync.
                var sha = await ComputeFileSha256HexAsync(partPath, cancellationToken).ConfigureAwait(false);
                if (!string.Equals(sha, item.Sha256.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        File.Delete(partPath);
                    }
                    catch
                    {
                        /* ignore */
                    }

                    return new RuntimeBootstrapResult
                    {
                        Success = false,
                        Message = "校验失败 " + rel + "（SHA256 不一致）",
                    };
                }

                // The target is removed first because the two-argument File.Move throws if the
                // destination already exists.
                if (File.Exists(destPath))
                {
                    File.Delete(destPath);
                }

                File.Move(partPath, destPath);
                state.Completed[rel] = sha;
                SaveState(statePath, state);
                doneBytes += item.Size;
            }
            catch (Exception ex)
            {
                return new RuntimeBootstrapResult { Success = false, Message = rel + "：" + ex.Message };
            }

            // The pause happens only between files, not after the last one.
            if (i < total - 1)
            {
                await Task.Delay(BetweenFileDelayMs, cancellationToken).ConfigureAwait(false);
            }
        }

        // Errors while writing the manifest are swallowed, so a completed sync still reports
        // success. The manifest's top-level Sha256 is left empty.
        try
        {
            var localManifest = new RuntimePackageManifest
            {
                Version = api.PackageVersion ?? "",
                InstalledAtUtc = DateTime.UtcNow,
                Packages = new Dictionary<string, RuntimePackageEntryManifest>(StringComparer.OrdinalIgnoreCase)
                {
                    { packageKey, new RuntimePackageEntryManifest
                        {
                            Sha256 = api.ManifestSha256,
                            SizeBytes = api.TotalSizeBytes,
                            InstalledAtUtc = DateTime.UtcNow,
                        }
                    },
                },
                Sha256 = "",
            };
            File.WriteAllText(manifestPath, JsonConvert.SerializeObject(localManifest, Formatting.Indented), Encoding.UTF8);
        }
        catch
        {
            /* ignore */
        }

        progressCallback?.Invoke(98, "正在校验浏览器内核…");
        return new RuntimeBootstrapResult { Success = true, Message = "ok" };
    }

    /// <summary>
    /// A missing, unreadable or malformed state file, or one containing JSON null, yields an empty
    /// state instead of an error.
    /// </summary>
    private static RuntimeFilesSyncState LoadState(string path)
    {
        try
        {
            if (!File.Exists(path))
            {
                return new RuntimeFilesSyncState();
            }

            return JsonConvert.DeserializeObject<RuntimeFilesSyncState>(File.ReadAllText(path, Encoding.UTF8)) ?? new RuntimeFilesSyncState();
        }
        catch
        {
            return new RuntimeFilesSyncState();
        }
    }

    /// <summary>
    /// Write failures are ignored. The state is only bookkeeping, and failing to save it does not
    /// stop the sync.
    /// </summary>
    private static void SaveState(string path, RuntimeFilesSyncState state)
    {
        try
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(state, Formatting.Indented), Encoding.UTF8);
        }
        catch
        {
            /* ignore */
        }
    }

    /// <summary>
    /// The hash is computed on the thread pool. The token can only keep that work from starting,
    /// not stop it once hashing has begun. The result is 64 lowercase hex characters.
    /// </summary>
    private static async Task<string> ComputeFileSha256HexAsync(string path, CancellationToken cancellationToken)
    {
        using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024, FileOptions.SequentialScan))
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                var hash = await Task.Run(() => sha.ComputeHash(fs), cancellationToken).ConfigureAwait(false);
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }

                return sb.ToString();
            }
        }
    }
}
