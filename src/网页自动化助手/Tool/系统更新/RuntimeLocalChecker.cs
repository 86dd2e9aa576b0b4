/*
 * Builds the expected path runtimes/<package key>/native/libcef.dll under the application base
 * directory and reports, with a log line, whether that one file exists.
 */
namespace 网页自动化助手.Tool.系统更新;

public static class RuntimeLocalChecker
{
    public static string GetExpectedLibcefPath()
    {
        var baseDir = AppDomain.CurrentDomain.BaseDirectory;
        var pkgKey = RuntimeRidSelector.GetPackageKeyForCurrentProcess();
        return Path.GetFullPath(Path.Combine(baseDir, "runtimes", pkgKey, "native", "libcef.dll"));
    }

    public static bool IsLocalCefLayoutReady()
    {
        var expected = GetExpectedLibcefPath();
        var result = File.Exists(expected);
        WebAction.日志工具.浏览器日志.信息($"检查 CEF 环境: {(result ? "已存在" : "不存在")}，路径：{expected}");
        return result;
    }
}
