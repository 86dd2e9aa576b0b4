/*
 * Decides whether the app may be used by checking, in order, that the OS reports a network, that
 * the configured base URL is a valid absolute URI, and that a raw TCP connection to its host and
 * port opens within eight seconds. Each failure, including any exception from connecting, yields
 * an ApiNetworkCheckResult with Ok false and a user-facing message. Success yields Ok true and no
 * message. No HTTP request is sent; only the socket connect is tested.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using 网页自动化助手.Tool.DLL;

namespace 网页自动化助手.Tool.系统更新;

/// <summary>
/// 软件依赖授权 API / 版本服务；<b>离线或不可达时整站不可使用</b>。
/// </summary>
public static class ApiNetworkGate
{
    /// <summary>
    /// 检测是否允许继续使用（登录/注册/下载前均须通过）。
    /// </summary>
    public static async Task<ApiNetworkCheckResult> CheckCanUseAppAsync(CancellationToken cancellationToken = default)
    {
        if (!NetworkInterface.GetIsNetworkAvailable())
        {
            return new ApiNetworkCheckResult(false, "未检测到可用网络，请连接互联网后再使用本软件。");
        }

        var baseUrl = DLLHelper._apiBaseUrl();
        if (string.IsNullOrWhiteSpace(baseUrl))
        {
            return new ApiNetworkCheckResult(false, "客户端未配置授权服务器地址，无法使用。");
        }

        if (!Uri.TryCreate(baseUrl.Trim(), UriKind.Absolute, out var uri))
        {
            return new ApiNetworkCheckResult(false, "授权服务器地址无效。");
        }

        var port = uri.IsDefaultPort
            ? string.Equals(uri.Scheme, "https", StringComparison.OrdinalIgnoreCase) ? 443 : 80
            : uri.Port;

        try
        {
            using var tcp = new TcpClient();
            var connectTask = tcp.ConnectAsync(uri.Host, port);
            // The eight-second delay races the connect; cancelling the token also completes the
            // delay, so cancellation is reported as a timeout.
            var finished = await Task.WhenAny(connectTask, Task.Delay(TimeSpan.FromSeconds(8), cancellationToken)).ConfigureAwait(false);
            if (finished != connectTask)
            {
                return new ApiNetworkCheckResult(
                    false,
                    "连接授权服务器超时。请检查网络、代理或防火墙后重试。\n\n本软件需要联网才能使用。");
            }

            // Awaiting the finished connect rethrows its socket error, so a refused connection
            // goes to the catch below.
            await connectTask.ConfigureAwait(false);
            return new ApiNetworkCheckResult(true, null);
        }
        catch (Exception ex)
        {
            return new ApiNetworkCheckResult(
                false,
                $"无法连接到授权服务器（{uri.Host}:{port}）。\n{ex.Message}\n\n本软件需要联网才能使用。");
        }
    }
}

/// <summary>网络可用性检测结果</summary>
public sealed class ApiNetworkCheckResult
{
    public bool Ok { get; }
    /// <summary>未通过时给用户看的说明（已含「需要联网」）</summary>
    public string? UserMessage { get; }

    public ApiNetworkCheckResult(bool ok, string? userMessage)
    {
        Ok = ok;
        UserMessage = userMessage;
    }
}
