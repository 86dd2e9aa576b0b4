/*
 * Holds one proxy endpoint and converts it to and from the 'host|port|user|password' line form
 * used for storage.
 */
namespace 网页自动化助手.代理IP
{
    /// <summary>
    /// 代理信息（IP|端口|账号|密码）
    /// </summary>
    public class ProxyInfo
    {
        public string Host { get; set; } = "";
        public int Port { get; set; }
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";

        public override string ToString() => string.IsNullOrEmpty(Username) ? $"{Host}|{Port}" : $"{Host}|{Port}|{Username}|{Password}";
    }

    /// <summary>
    /// 代理字符串解析：一行 "IP|端口|账号|密码"，账号密码可省略；无法解析时返回 null
    /// </summary>
    public static class ProxyStringParser
    {
        public static ProxyInfo Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var 段 = text.Trim().Split('|');
            if (段.Length < 2 || 段.Length > 4) return null;
            string host = 段[0].Trim();
            if (host.Length == 0 || host.Contains(" ") || !int.TryParse(段[1].Trim(), out int port) || port < 1 || port > 65535) return null;
            return new ProxyInfo
            {
                Host = host,
                Port = port,
                Username = 段.Length > 2 ? 段[2].Trim() : "",
                Password = 段.Length > 3 ? 段[3].Trim() : ""
            };
        }
    }
}
