// 升级程序（Updater.exe）的替身：读取主程序交给它的清单地址，下载清单并把结果记入 Logs/updater.log；不替换任何文件。
using System;
using System.IO;
using System.Net.Http;

static class Updater
{
    static int Main(string[] args)
    {
        var 日志 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "updater.log");
        Directory.CreateDirectory(Path.GetDirectoryName(日志));
        try
        {
            var 清单地址 = args.Length > 0 ? args[0] : throw new ArgumentException("缺少清单地址");
            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                var 清单 = http.GetStringAsync(清单地址).GetAwaiter().GetResult();
                File.AppendAllText(日志, $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] 清单 {清单地址}：{清单}\n");
            }
            return 0;
        }
        catch (Exception ex)
        {
            File.AppendAllText(日志, $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] 升级失败：{ex.Message}\n");
            return 1;
        }
    }
}
