namespace WebAutomationHelper;

/// <summary>当前程序版本（取自程序集版本）</summary>
public static class AppVersion
{
    public static Version Current => Normalize(typeof(AppVersion).Assembly.GetName().Version);

    /// <summary>
    /// The revision part is left out of the display text.
    /// </summary>
    public static string Display => $"v{Current.Major}.{Current.Minor}.{Current.Build}";

    /// <summary>服务器上的版本号是否比当前版本新（可带 v 前缀；无法解析视为无更新）</summary>
    public static bool HasUpdate(string latestVersion) =>
        Version.TryParse((latestVersion ?? "").Trim().TrimStart('v', 'V'), out var latest) && Normalize(latest) > Current;

    private static Version Normalize(Version v) =>
        new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
}
